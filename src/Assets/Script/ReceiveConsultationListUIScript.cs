/*
 * Shows the consultations for the current neighborhood and house as a scrolling list of buttons. A
 * loading panel can replace the list while data is pending. Load shows the loading panel, and
 * Setup brings the list back and rebuilds its buttons from ManagerScript.S.Consultations.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ReceiveConsultationListUIScript : MonoBehaviour {

	GameObject consultationPanel;
	GameObject loadingPanel;
	ScrollRect scrollRect;
	RectTransform consultationList;

	/// <summary>
	/// Children are read by position: child 0 is the list panel, its first child holds the
	/// ScrollRect, and that child's first child is the content rect. Child 1 is the loading panel.
	/// </summary>
	void Awake () {
		scrollRect = transform.GetChild(0).GetChild(0).GetComponent<ScrollRect>();
		consultationList = transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>();
		consultationPanel = transform.GetChild(0).gameObject;
		loadingPanel = transform.GetChild(1).gameObject;
	}

	public void Load() {
		consultationPanel.SetActive(false);
		loadingPanel.SetActive(true);
	}

	public void Setup() {
		consultationPanel.SetActive(true);
		loadingPanel.SetActive(false);
		int count = 0;
		List<RenovationInProgress> list = ManagerScript.S.Consultations;
		for (int i = 0; i < consultationList.transform.childCount; i++) {
			// Destroy takes effect at the end of the frame, so childCount and the child indexes
			// stay stable while this loop runs.
			Destroy(consultationList.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < list.Count; i++) {
			if (list[i].Neighborhood == ManagerScript.S.CurrentNeighborhoodID && list[i].House == ManagerScript.S.CurrentHouseID) {
				count++;
				GameObject button = Instantiate (Resources.Load("UI/DonationButton"), Vector3.zero,
				                                 Quaternion.identity)as GameObject;
				// Each button gets i, its place in the full consultation list, and count-1, its
				// place among the buttons shown.
				button.GetComponent<DonationButtonScript> ().Setup(list[i].Room, (CollectionToolUIScript.CollectionType)list[i].Type, list[i].Set, i, count-1);
				button.transform.SetParent (consultationList.transform, false);
			}
		}
		// Each button takes 60 units of height, so three matching consultations give a content
		// height of 180. Scrolling then resets to the top.
		consultationList.sizeDelta = new Vector2 (1, (float)count * 60);
		scrollRect.verticalNormalizedPosition = 1f;
	}

	public void RemoveConsultation(int id, int index) {
		ManagerScript.S.CancelledConsultation();
		GameUIScript.S.Cancel();
	}
}
