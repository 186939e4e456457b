/*
 * Shows a rate-the-app panel and saves the player's choice in PlayerPrefs under "rate", where -1
 * means never prompt again. ShowPrompt loads or seeds the saved value and opens the panel in its
 * question state. The button handlers then open the store page, switch to a positive or negative
 * feedback view, open support, or close the panel, each hiding it through its
 * HFAnimUIObjectScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppRatingUIScript : MonoBehaviour
{
	private const string KEY = "rate";

	private const int NO_REMINDER = -1;

	/// <summary>
	/// Cached copy of the saved "rate" value. It starts at 0, and -1 stops ShowPrompt from opening
	/// the panel.
	/// </summary>
	private int prompt;

	public GameObject rateUsPanel;

	public GameObject promptPanel;

	public GameObject negativePanel;

	public GameObject positivePanel;

	public HelpshiftManager helpshift;

	private static HFAnimUIObjectScript.AnimationEventCallback ayc;

	public static AppRatingUIScript S = null;

	public HelpshiftManager Helpshift
	{
		get
		{
			return helpshift;
		}
		set
		{
			helpshift = value;
		}
	}

	private void Awake()
	{
		// The first instance is kept in S; a later duplicate removes only its own component, not
		// its GameObject.
		if (S == null)
		{
			S = this;
		}
		else
		{
			Debug.LogError("Destroying duplicate app rating ui script in " + base.gameObject.name);
			Object.Destroy(this);
		}
	}

	public void ShowPrompt()
	{
		Debug.Log(DebugInfo.ColorString("ShowPrompt() prompt =  " + prompt, Color.magenta));
		// A saved value takes priority over the field. With no key yet, the field's value is saved
		// instead, and if that is already -1 the panel is destroyed because it will never be
		// shown.
		if (PlayerPrefs.HasKey("rate"))
		{
			prompt = PlayerPrefs.GetInt("rate", prompt);
		}
		else
		{
			PlayerPrefs.SetInt("rate", prompt);
			if (prompt == -1)
			{
				Object.Destroy(rateUsPanel);
			}
		}
		Debug.LogError("prompt :: " + prompt);
		if (prompt != -1)
		{
			promptPanel.SetActive(true);
			negativePanel.SetActive(false);
			positivePanel.SetActive(false);
			rateUsPanel.SetActive(true);
			rateUsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate
			{
			}, 0f);
		}
	}

	public void RateNow()
	{
		Application.OpenURL("market://details?id=com.example.houseflip");
		PlayerPrefs.SetInt("rate", -1);
		prompt = -1;
		rateUsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
		{
			rateUsPanel.SetActive(false);
		}, 2f);
	}

	public void ShowFeedbackPanel(bool isPositive)
	{
		// The panel hides first. Only in its completion callback is the question view swapped for
		// the feedback view and the panel shown again.
		rateUsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
		{
			promptPanel.SetActive(false);
			negativePanel.SetActive(!isPositive);
			positivePanel.SetActive(isPositive);
			rateUsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate
			{
			}, 0f);
		}, 2f);
	}

	public void DeclineWithReminder()
	{
		// Rewrites the current value unchanged, so unless it is -1 the next ShowPrompt opens the
		// panel again.
		PlayerPrefs.SetInt("rate", prompt);
		rateUsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
		{
			rateUsPanel.SetActive(false);
		}, 2f);
	}

	public void DeclineNoReminder()
	{
		prompt = -1;
		PlayerPrefs.SetInt("rate", -1);
		rateUsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
		{
			rateUsPanel.SetActive(false);
		}, 2f);
	}

	public void ResetPrompt()
	{
		// Writes 0 to storage only; the field picks it up on the next ShowPrompt.
		PlayerPrefs.SetInt("rate", 0);
	}

	public void Help()
	{
		HelpshiftManager.S.ShowHelpshiftConversation();
		rateUsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
		{
			rateUsPanel.SetActive(false);
		}, 2f);
	}
}
