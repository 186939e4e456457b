/*
 * Shows a fanfare popup in two forms. The first ShowFanfare fills title, body and icon, queues an
 * optional callback on ManagerUIScript's continue callback, plays the appear animation and sound,
 * and toggles the chipAndJoe object and close button. The second shows a capital rank-up with old
 * and new icons and values and reports it to analytics. HideFanfare plays the disappear animation,
 * and only when it finishes deactivates the popup and clears ManagerUIScript's ShowingFanfare
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FanfareUIScript : MonoBehaviour {

	public Image icon;
	public Text titleText;
	public Text bodyText;
	
	public GameObject fanfare;
	public GameObject chipAndJoe;
    public Button closeButton;
	
	private AudioManager.UISoundType sound;
    public Button continueButton;
    public Image currentProgressionIcon;
    public Image newProgressionIcon;
    public HFTextUIHelper fanFairText;
    public HFTextUIHelper currentValueText;
    public HFTextUIHelper updatedValueText;

    public void ShowFanfare(Sprite icon, string bodyText, string titleText = "Congratulations!",
                            bool showChipAndJoe = false, AudioManager.UISoundType sound = AudioManager.UISoundType.FANFARE_GENERIC_01, bool showClose = true, System.Action callback = null){
        string originalTitleText = titleText;
        // Only the default title is looked up as localized text, with the English string as
        // fallback; any custom title is shown as passed.
        if (originalTitleText == "Congratulations!")
            originalTitleText = GameTextManager._instance.GetText("congratulationsExclamation", GameTextManager.GameTextType.game, originalTitleText);
        this.titleText.gameObject.GetComponent<HFTextUIHelper>().text = originalTitleText;
        this.bodyText.gameObject.GetComponent<HFTextUIHelper>().text = bodyText;
        
        this.icon.sprite = icon;
        
        this.sound = sound;
        
        // Callbacks are chained with +=, so repeated calls pile up until ClearContinue sets the
        // delegate to null; a null callback adds nothing.
        ManagerUIScript.S.continueCallback += callback;
        this.fanfare.SetActive(true);
        this.fanfare.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=> { }, 0.0f);
        
        PlaySound_Fanfare_Activated();
        
        this.chipAndJoe.SetActive(showChipAndJoe);
        this.closeButton.gameObject.SetActive(showClose);
    }
    public virtual void ShowFanfare(Sprite current, Sprite updated, ulong lastValue, ulong updatedValue, string text)
    {
        UnityEngine.Debug.Log(DebugInfo.ColorString("PLAY Capital fanfare!!!!!!", Color.magenta));
        currentProgressionIcon.sprite = current;
        newProgressionIcon.sprite = updated;
        // The "#,###" format groups thousands, so 1234567 shows as 1,234,567, while 0 shows as an
        // empty string.
        currentValueText.text = lastValue.ToString("#,###");
        updatedValueText.text = updatedValue.ToString("#,###");

        fanFairText.text = text;

        fanfare.SetActive(true);
        AnalyticsManager.S.CapitalRankUp(text);
    }

    public void HideFanfare() {
		this.fanfare.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{
			this.fanfare.gameObject.SetActive(false);
			ManagerUIScript.S.ShowingFanfare = false;
		}, 2.0f);
        // The close button is re-shown immediately rather than in the animation callback, undoing
        // a showClose of false for the next fanfare.
        this.closeButton.gameObject.SetActive(true);
    }
    public void ClearContinue()
    {
        ManagerUIScript.S.continueCallback = null;
    }
	public void PlaySound_Fanfare_Activated(){
		AudioManager.S.PlayUISound(sound);
	}
}
