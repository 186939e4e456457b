/*
 * On click, stores the sfx setting in PlayerPrefs as 1 or 0 from the toggle's state, saves, and
 * calls AudioManager setup. Setup sets the toggle from the stored value, and a missing key counts
 * as off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SFXToggleScript : MonoBehaviour, IPointerClickHandler{

	Toggle toggle;

	void Awake(){
		toggle = this.gameObject.GetComponent<Toggle>();
	}

	public void OnPointerClick(PointerEventData eventData){
		if(toggle.isOn)
		{
				PlayerPrefs.SetInt("sfx", 1);
		}else
		{
				PlayerPrefs.SetInt("sfx", 0);
		}

		PlayerPrefs.Save();
		AudioManager.S.Setup ();
	}

	public void Setup()
	{
		if(PlayerPrefs.GetInt("sfx")>0)
		{
			toggle.isOn = true;
		}else
		{
			toggle.isOn = false;
		}
	}
}
