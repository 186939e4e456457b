/*
 * Fills a stats panel with either the player's or a friend's flip totals from ManagerScript, and
 * closes it through ManagerUIScript.
 */
using UnityEngine;

public class PlayerStatsUIScript : MonoBehaviour {
	
	/// <summary>
	/// The four texts are found in Awake by fixed child indices under the first child, so
	/// reordering the panel's hierarchy breaks these lookups.
	/// </summary>
	private HFTextUIHelper numHousesFlipped;
	private HFTextUIHelper highestHouseValue;
	private HFTextUIHelper largestPercentProfit;
	private HFTextUIHelper lifeTimeEarnings;

	private bool viewingFriend;

	private void Awake () {
		numHousesFlipped = transform.GetChild(0).GetChild(2).GetChild(2).GetComponent<HFTextUIHelper>();
		largestPercentProfit = transform.GetChild(0).GetChild(3).GetChild(2).GetComponent<HFTextUIHelper>();
		highestHouseValue = transform.GetChild(0).GetChild(4).GetChild(2).GetComponent<HFTextUIHelper>();
		lifeTimeEarnings = transform.GetChild(0).GetChild(5).GetChild(2).GetComponent<HFTextUIHelper>();
	}
	
	public void Setup () {
		numHousesFlipped.text = ManagerScript.S.NumHousesFlipped.ToString();
		// C0 formats as currency in the current culture with no decimals; for example, 125000
		// shows as $125,000 under en-US.
		highestHouseValue.text = ManagerScript.S.HighestHouseValue.ToString("C0");
		largestPercentProfit.text = ManagerScript.S.LargestPercentProfit.ToString() + "%";
		lifeTimeEarnings.text = ManagerScript.S.LifeTimeEarnings.ToString ("C0");
		viewingFriend = false;
	}

	public void FriendSetup () {		
		numHousesFlipped.text = ManagerScript.S.FriendProfile.NumHousesFlipped.ToString();
		highestHouseValue.text = ManagerScript.S.FriendProfile.HighestHouseValue.ToString("C0");
		largestPercentProfit.text = ManagerScript.S.FriendProfile.LargestPercentProfit.ToString() + "%";
		lifeTimeEarnings.text = ManagerScript.S.FriendProfile.LifeTimeEarnings.ToString ("C0");
		viewingFriend = true;
	}
	
	/// <summary>
	/// Toggles the panel closed whether it shows the player or a friend.
	/// </summary>
	public void Cancel () {
		if (viewingFriend) {
			ManagerUIScript.S.TogglePlayerStats();
		}
		else {
			ManagerUIScript.S.TogglePlayerStats();
		}
	}
	
}
