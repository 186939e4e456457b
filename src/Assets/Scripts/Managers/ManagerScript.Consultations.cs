using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

// Consultations: the player asks friends to pick the renovation of one room (friends read the request from the
// "Consultation" user data) and uses, declines or cancels their picks (consultation/refundDonation gives a declined
// pick's elbow grease back). Donations: the player gives a friend's request a pick for its elbow grease
// (consultation/receiveDonation), kept as an escrow ("Escrow" user data) so one request gets one pick.
public partial class ManagerScript
{
	const ulong CONSULTATION_TIME = 86400000;				// ms friends have to answer a request
	const ulong CONSULTATION_REQUEST_COOLDOWN = 3600000;	// ms before the player may ask again

	// Asks friends about a room; level is the collection code asked about, cost the capital fee, softCost and timer
	// (s) what the helping friend spends.
	public void SetConsultation(int room, CollectionToolUIScript.CollectionType type, int set, int level, int cost, int stagingCollection, int softCost, int timer)
	{
		if (SettingConsultation || Consultations.Count > 0 || Consultations.Count >= Deadlines.Count || ConsultationRequestCooldown > CurrentTime)
		{
			return;
		}
		if (CapitalCurrency < cost)
		{
			if (ManagerUIScript.S != null)
			{
				ManagerUIScript.S.ShowGuidePurchasePanel("Capital", string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, cost - CapitalCurrency);
			}
			return;
		}
		SettingConsultation = true;
		CapitalCurrency -= cost;
		Consultations.Add(new RenovationInProgress(CurrentNeighborhoodID, CurrentHouseID, room, (int)type, set, level, false, 1, softCost, timer, stagingCollection));
		ConsultationDeadlines.Add(CurrentTime + CONSULTATION_TIME);
		ConsultationTemplates.Add(CurrentTemplate);
		Donations.Add(new DonationList());
		Donators.Add(new ListJson());
		ConsultationRequestCooldown = CurrentTime + CONSULTATION_REQUEST_COOLDOWN;
		ShowCurrencies();
		UpdateUserData(false, false, false, false, -cost, 0, 0, updateConsultation: true);
		MissionManagerCheckMissionProgress(MissionManager.Triggers.consultationRequest);
		SettingConsultation = false;
	}

	// Gives the visited friend's request for this room the collection id, for its elbow grease.
	public void SetDonation(int room, CollectionToolUIScript.CollectionType type, int set, int id, int softCost)
	{
		int found = FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == CurrentNeighborhoodID && x.House == CurrentHouseID &&
			x.Room == room && x.Type == (int)type && (type != CollectionToolUIScript.CollectionType.furniture || x.Set == set));
		if (found == -1)
		{
			return;
		}
		RenovationInProgress consultation = FriendConsultationData.Consultations[found];
		if (Escrows.Count >= MAX_CONSULTATIONS || Escrows.Exists(x => SameRoom(x.Consultation, consultation)))
		{
			return;
		}
		if (Sweat < softCost)
		{
			if (ManagerUIScript.S != null)
			{
				ManagerUIScript.S.ShowGuidePurchasePanel("Sweat", string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, softCost - Sweat);
			}
			return;
		}
		Sweat -= softCost;
		ShowCurrencies();
		JSON donation = new JSON { ["playerId"] = VisitedFriendID(), ["donator"] = PlayerPlayfabID, ["consultation"] = (JSON)consultation, ["collection"] = id, ["cost"] = softCost };
		CloudStorageDataManagerConsultation.HF_SendDonation_Server(donation.serializedCompact, (added) =>
		{
			if (added.ToLower() != "true")
			{
				Sweat += softCost;
				ShowCurrencies();
				return;
			}
			if (found < FriendConsultationData.Donations.Count)
			{
				FriendConsultationData.Donations[found].List.Add(id.ToString());
			}
			Escrows.Add(new EscrowData { Consultation = new RenovationInProgress(consultation.Neighborhood, consultation.House, consultation.Room, consultation.Type, consultation.Set, id, false, 1, softCost, consultation.Timer, consultation.Collection2) });
			NumFriendsHelped++;
			MissionManagerCheckMissionProgress(MissionManager.Triggers.consultationDonation);
			UpdateUserData(false, false, false, false, 0, 0, 0, updateConsultation: true);
		}, (error) =>
		{
			Sweat += softCost;
			ShowCurrencies();
		});
	}

	// Withdraws the player's request; friends get back what they gave.
	public void CancelledConsultation()
	{
		if (Consultations.Count > 0)
		{
			EndConsultation(0, -1);
		}
	}

	// Turns down pick id of the player's request; its friend gets the elbow grease back.
	public void DeclineConsultation(int id)
	{
		if (Donations.Count == 0 || id < 0 || id >= Donations[0].List.Count)
		{
			return;
		}
		RefundDonation(0, id);
		Donations[0].List.RemoveAt(id);
		if (Donators.Count > 0 && id < Donators[0].List.Count)
		{
			Donators[0].List.RemoveAt(id);
		}
		UpdateUserData(false, false, false, false, 0, 0, 0, updateConsultation: true);
	}

	// Closes request index: every pick but the one used (-1: none) goes back to its friend.
	public void EndConsultation(int index, int usedDonation)
	{
		if (index < 0 || index >= Consultations.Count)
		{
			return;
		}
		for (int i = 0; i < Donations[index].List.Count; i++)
		{
			if (i != usedDonation)
			{
				RefundDonation(index, i);
			}
		}
		Consultations.RemoveAt(index);
		ConsultationDeadlines.RemoveAt(index);
		ConsultationTemplates.RemoveAt(index);
		Donations.RemoveAt(index);
		if (index < Donators.Count)
		{
			Donators.RemoveAt(index);
		}
		UpdateUserData(false, false, false, false, 0, 0, 0, updateConsultation: true);
	}

	void RefundDonation(int consultation, int donation)
	{
		if (consultation >= Donators.Count || donation >= Donators[consultation].List.Count)
		{
			return;
		}
		JSON refund = new JSON { ["playerId"] = Donators[consultation].List[donation], ["consultation"] = (JSON)Consultations[consultation],
			["collection"] = Donations[consultation].List[donation], ["cost"] = Consultations[consultation].Cost };
		CloudStorageDataManagerConsultation.HF_RefundDonation_Server(refund.serializedCompact, (edited) => { }, (error) => Debug.LogError("Refund failed: " + error));
	}

	bool SameRoom(RenovationInProgress a, RenovationInProgress b)
	{
		return a.Neighborhood == b.Neighborhood && a.House == b.House && a.Room == b.Room && a.Type == b.Type && a.Set == b.Set;
	}

	// The player ID of the friend being visited (CurrentlyViewedFriendID holds the friend's name when it is known).
	string VisitedFriendID()
	{
		foreach (KeyValuePair<string, string> friend in Friends)
		{
			if (friend.Value == CurrentlyViewedFriendID)
			{
				return friend.Key;
			}
		}
		return CurrentlyViewedFriendID;
	}
}
