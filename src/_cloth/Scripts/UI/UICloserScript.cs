/*
	This scripts closes all popups that are on the screen when scolling is happened 
	The scrolling is detected by checking the y-position of the empty object associated.
*/

using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Closes open mission info popups whenever this rect's world y changes, i.e. when the list
/// scrolls.
/// </summary>
public class UICloserScript : MonoBehaviour {

	//vars to scroll on list

	private RectTransform contentRect;
	float posY;

	bool isClosing;

	// Use this for initialization

	public void Start () {
		contentRect = transform.GetComponent<RectTransform> ();
		posY = contentRect.position.y;

	}
	
	// Update is called once per frame
	public void Update () {

		// isClosing keeps a second pass from starting while one is running.
		if (!isClosing) {
			if (posY != contentRect.position.y) {
				StartCoroutine (CloseInfoPopups());		
			}
		}
		 
	}

	IEnumerator CloseInfoPopups(){

		isClosing = true;
		foreach (GameObject tab in ManagerUIScript.S.missionMenuUIScript.MissionTabs) {
			MissionTabScript currentTab = tab.GetComponent<MissionTabScript> ();
			if (currentTab.InfoPopup.activeSelf) {
				currentTab.InfoPopup.SetActive (false);

			}

			// One tab per frame. posY is resampled only after all tabs, so movement during a pass
			// triggers another pass.
			yield return null;
		}
		posY = contentRect.position.y;

		isClosing = false;
		yield return null;
	}


}
