/*
 * Fills a friend-stats panel with seven labels bound by child index in Awake. Setup writes each
 * profile statistic after a fixed caption. The name line comes from
 * ManagerScript.S.CurrentlyViewedFriendID, not from the profile passed in, so that ID must be set
 * before Setup runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendStatsUIScript : MonoBehaviour {
	private HFTextUIHelper friendName;
	private HFTextUIHelper lifeTimeEarnings;
	private HFTextUIHelper numHousesFlipped;
	private HFTextUIHelper highestHouseValue;
	private HFTextUIHelper largestPercentProfit;
	private HFTextUIHelper numFriendsHelped;
	private HFTextUIHelper numDonationConsults;
	
	// Use this for initialization
	void Awake () {
		// Child order is the contract: index 0 is the name and 1 to 6 follow the order the
		// statistics are written in Setup, so reordering the prefab's children swaps which label
		// shows which value.
		friendName = transform.GetChild(0).GetComponent<HFTextUIHelper>();
		lifeTimeEarnings = transform.GetChild(1).GetComponent<HFTextUIHelper>();
		numHousesFlipped = transform.GetChild(2).GetComponent<HFTextUIHelper>();
		highestHouseValue = transform.GetChild(3).GetComponent<HFTextUIHelper>();
		largestPercentProfit = transform.GetChild(4).GetComponent<HFTextUIHelper>();
		numFriendsHelped = transform.GetChild(5).GetComponent<HFTextUIHelper>();
		numDonationConsults = transform.GetChild(6).GetComponent<HFTextUIHelper>();
	}
	
	public void Setup(Profile profile) {
		friendName.text = ManagerScript.S.CurrentlyViewedFriendID;
		lifeTimeEarnings.text = "Lifetime earnings: " + profile.LifeTimeEarnings;
		numHousesFlipped.text = "Houses flipped: " + profile.NumHousesFlipped;
		highestHouseValue.text = "Highest house value: " + profile.HighestHouseValue;
		// A value of 35 appears as "Largest profit: 35%".
		largestPercentProfit.text = "Largest profit: " + profile.LargestPercentProfit + "%";
		numFriendsHelped.text = "Friends helped: " + profile.NumFriendsHelped;
		numDonationConsults.text = "Consultations: " + profile.NumDonationConsults;
	}
}
