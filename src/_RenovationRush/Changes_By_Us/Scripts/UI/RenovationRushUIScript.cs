/*
 * Drives the rush panel for one renovation timer, offering three ways to finish early: spending
 * blood, watching a rewarded video, or paying for a House Rush minigame. Setup binds the panel to
 * a renovation by index, where -1 means the consulted renovation and -2 is the value before any
 * Setup. While the panel is shown, Update recomputes remaining time and costs every frame. The
 * video path walks a waterfall of ad networks: each failure callback advances
 * AdvertisementManager.S.WaterfallIndex and calls playWaterfall again until the list runs out.
 * Click handlers, ad callbacks and EnableRushButtons share isWatchingAd, waitingForTimer and the
 * three buttons' interactable states.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class RenovationRushUIScript : MonoBehaviour
{
	public HFTextUIHelper timeText;
	public HFTextUIHelper bloodCostText;
	public HFTextUIHelper houseRushCostText;
	public HFTextUIHelper videoTimeReduction;

	public HFTextUIHelper videosRemainingTextUIHelper;

	public Animator rushAnim;

	public GameObject sheenVFX;

	public Button videoButton;
	public Button bloodButton;
	public Button houseRushButton;

    public bool isWatchingAd = false;

	private string supportedMediationType;

	private List<string> supportedAdNetworks;

	/// <summary>
	/// The index field holds -2 until Setup runs, -1 for the consulted renovation, and otherwise a
	/// position in ManagerScript.S.Renovations and Deadlines.
	/// </summary>
	private int index = -2;
	private bool rushing = false;
    private bool adPlaying = false;
	private int bloodCost = 0;
	private int houseRushCost = 0;
	private ulong deadline;
	/// <summary>
	/// The time field is an unsigned tick count, so it is only shown after Update has checked that
	/// the deadline has not passed.
	/// </summary>
	private ulong time;
	private bool complete = false;
	private bool rushShowing = false;

	private RenovationInProgress renovation;
	private SaveState saveState;

	/// <summary>
	/// The waitingForTimer flag is set by a video click and cleared by WaitTimer about half a
	/// second later, and while it is set ShowRushUI does nothing.
	/// </summary>
	private bool waitingForTimer = false;

	public int HouseRushCost{
		get{
			return houseRushCost;
		}
		set{
			houseRushCost = value;
		}
	}

	public void Start()
	{


		supportedMediationType = ManagerScript.S.SupportedMediationType;

		supportedAdNetworks = new List<string>();

		supportedAdNetworks = ManagerScript.S.SupportedAdNetworks;

		bloodButton.onClick.AddListener(() => {
			
			AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_EXTRA_02);

			// The renovation index is recorded, and all three buttons are locked, before the early
			// return below, so a click while game selection is open still leaves them disabled.
			ManagerScript.S.HouseRushData.RenovationIndex = index;

			videoButton.interactable = false;
			bloodButton.interactable = false;
			houseRushButton.interactable = false;


			if(GameUIScript.S.GameSelectionUIActive()){
				return;
			}

			// At -2 no renovation is bound, so the click only hides the panel.
			if (index > -2)
			{
				AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_02);

				ManagerScript.S.RenovationManagerRushRenovation (index, false);
				rushing = true;
			}

			HideRushUI ();

		});

		videoButton.onClick.AddListener (() => {

			Debug.Log("AdTrace :: Click button, is watching ad :: " + isWatchingAd);

			// A second tap while an ad is in progress is ignored.
			if(isWatchingAd == true) return;

			isWatchingAd = true;

			videoButton.interactable = false;
			bloodButton.interactable = false;
			houseRushButton.interactable = false;

			Debug.Log("AdTrace :: AdvertisementManager.S.IsOfferRushVideo :: " + AdvertisementManager.S.IsOfferRushVideo);

			if(AdvertisementManager.S.IsOfferRushVideo == true) return;

			// The timer coroutine starts before waitingForTimer is set further down, so ShowRushUI
			// stays blocked for about half a second after a video request.
			if(!waitingForTimer){
				StartCoroutine(WaitTimer(0.5f));
			}


			AudioManager.S.PlayUISound (AudioManager.UISoundType.CLICK_EXTRA_02);

			ManagerScript.S.HouseRushData.RenovationIndex = index;
			if (index > -2) {

				if(GameUIScript.S.GameSelectionUIActive()){
					return;
				}

				// Index -1 maps to the last hovering timer, which belongs to the consulted
				// renovation, and its own rush button is locked while the ad runs.
				GameManagerScript.S.HoveringTimers [index > -1 ? index : GameManagerScript.S.HoveringTimers.Count - 1].transform.GetComponent<TimeHoverUIScript>().closeRushButton.interactable = false;
				waitingForTimer = true;
				AudioManager.S.PlayUISound (AudioManager.UISoundType.CLICK_EXTRA_02);

				AnalyticsManager.S.RegisterVideoWatched ();

				AdvertisementManager.S.currentRewardType = AdvertisementManager.RewardType.RENOVATION;

				Debug.Log (DebugInfo.ColorString ("Reno rush button push UI Index: " + index, Color.yellow));
				AdvertisementManager.S.index = index;
				AdvertisementManager.S.targetNeighborhoodID = -1;
				AdvertisementManager.S.targetHouseID = -1;

				if (supportedAdNetworks == null) {
					supportedAdNetworks = new List<string> ();
					supportedAdNetworks = ManagerScript.S.SupportedAdNetworks;
				}

				// The waterfall resumes at the manager's current index rather than restarting at
				// zero.
				playWaterfall (AdvertisementManager.S.WaterfallIndex);
				AdPlaying = true;

			}

			HideRushUI ();

			Debug.Log("AdTrace :: END OF button click");

		});
	}

	void OnEnable()
    {
		// Subscriptions are paired with the removals in OnDisable, so ad callbacks only reach an
		// enabled panel and are never added twice.
		AdColony.Ads.OnExpiring         += onExpiring;
		AdColony.Ads.OnRequestInterstitialFailed   += onRequestInterstitialFailed;
		AdColony.Ads.OnRewardGranted    += onRewardGranted;

        AdvertisementManager.S.FacebookVideoRenovationFailedCallback += rewardedVideoAdDidFailWithError;
        AdvertisementManager.S.FacebookRewardedVideoAd.RewardedVideoAdDidClose += rewardedVideoAdDidClose;
    }

    void OnDisable()
    {
		AdColony.Ads.OnExpiring         -= onExpiring;
		AdColony.Ads.OnRequestInterstitialFailed   -= onRequestInterstitialFailed;
		AdColony.Ads.OnRewardGranted    -= onRewardGranted;

        AdvertisementManager.S.FacebookVideoRenovationFailedCallback -= rewardedVideoAdDidFailWithError;
        AdvertisementManager.S.FacebookRewardedVideoAd.RewardedVideoAdDidClose -= rewardedVideoAdDidClose;
    }

	public void Setup(int index)
	{

		this.index = index;
		// Blood and house rush buttons follow whether this component is enabled, while the video
		// button also needs the daily ad cap not to be reached.
		bloodButton.interactable = this.enabled;
		houseRushButton.interactable = this.enabled;

		videoButton.interactable = IsVideoButtonAvaiable();

		if (index > -1) {
			renovation = ManagerScript.S.Renovations [index];
		} else {
			renovation = ManagerScript.S.ConsultedRenovation;
		}

		// If the renovation is in a different room, or the UI is not in a room view, the current
		// room is switched. Room 0 is outdoors and needs no navigation.
		if (GameUIScript.S.CurrentRoom != renovation.Room 
			|| (GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room_Inner)
			) {
			GameUIScript.S.CurrentRoom = renovation.Room;
			if (renovation.Room > 0) {
				GameManagerScript.S.DirectToRoom ();
			}
		}


		string collectionName = string.Empty;
		string collectionType = string.Empty;
		string roomName = string.Empty;
		Sprite techTreeIcon = null;

		RetrieveCollectionInfo (out collectionName, out collectionType, out roomName, out techTreeIcon);


		if(index > -1){
			deadline = ManagerScript.S.Deadlines [index];	
		} else {
			deadline = ManagerScript.S.ConsultedDeadline;
		}


		complete = false;
		rushing = false;

		bloodButton.interactable = this.enabled;
		houseRushButton.interactable = this.enabled;

		// Blood cost is the appraised blood for the remaining time multiplied by the renovation's
		// multiplier.
		bloodCost = ManagerScript.S.AppraiseManagerGetRenoBlood (deadline) * renovation.Multiplier;
		bloodCostText.text = bloodCost.ToString ();

		videosRemainingTextUIHelper.text =  AdvertisementManager.S.GetNumAdsLeftToWatch(index).ToString ();
	}

	public bool Rushing {
		get { 
			return rushing;
		}
	}

	public bool IsBloodButtonAvaiable(){

		// Blood rushing needs no rush in progress, enough blood, and no ad playing.
		return !rushing && ManagerScript.S.Blood >= bloodCost && !AdPlaying;

	}

	public bool IsVideoButtonAvaiable(){

		return !rushing && !AdvertisementManager.S.AdCapReached (index);
	}

	public bool IsHouseRushButtonAvaiable(){

		return !rushing && !AdPlaying && ManagerScript.S.Blood >= houseRushCost;
	}

    public bool AdPlaying
    {
        get
        {
            return adPlaying;
        }
        set
        {
            adPlaying = value;
        }
    }

	public void HideRushUI(){


		rushShowing = false;

		GameManagerScript.S.HideRenovationRushUI ();

		rushAnim.Play ("HideRushButtons");

		foreach(GameObject timerObj in GameManagerScript.S.HoveringTimers){
			timerObj.GetComponent<TimeHoverUIScript> ().RushVisible = false;
		}
	}

	public void ShowRushUI(){

		if (waitingForTimer == true) {
			return;
		}

		AudioManager.S.PlayUISound (AudioManager.UISoundType.CLICK_EXTRA_02);

		rushShowing = true;
		rushAnim.Play ("ShowRushButtons");

		foreach(GameObject timerObj in GameManagerScript.S.HoveringTimers){
			timerObj.GetComponent<TimeHoverUIScript> ().RushVisible = true;
		}
	}

	void Update()
	{
		if (rushShowing == false) {
			return;
		}

		if (!complete) {
			// The subtraction runs before the check below, but its result is only displayed when
			// the deadline has not yet passed.
			time = deadline - ManagerScript.S.CurrentTime;
			if (deadline < ManagerScript.S.CurrentTime) {
				// A passed deadline is handled on the next frame: complete is now set, so the
				// costs are skipped and the branch below locks the buttons and hides the panel.
				complete = true;
				return;
			}
			timeText.text = ManagerUIScript.S.FormatTime ((float)time);

			bloodCost = ManagerScript.S.AppraiseManagerGetRenoBlood (deadline) * renovation.Multiplier;
			bloodCostText.text = bloodCost.ToString ();

			// The first House Rush is free, and later ones cost a tenth of the blood cost but at
			// least 1. For example, a blood cost of 25 gives 2, and a blood cost of 5 gives 0,
			// which is raised to 1.
			houseRushCost = (renovation.GamesPlayed > 0) ? Mathf.Clamp (bloodCost / 10, 1, int.MaxValue) : 0;
			if (houseRushCost == 0) {
				houseRushCostText.text = GameTextManager._instance.GetText ( "freeText" , GameTextManager.GameTextType.game , "FREE");
				sheenVFX.SetActive (true);
			} else {
				houseRushCostText.text = houseRushCost.ToString ();
				sheenVFX.SetActive (false);
			}

		}

		if (complete) {
			videoButton.interactable = false;
			bloodButton.interactable = false;
			houseRushButton.interactable = false;
			HideRushUI ();
			rushing = false;
		}

	}

	void playWaterfall(int index){

        Debug.Log("AdTrace :: Playing waterfall, Index is :: " + index);

		try{

			Debug.Log("AdTrace :: Waterfall Index is :: " + AdvertisementManager.S.WaterfallIndex + " :: Ad network count is :: " + supportedAdNetworks.Count + " :: is it gte :: " + (AdvertisementManager.S.WaterfallIndex >= supportedAdNetworks.Count));

			// Out of networks, an index past the end, or a null entry all end the waterfall: flags
			// are reset, buttons unlocked, and an error panel shown.
			if (supportedAdNetworks.Count == 0 || AdvertisementManager.S.WaterfallIndex >= supportedAdNetworks.Count || supportedAdNetworks [index] == null){
				Debug.Log("AdTrace :: Now inside if loop playwaterfall renorush");
				isWatchingAd = false;

				GameUIScript.S.RenoRushUI.AdPlaying = false;
				EnableRushButtons ();
				ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText( "adNotAvailableDescription" , GameTextManager.GameTextType.game, "Sorry, could not retrieve an ad. Try again later." ), ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				return;
			}
		}
		catch{
			return;
		}




        switch (supportedAdNetworks[index])
        {
		case "adcolony":
			Debug.Log (DebugInfo.ColorString("RequestVideo AdColony: " + index, Color.yellow));
			Debug.Log("AdTrace :: AdColony will play");
			// AdColony results come back through onRequestInterstitialFailed, onExpiring and
			// onRewardGranted.
			AdvertisementManager.S.RequestVideo(false);

			Debug.Log("AdTrace :: END OF ADCOLONY REQUEST VIDEO");
			break;
		case "facebook":
			Debug.Log("AdTrace :: Facebook will play");
			AdvertisementManager.S.IsOfferRushVideo = false;
			// A Facebook ad already loaded is shown at once, and otherwise a request is made.
			// Failures and closing come back through the Facebook callbacks subscribed in
			// OnEnable.
			if (AdvertisementManager.S.IsFacebookAdLoaded)
			{
				Debug.Log("AdTrace :: Facebook is loaded");
				Debug.Log(DebugInfo.ColorString("ShowFacebookRewardedVideo facebook: " + index, Color.yellow));
				AdvertisementManager.S.ShowFacebookRewardedVideo();
				Debug.Log("AdTrace :: END OF FB IsFacebookAdLoaded");
			}
			else
			{
				Debug.Log("AdTrace :: Facebook is not loaded");
				Debug.Log(DebugInfo.ColorString("RequestVideo facebook: " + index, Color.yellow));
                AdvertisementManager.S.requestFacebookVideo(false);
				Debug.Log("AdTrace :: END OF FB !IsFacebookAdLoaded");
			}

			Debug.Log("AdTrace :: END OF FB REQUEST VIDEO");
			break;
		default:
			Debug.Log("AdTrace :: None will play");
			ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText( "adNotAvailableDescription" , GameTextManager.GameTextType.game, "Sorry, could not retrieve an ad. Try again later." ), ManagerUIScript.GuidePanelAdditionalAction.none, 0);
			EnableRushButtons ();
			isWatchingAd = false;

			Debug.Log("AdTrace :: END OF FB ALL");
			break;
        }
        Debug.Log("AdTrace :: END OF PLAYWATERFALL");
    }

	void RetrieveCollectionInfo(out string collectionName, out string collectionType, out string roomDisplayName, out Sprite techTreeSprite)
	{
		RetrieveSaveState ();
		// The template is loaded with saveState, which RetrieveSaveState only updates when the
		// renovation is in the owned house.
		Template template = ManagerScript.S.Load (ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false);
		collectionName = string.Empty;
		collectionType = string.Empty;
		if (renovation.Room > 0) {
			roomDisplayName = template.RoomTypes [renovation.Room - 1].RoomDisplayName;
		} else {
			roomDisplayName = "Outside";
		}
		techTreeSprite = null;



		string techID = string.Empty;

		// Collection packs two numbers: at 10000 or above, the ten-thousands give the collection
		// and the hundreds give the material. For example, 20305 gives collection 2 and material
		// 3, 450 gives collection 0 and material 4, and values below 100 give 0 for both.
		int collectionIndex = renovation.Collection;
		int subIndex = 0;
		if (renovation.Collection >= 10000) {
			collectionIndex = Mathf.FloorToInt (renovation.Collection / 10000f);	
			subIndex = Mathf.FloorToInt(((float)renovation.Collection - (float)(collectionIndex * 10000)) / 100f);
		} else if (renovation.Collection >= 100) {
			collectionIndex = 0;
			subIndex = Mathf.FloorToInt(renovation.Collection / 100f);
		} else {
			subIndex = 0;
			collectionIndex = 0;
		}


		int indexJunk = 0;

		if (renovation.Type == 1) {	// FURNITURE TYPE					
			MetaData furniture;
			MetaDataType furnitureType;

			ManagerScript.S.GetMetaData (template.Rooms [renovation.Room].Props [renovation.Set].Collections [collectionIndex].FurnitureIndex, out furniture);
			ManagerScript.S.GetMetaDataType (furniture.metaTypeID, out furnitureType, collectionIndex, furniture.size, ref indexJunk);

			collectionName = furnitureType.materialTypes [subIndex];
			collectionType = furniture.renovationCapability;
			techID = furnitureType.requiredIDs [0];
			// Only furniture skips the preference lookup when it has no required tech ID. Walls
			// and floors below always replace the name with the preference row's name.
			if (techID != string.Empty) {
				RCToBCRow row = ManagerScript.S.AppraiseManagerGetRenoPreferences (furniture.size, collectionType, collectionName);
				collectionType = string.Empty;
				collectionName = row.Name;
			}
		} else if (renovation.Type == 2) { // WALL TYPE
			MetaData wall;
			MetaDataType wallType;

			ManagerScript.S.GetMetaData (template.Rooms [renovation.Room].WallCollection [collectionIndex].StructureIndex, out wall);
			ManagerScript.S.GetMetaDataType (wall.metaTypeID, out wallType, collectionIndex, wall.size, ref indexJunk);
			collectionName = wallType.materialTypes [subIndex];
			collectionType = wall.renovationCapability;
			techID = wallType.requiredIDs [0];
			RCToBCRow row = ManagerScript.S.AppraiseManagerGetRenoPreferences (wall.size, collectionType, collectionName);
			collectionType = string.Empty;
			collectionName = row.Name;
		} else if (renovation.Type == 3) { // FLOOR TYPE
			MetaData floor;
			MetaDataType floorType;

			ManagerScript.S.GetMetaData (template.Rooms [renovation.Room].FloorCollection [collectionIndex].StructureIndex, out floor);
			ManagerScript.S.GetMetaDataType (floor.metaTypeID, out floorType, collectionIndex, floor.size, ref indexJunk);
			collectionName = floorType.materialTypes [subIndex];
			collectionType = floor.renovationCapability;
			techID = floorType.requiredIDs [0];
			RCToBCRow row = ManagerScript.S.AppraiseManagerGetRenoPreferences (floor.size, collectionType, collectionName);
			collectionType = string.Empty;
			collectionName = row.Name;
		} else if (renovation.Type == 4) {	// Wall Demolition
			
			collectionName = "Wall demolition";
			techID = "SPE03";
		}



		// The icon lookup uses the first five characters of the tech ID, so shorter IDs leave the
		// sprite null.
		if (techID.Length >= 5) {
			ManagerScript.S.GetTechTreeIcons (techID.Substring(0,5), out techTreeSprite);
		}
	}



	public void OpenHouseRush()
	{


		ManagerScript.S.HouseRushData.RenovationIndex = index;


		videoButton.interactable = false;
		bloodButton.interactable = false;
		houseRushButton.interactable = false;




		int dummy = 0;



		// The cost is recomputed here from Renovations[index], so this path needs index to be 0 or
		// above.
		dummy = ManagerScript.S.AppraiseManagerGetRenoBlood (deadline) * ManagerScript.S.Renovations [index].Multiplier;

		houseRushCost = (ManagerScript.S.Renovations [index].GamesPlayed > 0) ? Mathf.Clamp (dummy / 10, 1, int.MaxValue) : 0;





		if (GameManagerScript.S != null) {
			GameManagerScript.S.HideRenovationRushUI ();
		}





		// The cost is checked against the player's blood before buying, and a shortfall opens the
		// blood purchase panel with the missing amount instead. For example, a cost of 3 with 1
		// blood asks for 2.
		if (houseRushCost >= 0 && ManagerScript.S.Blood >= houseRushCost) {

			DebugInfo.LogWarning ("houseRushCost : " + houseRushCost);


			// GamesPlayed is raised before the purchase, so the next House Rush on this renovation
			// is no longer free.
			ManagerScript.S.Renovations [index].GamesPlayed++;
			CloudStorageDataManager.HF_PurchasePlayHouseRush (index, houseRushCost,
				() => {
					
					// Only a paid rush counts toward the save's total blood spent on renovations.
					if (houseRushCost > 0) {		
						SaveState saveState = ManagerScript.S.SaveState;	
						saveState.TotalRenoBlood += houseRushCost;						
					}
						
					EnableRushButtons();
					AnalyticsManager.S.RegisterRushMinigamePlayed ();

					ManagerScript.S.ChangeScene ("HouseRush");
				},
				(error) => {
					Debug.LogError ("Start House Rush failed: " + error);

					EnableRushButtons();
				}
			);
		}
		else{
			
			ManagerUIScript.S.ShowGuidePurchasePanel ("Blood", string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, houseRushCost - ManagerScript.S.Blood);

		}


	}

	void RetrieveSaveState()
	{
		// The save state is only replaced when both neighborhood and house match the owned house.
		// Otherwise the field keeps its earlier value.
		if (renovation.Neighborhood == (int)ManagerScript.S.SaveState.HouseOwned.x) {
			if (renovation.House == (int)ManagerScript.S.SaveState.HouseOwned.y) {
				saveState = ManagerScript.S.SaveState;
			}
		}
	}


	void onExpiring(AdColony.InterstitialAd ad) {
		
		isWatchingAd = false;
		EnableRushButtons ();

	}

	void onRequestInterstitialFailed() {

        isWatchingAd = false;
		// After a failure, the next network is tried unless the index already equals the list
		// length. An index that reaches the length this way is caught by playWaterfall's guard.
		// For example, with 2 networks a failure at 1 moves to 2, and playWaterfall then shows the
		// error panel.
		if(AdvertisementManager.S.WaterfallIndex == supportedAdNetworks.Count){
			EnableRushButtons ();
		}
		else{
			AdvertisementManager.S.WaterfallIndex++;
			playWaterfall(AdvertisementManager.S.WaterfallIndex);
		}


	}

    public void rewardedVideoAdDidFailWithError(string error)
    {
		Debug.Log("AdTrace :: rewardedVideoAdDidFailWithError :: " + error);

		isWatchingAd = false;
		if(AdvertisementManager.S.WaterfallIndex == supportedAdNetworks.Count){
			Debug.Log("AdTrace :: rewardedVideoAdDidFailWithError :: waterfall index = ad networks count");
			EnableRushButtons ();
            Debug.Log("AdTrace :: rewardedVideoAdDidFailWithError :: waterfall index = ad networks count :: buttons enabled");
		}
		else{

			Debug.Log("AdTrace :: rewardedVideoAdDidFailWithError :: Not equal, index :: failed");
            AdvertisementManager.S.WaterfallIndex++;
			playWaterfall(AdvertisementManager.S.WaterfallIndex);
		}
    }

    /// <summary>
    /// This overload takes no error text but follows the same waterfall logic as the one above.
    /// </summary>
    public void rewardedVideoAdDidFailWithError()
    {

        isWatchingAd = false;
        if(AdvertisementManager.S.WaterfallIndex == supportedAdNetworks.Count){
			EnableRushButtons ();
		}
		else{
            AdvertisementManager.S.WaterfallIndex++;
			playWaterfall(AdvertisementManager.S.WaterfallIndex);
		}
    }

    /// <summary>
    /// Closing a Facebook video always ends the ad state, whether or not a reward was given.
    /// </summary>
    public void rewardedVideoAdDidClose()
    {
        isWatchingAd = false;
        EnableRushButtons();
    }

    public void onRewardGranted(string zoneId, bool success, string name, int amount) {
        
		isWatchingAd = false;
		EnableRushButtons ();


	}

	public void EnableRushButtons()
	{
		bloodButton.interactable = this.enabled;
		// The video button is rechecked against rushing and the ad cap, rather than simply
		// unlocked.
		videoButton.interactable = IsVideoButtonAvaiable();
		houseRushButton.interactable = this.enabled;
	}

	IEnumerator WaitTimer(float seconds){
		yield return new WaitForSeconds (seconds);
		waitingForTimer = false;
	}

}
