/*
 * Saves the music toggle to the PlayerPrefs key "music" (1 on, 0 off) on click and asks
 * AudioManager to re-apply its setup; Setup copies the stored value back into the toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MusicToggleScript : MonoBehaviour, IPointerClickHandler
{


	Toggle toggle;

	void Awake()
	{
		toggle = gameObject.GetComponent<Toggle>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (toggle.isOn)
			PlayerPrefs.SetInt("music", 1);
		else
			PlayerPrefs.SetInt("music", 0);

		PlayerPrefs.Save();

		AudioManager.S.Setup();
	}

	public void Setup()
	{
		// A key that was never saved reads as 0, so the toggle shows off.
		if (PlayerPrefs.GetInt("music") > 0)
			toggle.isOn = true;
		else
			toggle.isOn = false;
	}
}
