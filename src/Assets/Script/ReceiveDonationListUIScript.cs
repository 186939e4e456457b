/*
 * Lists the donations offered for one consultation and lets the player accept or decline them.
 * Setup takes a consultation index, which also indexes ManagerScript.S.Donations and
 * ManagerScript.S.Donators. It builds one button per donation and remembers the index.
 * AcceptDonation reads the remembered consultation, so Setup must run first. It looks up the
 * chosen collection's metadata, prices it and passes everything to
 * GameUIScript.S.ShowRenovationResult in the acceptDonation state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ReceiveDonationListUIScript : MonoBehaviour {

	ScrollRect scrollRect;
	RectTransform donationList;
	/// <summary>
	/// Consultation index from the last Setup call, read by AcceptDonation.
	/// </summary>
	int currentIndex;
	
	/// <summary>
	/// Expects child 1 to carry the ScrollRect, with the content rect as its first child.
	/// </summary>
	void Awake () {
		scrollRect = transform.GetChild(1).GetComponent<ScrollRect>();
		donationList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
	}

	public void Setup(int index) {
		int count = 0;
		currentIndex = index;
		RenovationInProgress ren = ManagerScript.S.Consultations[index];
		// Donation values and donor names are parallel lists: names[i] belongs to list[i], so the
		// name list must be at least as long as the value list.
		List<int> list = ManagerScript.S.Donations[index].List;
		List<string> names = ManagerScript.S.Donators[index].List;
		for (int i = 0; i < donationList.transform.childCount; i++) {
			// Destroy is deferred to the end of the frame, so the loop's child indexes stay valid.
			Destroy(donationList.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < list.Count; i++) {
			count++;
			GameObject button = Instantiate (Resources.Load("UI/ConsultDonateButton"), Vector3.zero,
			                                 Quaternion.identity)as GameObject;
			button.GetComponent<ConsultDonateButtonScript> ().Setup(ren, list[i], names[i], i);
			button.transform.SetParent (donationList.transform, false);
		}
		// Each donation button takes 90 units of height, so four donations give 360. The list then
		// scrolls back to the top.
		donationList.sizeDelta = new Vector2 (1, (float)count * 90);
		scrollRect.verticalNormalizedPosition = 1f;
	}

	public void AcceptDonation(int id, int room, int collection) {
		RenovationInProgress ren = ManagerScript.S.Consultations[currentIndex];
		// The room comes from the clicked button, while type and set come from the consultation
		// remembered by Setup.
		GameUIScript.S.CurrentRoom = room;
		int softPrice = 0;
		int hardPrice = 0;
		int renoTime = 1;
		int result = 0;
		MetaData md;
		MetaDataType mdt;
		// ren.Type uses the numeric values of CollectionType: 1 for furniture, 2 for walls and 3
		// for floors. Any other type shows nothing.
		if (ren.Type == 1) {
			// Furniture is looked up by room, then prop set, then collection index. Walls and
			// floors below skip the set level.
			FurnitureCollection f = GameManagerScript.S.Props [ren.Room] [ren.Set].Collections[collection];
			ManagerScript.S.GetMetaData (f.FurnitureIndex, out md);
			ManagerScript.S.GetMetaDataType (md.metaTypeID, out mdt, collection, md.size, ref result);
			// The price is truncated to int and passed on unscaled. Only the message text is
			// multiplied by the current neighborhood's market index and rounded, so a value of
			// 1000 with an index of 1.25 reads $1250.
			int value = (int)ManagerScript.S.AppraiseManagerGetRenoPrice (mdt.requiredIDs[0], md.size, md.renovationCapability, mdt.materialTypes[0]);
			string message = f.CollectionName + "\n$" + Mathf.RoundToInt(value * ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID));
			// Only furniture passes its staging flag to the soft-price lookup and true as the
			// seventh argument of ShowRenovationResult. Walls and floors pass false for both.
			ManagerScript.S.AppraiseManagerGetRenoSoftPrice(md.size, mdt.requiredIDs[0], out softPrice, out hardPrice, md.isStaging, null);
			ManagerScript.S.AppraiseManagerGetRenoTime(md.size, mdt.requiredIDs[0], out renoTime, null);
			GameUIScript.S.ShowRenovationResult((CollectionToolUIScript.CollectionType)ren.Type, collection, value, softPrice, hardPrice, renoTime, true, message, ManagerScript.S.AppraiseManagerGetRenoPreferences(md.size, md.renovationCapability, mdt.materialTypes[0]), ConfirmConsultationUIScript.ConfirmState.acceptDonation);
		} else if (ren.Type == 2) {
			StructureCollection s = GameManagerScript.S.WallCollections [ren.Room] [collection];
			ManagerScript.S.GetMetaData (s.StructureIndex, out md);
			ManagerScript.S.GetMetaDataType (md.metaTypeID, out mdt, collection, md.size, ref result);
			int value = (int)ManagerScript.S.AppraiseManagerGetRenoPrice (mdt.requiredIDs[0], md.size, md.renovationCapability, mdt.materialTypes[0]);
			string message = s.CollectionName + "\n$" + Mathf.RoundToInt(value * ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID));
			ManagerScript.S.AppraiseManagerGetRenoSoftPrice(md.size, mdt.requiredIDs[0], out softPrice, out hardPrice, false, null);
			ManagerScript.S.AppraiseManagerGetRenoTime(md.size, mdt.requiredIDs[0], out renoTime, null);
			GameUIScript.S.ShowRenovationResult((CollectionToolUIScript.CollectionType)ren.Type, collection, value, softPrice, hardPrice, renoTime, false, message, ManagerScript.S.AppraiseManagerGetRenoPreferences(md.size, md.renovationCapability, mdt.materialTypes[0]), ConfirmConsultationUIScript.ConfirmState.acceptDonation);
		} else if (ren.Type == 3) {
			StructureCollection s = GameManagerScript.S.FloorCollections [ren.Room] [collection];
			ManagerScript.S.GetMetaData (s.StructureIndex, out md);
			ManagerScript.S.GetMetaDataType (md.metaTypeID, out mdt, collection, md.size, ref result);
			int value = (int)ManagerScript.S.AppraiseManagerGetRenoPrice (mdt.requiredIDs[0], md.size, md.renovationCapability, mdt.materialTypes[0]);
			string message = s.CollectionName + "\n$" + Mathf.RoundToInt(value * ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID));
			ManagerScript.S.AppraiseManagerGetRenoSoftPrice(md.size, mdt.requiredIDs[0], out softPrice, out hardPrice, false, null);
			ManagerScript.S.AppraiseManagerGetRenoTime(md.size, mdt.requiredIDs[0], out renoTime, null);
			GameUIScript.S.ShowRenovationResult((CollectionToolUIScript.CollectionType)ren.Type, collection, value, softPrice, hardPrice, renoTime, false, message, ManagerScript.S.AppraiseManagerGetRenoPreferences(md.size, md.renovationCapability, mdt.materialTypes[0]), ConfirmConsultationUIScript.ConfirmState.acceptDonation);
		}
		
	}

	public void DeclineDonation(int id) {
		// The id is handed to the manager unchanged, and the UI closes right after.
		ManagerScript.S.DeclineConsultation (id);
		GameUIScript.S.Cancel();
	}
}
