/*
 * Drives the offer screen for the house the player is currently selling. It shows the live buyer
 * offer, a row of past offers, a countdown to the next offer, and two ways to rush that offer:
 * with Blood or with a rewarded ad. Setup binds the current save state and offer schedule and
 * starts a once-per-second UpdateOffer tick. That tick spots new or vanished offers by their start
 * time and redraws the past-offer cards through UpdateLegacyOffer and FindBestOffer. Accepting or
 * rejecting goes through ConfirmRejectAccept, which waits briefly for server sync, calls a cloud
 * script and changes local state only inside its success callback. The flags pendingOffer,
 * isBuyingOffer and isWatchingAd are checked by every entry point, so a new accept, reject or rush
 * is ignored while another is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;
using AdColony;
using System;
using Debug = UnityEngine.Debug;

/// <summary>
/// Singleton exposed through the static S set in Awake. Start reads an Animator and a Canvas from
/// the same GameObject without a null check, so both components must be present.
/// </summary>
public class OfferUIScript : MonoBehaviour {

	#region Field
	public static OfferUIScript S;
	public HFHouseSoldScript houseSoldResultUIScript;
	/// <summary>
	/// Ordered ad network keys tried by the waterfall; playWaterfall compares each entry with
	/// "adcolony" and "facebook".
	/// </summary>
	private List<string> supportedAdNetworks;

	[Space(10)]
	public GameObject loadingIcon;

	/// <summary>
	/// The detail panel for one offer, the rush panel and the past-offer row. The first child of
	/// allOffersPanel is not a card slot; slots begin at child 1.
	/// </summary>
	public GameObject newOfferPanel;
	public GameObject nextOfferPanel;
	public GameObject allOffersPanel;
	public Button closeOfferUIButton;

	[Space(10)]
	public HFAvatarMaker newOfferCardAvatar;
	public Animator offerCardAnimator;
	public HFTextUIHelper newOfferCardNextOfferExpire;
	public HFTextUIHelper newOfferCardName;
	public GameObject newOfferCardProfit;
	public GameObject newOfferCardLoss;
	public GameObject newOfferCardBestOffer;
	public HFTextUIHelper newOfferCardPrice;
	public HFTextUIHelper newOfferCardExpire;

	[Space(10)]
	public HFAvatarMaker offerAvatar;
	public GameObject freshlist;
	public Image houseTypeIcon;
	public HFTextUIHelper newOfferPrice;
	public HFTextUIHelper targetOfferPrice;
	public HFTextUIHelper newOfferName;
	public HFTextUIHelper newListExpire;
	public HFTextUIHelper newOfferBonus;
	public HFTextUIHelper newOfferProfit;
	public Button closeButton;
	public Button acceptOfferButton;
	public Button rejectOfferButton;

	[Space(10)]
	public HFTextUIHelper newNextOfferTime;
	public HFTextUIHelper bloodRushCost;
	public Button rushRenovationButton;
	public Button adRushRenovationButton;

	[Space(10)]
	public HFTextUIHelper familyLabelBudget;
	public HFTextUIHelper targetLabelBudget;
	public Image checkBudget;
	public Image crossBudget;
	public Image lineBudget;
	public Image lineBudget2;
	public Image familyCircleBudget;
	public Image targetCircleBudget;
	public Image familyIconBudget;
	public Image targetIconBudget;

	[Space(10)]
	public HFTextUIHelper familyLabelStyle;
	public HFTextUIHelper targetLabelStyle;
	public Image checkStyle;
	public Image crossStyle;
	public Image lineStyle;
	public Image lineStyle2;
	public Image familyCircleStyle;
	public Image targetCircleStyle;
	public Image familyIconStyle;
	public Image targetIconStyle;

	[Space(10)]
	public HFTextUIHelper familyLabelSize;
	public HFTextUIHelper targetLabelSize;
	public Image checkSize;
	public Image crossSize;
	public Image lineSize;
	public Image lineSize2;
	public Image familyCircleSize;
	public Image targetCircleSize;
	public Image familyIconSize;
	public Image targetIconSize;
	public bool offerIsShowing;

	/// <summary>
	/// Starts true, so the first UpdateOffer tick that finds no current offer runs the flip-out
	/// branch once (card-out trigger, decline sound, past-offer refresh), then stays quiet until an
	/// offer arrives.
	/// </summary>
	private bool isShowingOffer = true;
	private bool allowNextOfferRush = true;
	/// <summary>
	/// Cleared while the rush panel is open and set again when HideNextOfferRushPanel finishes or
	/// an ad-rewarded rush completes; the setter logs every change.
	/// </summary>
	public bool AllowNextOfferRush
	{
		get
		{
			return allowNextOfferRush;
		}
		set
		{
			allowNextOfferRush = value;
			Debug.Log(DebugInfo.ColorString("allowNextOfferRush : " + allowNextOfferRush, DebugInfo.Greenish));
		}
	}
	/// <summary>
	/// Captured by HouseSold; ShowResults and ShowResults_Tutorial fill the results UI only when
	/// both this and offerSold are non-null.
	/// </summary>
	private SaveState houseSold;
	private Offer offerSold;
	/// <summary>
	/// Set in Setup from ManagerScript.S.SaveState. UpdateOffer nulls it once the house is no
	/// longer being sold, and only Setup binds it again.
	/// </summary>
	private SaveState currentSaveState;
	/// <summary>
	/// Holds the global schedule only when its neighborhood and house ids match the owned house;
	/// while null, the countdown labels are not updated and the rush cost stays 0.
	/// </summary>
	private OfferSchedule currentOfferSchedule;
	private List<Offer> currentLegacyOffer = new List<Offer>();
	/// <summary>
	/// Per-slot cache of the OfferStartTime last drawn into each past-offer card; a zero forces
	/// that slot to be redrawn, which is why Setup clears it.
	/// </summary>
	private ulong[] currentDisplayingLegacyOffer;
	private Animator offerUIAnimator;

	/// <summary>
	/// True from an accept or reject click until either cloud callback returns.
	/// </summary>
	private bool pendingOffer = false;
	/// <summary>
	/// True while a rush by Blood or by ad is in progress; a successful Blood rush leaves it set
	/// until UpdateOffer sees the next offer arrive.
	/// </summary>
	private bool isBuyingOffer = false;
	/// <summary>
	/// Start time of the offer last drawn on the live card; a mismatch with Offers[0] is how
	/// UpdateOffer recognises a new offer.
	/// </summary>
	private ulong currentOfferStartTime;

	/// <summary>
	/// Prevents a second fresh-list count-up from starting; offerForAnimation is the offer the
	/// coroutine keeps comparing against by start time.
	/// </summary>
	private bool isAnimationPlaying = false;
	private Offer offerForAnimation = new Offer();

	/// <summary>
	/// Tints used for matching (green) and mismatching (red) characteristic rows.
	/// </summary>
	private Color32 greenColor = new Color32 (100, 195, 161, 255);
	private Color32 redColor = new Color32 (231, 103, 94, 255);

	/// <summary>
	/// -1 means the detail panel shows the live offer; 0 or more is an index into
	/// currentLegacyOffer.
	/// </summary>
	private int viewingCurrentOfferIndex = -1;
	public int ViewingCurrentOfferIndex {
		get
		{
			return viewingCurrentOfferIndex;
		}
	}
	/// <summary>
	/// Milliseconds the coroutines wait for ManagerScript.S.ServerOutOfDate to clear before sending
	/// their request anyway.
	/// </summary>
	private int timeout = 1000;
	#endregion

	#region Class
	public bool isWatchingAd = false;
	#endregion

	#region Function
	#region Unity
	/// <summary>
	/// Also run from Setup when newOfferPanel is null. A sorting order of 3 draws this canvas above
	/// canvases with a lower order. The subscribed ad callbacks are what advance or stop the ad
	/// waterfall.
	/// </summary>
	void Start () {
		supportedAdNetworks = new List<string> ();
		supportedAdNetworks = ManagerScript.S.SupportedAdNetworks;
		offerUIAnimator = gameObject.GetComponent<Animator>();
		gameObject.GetComponent<Canvas>().sortingOrder = 3;

		Ads.OnRequestInterstitialFailed += onRequestInterstitialFailed;
		Ads.OnExpiring += onExpiring;
		Ads.OnRewardGranted += onRewardGranted;
		AdvertisementManager.S.FacebookVideoOfferFailedCallback += rewardedVideoAdDidFailWithError;
		AdvertisementManager.S.FacebookVideoOfferClosedCallback += rewardedVideoAdDidClose;
	}
	
	/// <summary>
	/// Keeps the newest instance as S; the earlier instance's component, not its GameObject, is
	/// destroyed.
	/// </summary>
	void Awake()
	{
		if (S == null)
		{
			S = this;
		}
		else
		{
			if (S != this)
			{
				Destroy(S);
				S = this;
			}
		}
	}

	/// <summary>
	/// Must run each time the offer UI opens, because OnDisable cancels the tick. It resets the
	/// animation flag and the card cache, binds state, starts UpdateOffer immediately and then
	/// every second, and draws the past offers. ManagerScript.S.SaveState must be set first, since
	/// UpdateLegacyOffer reads its HouseOwned.
	/// </summary>
	public void Setup()
	{
		isAnimationPlaying = false;

		if(currentDisplayingLegacyOffer == null)
		{
			// Sized to OfferManager.MAX_LEGACY_OFFERS. allOffersPanel must not have more card
			// slots than this after its first child, or UpdateLegacyOffer indexes past the array.
			currentDisplayingLegacyOffer = new ulong[OfferManager.MAX_LEGACY_OFFERS];
		}

		for(int i = 0; i < currentDisplayingLegacyOffer.Length; i++)
		{
			currentDisplayingLegacyOffer[i] = 0;
		}

		if(newOfferPanel == null)
		{
			Start();
		}
		houseSoldResultUIScript.gameObject.SetActive(false);
		currentSaveState = ManagerScript.S.SaveState;

		// The schedule is taken only if it belongs to the owned house (x is the neighborhood, y
		// the house); otherwise currentOfferSchedule keeps whatever value it had.
		if(ManagerScript.S.OfferSchedule.NeighborhoodId == currentSaveState.HouseOwned.x)
		{
			if(ManagerScript.S.OfferSchedule.HouseId == currentSaveState.HouseOwned.y)
			{
				currentOfferSchedule = ManagerScript.S.OfferSchedule;
			}
		}
		// A zero delay makes the first tick run at once; later ticks follow every second.
		InvokeRepeating("UpdateOffer", 0f, 1f);

		UpdateLegacyOffer();
	}

	/// <summary>
	/// Stops the repeating UpdateOffer. Shows the loading icon again, which the expiry branch of
	/// UpdateOffer and a successful accept hide.
	/// </summary>
	void OnDisable()
	{
		loadingIcon.SetActive(true);
		CancelInvoke();
	}
		
	/// <summary>
	/// Exponential moving average of frame time with weight 0.1: each frame it moves a tenth of the
	/// way toward Time.deltaTime, so 0.020 followed by a 0.030 frame gives 0.021. The instant-offer
	/// callbacks print it in milliseconds.
	/// </summary>
	private float deltaTime = 0.0f;
	void Update()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

		// The rush cost is recomputed every frame while the rush panel is open, so it follows the
		// countdown.
		if (nextOfferPanel.activeSelf) {
			bloodRushCost.text = GetOfferBloodRushCost ().ToString ();
		}
	}

	private void FinshedAdd()
	{
		isBuyingOffer = false;
		ResetButtons ();
	}

	/// <summary>
	/// Facebook video closed: clears the ad and purchase flags and re-enables the buttons.
	/// </summary>
	private void rewardedVideoAdDidClose () {
		isWatchingAd = false;
		isBuyingOffer = false;
		ResetButtons ();
	}

	/// <summary>
	/// AdColony expiry gets the same reset as a closed video.
	/// </summary>
	private void onExpiring (InterstitialAd ad) {
		isWatchingAd = false;
		isBuyingOffer = false;
		ResetButtons ();
	}

	/// <summary>
	/// Leaves isBuyingOffer unchanged; AdManagerInstantOffer clears it.
	/// </summary>
	private void onRewardGranted (string zoneId, bool success, string name, int amount) {
		isWatchingAd = false;
		ResetButtons ();
	}

	/// <summary>
	/// Steps the waterfall after a failed video. If WaterfallIndex equals the network count it
	/// stops; otherwise it advances and requests the next network. With two networks, a failure at
	/// index 1 moves to 2, and playWaterfall then shows the error panel and resets.
	/// </summary>
	private void rewardedVideoAdDidFailWithError ()
	{
		isWatchingAd = false;

		// stop the waterfall
		if (AdvertisementManager.S.WaterfallIndex == supportedAdNetworks.Count) {
			isBuyingOffer = false;
			ResetButtons ();
		} else {
			isBuyingOffer = false;
			AdvertisementManager.S.WaterfallIndex++;
			playWaterfall (AdvertisementManager.S.WaterfallIndex);
		}
	}

	/// <summary>
	/// Same waterfall stepping, for a failed AdColony interstitial request.
	/// </summary>
	private void onRequestInterstitialFailed () {
		isWatchingAd = false;

		// stop the waterfall
		if (AdvertisementManager.S.WaterfallIndex == supportedAdNetworks.Count) {
			isBuyingOffer = false;
			ResetButtons ();
		} else {
			isBuyingOffer = false;
			AdvertisementManager.S.WaterfallIndex++;
			playWaterfall (AdvertisementManager.S.WaterfallIndex);
		}
	}

	/// <summary>
	/// The Blood rush button is always re-enabled. The ad rush button is enabled only while the ad
	/// cap for key -2 is not reached, the same key DoWatchVideoForOffers stores in
	/// AdvertisementManager.S.index.
	/// </summary>
	private void EnableRushButtons () {
		rushRenovationButton.interactable = true;
		adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
	}
	#endregion

	/// <summary>
	/// offerNum -1 shows the live Offers[0] with accept and reject buttons; 0 or more shows
	/// currentLegacyOffer[offerNum] read-only. The panel is activated before the checks, so an
	/// early return with an error leaves it open. With -1 and no live offer, neither branch runs
	/// and the panel keeps its previous content.
	/// </summary>
	public void ShowOfferPanel(int offerNum)
	{
		viewingCurrentOfferIndex = offerNum;
		newOfferPanel.SetActive(true);

		if(currentSaveState == null || currentSaveState.HouseOwned.x == -1)
		{
			Debug.LogError("Save state not found. Offer UI can't be shown");
			return;
		}

		Sprite sp = null;
		// The icon is looked up by "house_" plus the current style name and is left unchanged if
		// the lookup fails.
		if (ManagerScript.S.GetTechTreeIcons("house_" + GameManagerScript.S.HouseStyleName, out sp)) {
			houseTypeIcon.sprite = sp;
		}

		if(ManagerScript.S.OfferSchedule.NeighborhoodId == currentSaveState.HouseOwned.x &&
		   ManagerScript.S.OfferSchedule.HouseId == currentSaveState.HouseOwned.y)
		{
			currentOfferSchedule = ManagerScript.S.OfferSchedule;
		}
		else
		{
			currentOfferSchedule = null;
			Debug.LogError("Offer schedule no found. Offer UI can't be shown");
			return;
		}

		if(currentSaveState.Offers.Count > 0 && offerNum == -1)
		{
			acceptOfferButton.gameObject.SetActive(true);
			rejectOfferButton.gameObject.SetActive(true);
			newOfferBonus.text = "Offer Bonus Value:" + currentSaveState.Offers[0].OfferBonus;
			// Target price is the investment plus 10%, truncated: 200,000 gives 220,000. The
			// "#,###" format prints zero as an empty string.
			targetOfferPrice.text = ((int)(currentSaveState.Investment * 1.1f)).ToString("#,###");
			newOfferName.text = ManagerScript.familyNamePool[currentSaveState.Offers[0].FamilyID] + GameTextManager._instance.GetText("ui_offer_family", GameTextManager.GameTextType.game, " Family");
			SetupMatchingCharacteristics(offerNum);

			// Profit can be zero or negative. The price turns pink unless the profit is strictly
			// positive.
			int newProfit = currentSaveState.Offers[0].OfferValue - currentSaveState.Investment;
			newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit: ") + newProfit.ToString("#,###");

			freshlist.SetActive(false);
			// For offers with a bonus, the first view plays PlayFreshListAnimation, which counts
			// up from the base price and marks the offer reviewed. Later views show the final
			// price and badge at once. isAnimationPlaying stops a second coroutine from starting
			// while one runs.
			if(currentSaveState.Offers[0].OfferBonus > 0)
			{
				if(currentSaveState.Offers[0].IsReviewed)
				{
					freshlist.SetActive(true);
					freshlist.GetComponent<HFAnimUIObjectScript>().PlayIdleAnimation();
					newOfferPrice.text = currentSaveState.Offers[ 0 ].OfferValue.ToString( "#,###" );
					isAnimationPlaying = false;
				}
				else if(!isAnimationPlaying)
				{
					offerForAnimation = currentSaveState.Offers[ 0 ];
					StartCoroutine(PlayFreshListAnimation());
				}
			}
			else
			{
				newOfferPrice.text = currentSaveState.Offers[0 ].OfferValue.ToString("#,###");
				// Without a bonus the fresh-list badge is hidden and the full price is shown
				// directly.
				freshlist.GetComponent<HFAnimUIObjectScript>().gameObject.SetActive(false);
				isAnimationPlaying = false;
			}
			newOfferPrice.SetTextColor(newProfit > 0 ? HFTextUIHelper.ColorType.GreenishBlue : HFTextUIHelper.ColorType.Pink);
			offerAvatar.ShowAvatar(currentSaveState.Offers[0].IconCode);
		}
		else if(offerNum > -1)
		{
			acceptOfferButton.gameObject.SetActive(false);
			rejectOfferButton.gameObject.SetActive(false);
			newOfferBonus.text = string.Empty;
			targetOfferPrice.text = ((int)(currentSaveState.Investment * 1.1f)).ToString("#,###");
			newOfferName.text = ManagerScript.familyNamePool[currentLegacyOffer[offerNum].FamilyID] + GameTextManager._instance.GetText("ui_offer_family", GameTextManager.GameTextType.game, " Family");
			SetupMatchingCharacteristics(offerNum);

			int newProfit = currentLegacyOffer[offerNum].OfferValue - currentSaveState.Investment;
			newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit: ") + newProfit.ToString("#,###");

			freshlist.SetActive(false);
			newOfferPrice.text = currentLegacyOffer[offerNum].OfferValue.ToString("#,###");
			newOfferPrice.SetTextColor(newProfit > 0 ? HFTextUIHelper.ColorType.GreenishBlue : HFTextUIHelper.ColorType.Pink);
			offerAvatar.ShowAvatar(currentLegacyOffer[offerNum].IconCode);
		}
	
		ManagerUIScript.S.PlaySound_Click();
		newOfferPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(() => {});
		// The debug index is shifted by one: 0 for the live offer, n+1 for past offer n.
		OfferDebug.Instance.ShowValues(offerNum+1);
	}

	/// <summary>
	/// Clears AllowNextOfferRush so the panel cannot be reopened until HideNextOfferRushPanel
	/// finishes its disappear animation.
	/// </summary>
	public void ShowNextOfferRushPanel()
	{
		AllowNextOfferRush = false;
		nextOfferPanel.SetActive(true);
		ManagerUIScript.S.PlaySound_Click();
		nextOfferPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(() => {});
	}

	public void HideNextOfferRushPanel()
	{
		// The flag is restored and the panel deactivated only in the animation's completion
		// callback.
		nextOfferPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(() => {AllowNextOfferRush = true; nextOfferPanel.SetActive(false);});
	}

	/// <summary>
	/// Asks ManagerScript to reload the past-offer records, fetches those for the owned house and
	/// fills the card slots: slot i uses child i+1. A slot is redrawn only when its cached start
	/// time differs. A null or empty list leaves every card untouched and skips FindBestOffer.
	/// </summary>
	public void UpdateLegacyOffer()
	{
		ManagerScript.S.OfferManagerLoadLegacyOfferRecordersFromPlayerPref();
		currentLegacyOffer = ManagerScript.S.OfferManagerGetLegacyOffers((int)currentSaveState.HouseOwned.x, (int)currentSaveState.HouseOwned.y);

		if(currentLegacyOffer != null && currentLegacyOffer.Count > 0)
		{
			for(int i = 0; i < allOffersPanel.transform.childCount - 1; i++)
			{
				if(i < currentLegacyOffer.Count)
				{
					// Start time serves as the offer's identity; matching the cache skips
					// rebuilding text, badges and avatar.
					if(currentDisplayingLegacyOffer[i] != currentLegacyOffer[i].OfferStartTime)
					{
						Transform cardTrasform = allOffersPanel.transform.GetChild(i + 1).Find("ActiveCard");
						GameObject emptyCardObj = allOffersPanel.transform.GetChild(i + 1).Find("Background").gameObject;
						emptyCardObj.SetActive(false);
						cardTrasform.gameObject.SetActive(true);
					
						cardTrasform.Find("Name/Text").GetComponent<HFTextUIHelper>().text = ManagerScript.familyNamePool[currentLegacyOffer[i].FamilyID] + GameTextManager._instance.GetText("ui_offer_family", GameTextManager.GameTextType.game, " Family");

						cardTrasform.Find("Capital/Text").GetComponent<HFTextUIHelper>().text = currentLegacyOffer[i].OfferValue.ToString("#,###");
						
						// Normal offers leave the time text as it is. Rejected and expired offers
						// get a localized past-tense label whose fallback is the state name.
						switch ( currentLegacyOffer[ i ].CurrentOfferState )
						{
							case Offer.CurrentOfferStatus.Normal:
							break;
							
							case Offer.CurrentOfferStatus.Rejected:
							cardTrasform.Find("Time/Text").GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("rejectedOfferPast", GameTextManager.GameTextType.dialogue, currentLegacyOffer[i].CurrentOfferState.ToString());
							break;
							
							case Offer.CurrentOfferStatus.Expired:
							cardTrasform.Find("Time/Text").GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("expiredOfferPast", GameTextManager.GameTextType.dialogue, currentLegacyOffer[i].CurrentOfferState.ToString());
							break;
							
							default:
							break;
						}

						int newProfit = currentLegacyOffer[i].OfferValue - currentSaveState.Investment;
						// The Profit and Loss badges are mutually exclusive; a profit of exactly
						// zero shows Loss.
						cardTrasform.Find("Capital/Profit").gameObject.SetActive(newProfit > 0 ? true : false);
						cardTrasform.Find("Capital/Loss").gameObject.SetActive(newProfit > 0 ? false : true);

						cardTrasform.Find("AvatarIcon").GetComponent<HFAvatarMaker>().ShowAvatar(currentLegacyOffer[i].IconCode);
						currentDisplayingLegacyOffer[i] = currentLegacyOffer[i].OfferStartTime;
					}
				}
				else
				{
					allOffersPanel.transform.GetChild(i + 1).Find("ActiveCard").gameObject.SetActive(false);
				}
			}
			FindBestOffer();
		}
	}



	/// <summary>
	/// Once-per-second tick started by Setup. If the house is no longer being sold, it drops its
	/// bindings. If the listing expired, it closes the UI. Otherwise it refreshes the countdowns,
	/// detects a new Offers[0] by start time, and flips the card out when the offers disappear.
	/// </summary>
	public void UpdateOffer()
	{
		if(ManagerScript.S.SaveState == null || currentSaveState == null || !currentSaveState.IsSelling)
		{
			currentSaveState = null;
			currentOfferSchedule = null;
			return;
		}
		else if(currentSaveState.ListExpiration < ManagerScript.S.CurrentTime)
		{
			NotificationScript.S.UnscheduleNotification("ListExpire");
			NotificationScript.S.UnscheduleNotification("NewOffer");
			// An expired listing ends the selling view: notifications are dropped, the owned
			// background is restored, buttons are unlocked and the loading icon is hidden before
			// the offer UI closes.
			Camera.main.backgroundColor = GameManagerScript.S.backgroundOwned;
			GameManagerScript.S.CopyBackgroundColorToGhost();
			ManagerUIScript.S.ResetChecklist();
			loadingIcon.SetActive(false);
			closeButton.interactable = true;
			acceptOfferButton.interactable = true;
			rejectOfferButton.interactable = true;
			rushRenovationButton.interactable = true;
			adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
			GameUIScript.S.HideOfferUI();
			return;
		}

		if(currentOfferSchedule != null)
		{
			// The difference is divided by 1000 and fed to TimeSpan.FromSeconds, so schedule times
			// are in milliseconds: 5,400,000 remaining gives 5,400 s, shown as 1h 30m.
			int totalSeconds = (int)(currentOfferSchedule.OfferReleaseTime - ManagerScript.S.CurrentTime) / 1000;
			TimeSpan ts = TimeSpan.FromSeconds(totalSeconds);
			string timeStr = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);

			newNextOfferTime.text = timeStr;
			// When an offer exists, newOfferCardExpire is overwritten further down with that
			// offer's own end time.
			newOfferCardExpire.text = timeStr;
			newOfferCardNextOfferExpire.text = timeStr;
		}


		if(currentSaveState.Offers.Count > 0)
		{
			// A new offer closes the rush panel, locks the close button during the flip and fills
			// the card. It also clears isBuyingOffer, which ends a successful Blood rush, then
			// plays a sound and refreshes the past offers.
			if(currentOfferStartTime != currentSaveState.Offers[0].OfferStartTime)
			{
				isShowingOffer = true;
				if(nextOfferPanel.activeSelf)
				{
					HideNextOfferRushPanel();
				}

				StartCoroutine(PlayingAnimation());

				offerCardAnimator.SetTrigger("CardFlipIn");
				currentOfferStartTime = currentSaveState.Offers[0].OfferStartTime;
				newOfferCardName.text = ManagerScript.familyNamePool[currentSaveState.Offers[0].FamilyID] + GameTextManager._instance.GetText("ui_offer_family", GameTextManager.GameTextType.game, " Family");
				int newProfit = currentSaveState.Offers[0].OfferValue - currentSaveState.Investment;
				newOfferCardProfit.SetActive(newProfit > 0 ? true : false);
				newOfferCardLoss.SetActive(newProfit > 0 ? false : true);
				newOfferCardPrice.text = currentSaveState.Offers[0].OfferValue.ToString("#,###");
				newOfferCardAvatar.ShowAvatar(currentSaveState.Offers[0].IconCode);
				isBuyingOffer = false;
				AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_ADDED);
				UpdateLegacyOffer();
			}

			int totalSeconds = (int)(currentSaveState.Offers[0].OfferEndTime - ManagerScript.S.CurrentTime) / 1000;
			TimeSpan ts = TimeSpan.FromSeconds(totalSeconds);
			string timeStr = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);
			newListExpire.text = timeStr;
			newOfferCardExpire.text = timeStr;
		}
		else if(isShowingOffer)
		{
			// Clearing the flag makes this branch run once per transition to no offers. It also
			// closes the detail panel if that panel is showing the live offer.
			isShowingOffer = false;
			StartCoroutine(PlayingAnimation());
			offerCardAnimator.SetTrigger("CardFlipOut");

			UpdateLegacyOffer();
			AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_DECLINED);
			if(viewingCurrentOfferIndex == -1 && newOfferPanel.activeSelf)
			{
				Unload();
			}
		}
	}

	/// <summary>
	/// Disables the close button for 1.1 seconds to cover the card flip.
	/// </summary>
	IEnumerator PlayingAnimation()
	{
		closeOfferUIButton.interactable = false;

		yield return new WaitForSeconds(1.1f);

		closeOfferUIButton.interactable = true;
	}

	/// <summary>
	/// The baseline is the live offer's value (offerIndex -1 means the live card wins), else the
	/// first past offer. A past offer replaces it only if strictly greater, so ties keep the
	/// earlier one. For example, live 100,000 and past [90,000, 120,000] puts the badge on slot 1.
	/// All slot badges are cleared first, then exactly one is set.
	/// </summary>
	private void FindBestOffer()
	{
		int offerIndex = -1;
		int bestOffer = 0;
		
		if(currentSaveState.Offers.Count > 0)
		{
			bestOffer = currentSaveState.Offers[0].OfferValue;
		}
		else if(currentLegacyOffer != null && currentLegacyOffer.Count > 0)
		{
			bestOffer = currentLegacyOffer[0].OfferValue;
			offerIndex = 0;
		}
		
		newOfferCardBestOffer.SetActive(false);
		
		for(int i = 0; i < allOffersPanel.transform.childCount - 1; i++)
		{
			if(currentLegacyOffer != null)
			{
				if(i < currentLegacyOffer.Count)
				{
					if(currentLegacyOffer[i].OfferValue > bestOffer)
					{
						bestOffer = currentLegacyOffer[i].OfferValue;
						offerIndex = i;
					}
				}
			}
			
			allOffersPanel.transform.GetChild(i + 1).Find("ActiveCard/BestOffer").gameObject.SetActive(false);
		}
		
		if(offerIndex == -1)
		{
			newOfferCardBestOffer.SetActive(true);
		}
		else
		{
			allOffersPanel.transform.GetChild(offerIndex + 1).Find("ActiveCard/BestOffer").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Compares the buyer's budget, family size and style with the house's targets (AverageBudget,
	/// FamilyStyle, StagingStyle). Each row turns green with a check or red with a cross. A match
	/// is decided by comparing the localized label strings. The defaults are used when offerNum is
	/// -1 and there is no live offer.
	/// </summary>
	private void SetupMatchingCharacteristics(int offerNum)
	{
		Offer.JobCharacteristic offerJobChar = Offer.JobCharacteristic.BlueCollar;
		Offer.FamilySizeCharacteristic offerFamSizeChar = Offer.FamilySizeCharacteristic.Single;
		Offer.AestheticsCharacteristic offerAestheticsChar = Offer.AestheticsCharacteristic.TraditionalConservative;

		if(currentSaveState.Offers.Count > 0 && offerNum == -1)
		{
			offerJobChar = currentSaveState.Offers[0].OfferJobChar;
			offerFamSizeChar = currentSaveState.Offers[0].OfferFamilySizeChar;
			offerAestheticsChar = currentSaveState.Offers[0].OfferAestheticsChar;
		}
		else if(offerNum > -1)
		{
			offerJobChar = currentLegacyOffer[offerNum].OfferJobChar;
			offerFamSizeChar = currentLegacyOffer[offerNum].OfferFamilySizeChar;
			offerAestheticsChar = currentLegacyOffer[offerNum].OfferAestheticsChar;
		}

		// The budget icon file number is the enum's integer value plus one; the target icon
		// follows the same rule.
		familyIconBudget.sprite = Resources.Load <Sprite> ("UI/Sprites/Budget Icons/icon_budget_" + ((int)offerJobChar + 1));
		familyIconBudget.color = Color.white;

		switch(offerJobChar)
		{
			case Offer.JobCharacteristic.BlueCollar:
				familyLabelBudget.text = GameTextManager._instance.GetText("low", GameTextManager.GameTextType.game, "Low");
				break;
			case Offer.JobCharacteristic.IndependentWealthy:
				familyLabelBudget.text = GameTextManager._instance.GetText("veryHigh", GameTextManager.GameTextType.game, "Very High");
				break;
			case Offer.JobCharacteristic.ProfessionalExecutive:
				familyLabelBudget.text = GameTextManager._instance.GetText("high", GameTextManager.GameTextType.game, "High");
				break;
			case Offer.JobCharacteristic.WhiteCollar:
				familyLabelBudget.text = GameTextManager._instance.GetText("medium", GameTextManager.GameTextType.game, "Medium");
				break;
			case Offer.JobCharacteristic.YoungProfessional:
				familyLabelBudget.text = GameTextManager._instance.GetText("veryLow", GameTextManager.GameTextType.game, "Very Low");
				break;
			default:
				break;
		}

		switch(offerFamSizeChar)
		{
			case Offer.FamilySizeCharacteristic.Couple:
				familyIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_buyerCouple");
				familyLabelSize.text = GameTextManager._instance.GetText("couple", GameTextManager.GameTextType.game, "Couple");
				break;
			case Offer.FamilySizeCharacteristic.ExtendedFamily:
				familyIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_LgFamily");
				familyLabelSize.text = GameTextManager._instance.GetText("extendedFamily", GameTextManager.GameTextType.game, "Extended Family");
				break;
			case Offer.FamilySizeCharacteristic.LargeFamily:
				familyIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_family_lg");
				familyLabelSize.text = GameTextManager._instance.GetText("largeFamily", GameTextManager.GameTextType.game, "Large Family");
				break;
			case Offer.FamilySizeCharacteristic.Single:
				familyIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_buyerSingle");
				familyLabelSize.text = GameTextManager._instance.GetText("single", GameTextManager.GameTextType.game, "Single");
				break;
			case Offer.FamilySizeCharacteristic.SmallFamily:
				familyIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily");
				familyLabelSize.text = GameTextManager._instance.GetText("smallFamily", GameTextManager.GameTextType.game, "Small Family");
				break;
			default:
				break;
		}
		familyIconSize.color = Color.white;

		switch(offerAestheticsChar)
		{
			case Offer.AestheticsCharacteristic.TraditionalConservative:
				familyIconStyle.sprite = Resources.Load <Sprite> ("UI/Sprites/Style Icons/icon_style_classical");
				familyLabelStyle.text = GameTextManager._instance.GetText("classic", GameTextManager.GameTextType.game, "Classic");
				break;
			case Offer.AestheticsCharacteristic.Modern:
				familyIconStyle.sprite = Resources.Load <Sprite> ("UI/Sprites/Style Icons/icon_style_contemporary");
				familyLabelStyle.text = GameTextManager._instance.GetText("contemporary", GameTextManager.GameTextType.game, "Contemporary");
				break;
			default:
				break;
		}
		familyIconStyle.color = Color.white;

		// AverageBudget bands: below 2 very low, below 4 low, below 6 medium, below 8 high, below
		// 11 very high. For example 5.5 gives Medium and WhiteCollar. At 11 or above no branch
		// runs, so the label keeps its previous text and the icon uses BlueCollar.
		float targetAvgBudget = currentSaveState.AverageBudget;
		Offer.JobCharacteristic targetJobChar = Offer.JobCharacteristic.BlueCollar;

		if(targetAvgBudget < 2)
		{
			targetLabelBudget.text = GameTextManager._instance.GetText("veryLow", GameTextManager.GameTextType.game, "Very Low");
			targetJobChar = Offer.JobCharacteristic.YoungProfessional;
		}
		else if(targetAvgBudget < 4)
		{
			targetLabelBudget.text = GameTextManager._instance.GetText("low", GameTextManager.GameTextType.game, "Low");
			targetJobChar = Offer.JobCharacteristic.BlueCollar;
		}
		else if(targetAvgBudget < 6)
		{
			targetLabelBudget.text = GameTextManager._instance.GetText("medium", GameTextManager.GameTextType.game, "Medium");
			targetJobChar = Offer.JobCharacteristic.WhiteCollar;
		}
		else if(targetAvgBudget < 8)
		{
			targetLabelBudget.text = GameTextManager._instance.GetText("high", GameTextManager.GameTextType.game, "High");
			targetJobChar = Offer.JobCharacteristic.ProfessionalExecutive;
		}
		else if(targetAvgBudget < 11)
		{
			targetLabelBudget.text = GameTextManager._instance.GetText("veryHigh", GameTextManager.GameTextType.game, "Very High");
			targetJobChar = Offer.JobCharacteristic.IndependentWealthy;
		}

		targetIconBudget.sprite = Resources.Load <Sprite> ("UI/Sprites/Budget Icons/icon_budget_" + ((int)targetJobChar + 1));
		targetIconBudget.color = Color.white;

		if(familyLabelBudget.text == targetLabelBudget.text)
		{
			checkBudget.gameObject.SetActive(true);
			crossBudget.gameObject.SetActive(false);
			lineBudget.gameObject.GetComponent<Image>().color = greenColor;
			lineBudget2.gameObject.GetComponent<Image>().color = greenColor;
			targetCircleBudget.color = greenColor;
			familyCircleBudget.color = greenColor;
		}
		else
		{
			checkBudget.gameObject.SetActive(false);
			crossBudget.gameObject.SetActive(true);
			lineBudget.gameObject.GetComponent<Image>().color = redColor;
			lineBudget2.gameObject.GetComponent<Image>().color = redColor;
			targetCircleBudget.color = redColor;
			familyCircleBudget.color = redColor;
		}

		switch(currentSaveState.FamilyStyle)
		{
			case Offer.FamilySizeCharacteristic.Couple:
				targetIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_buyerCouple");
				targetLabelSize.text = GameTextManager._instance.GetText("couple", GameTextManager.GameTextType.game, "Couple");
				break;
			case Offer.FamilySizeCharacteristic.ExtendedFamily:
				targetIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_LgFamily");
				targetLabelSize.text = GameTextManager._instance.GetText("extendedFamily", GameTextManager.GameTextType.game, "Extended Family");
				break;
			case Offer.FamilySizeCharacteristic.LargeFamily:
				targetIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_family_lg");
				targetLabelSize.text = GameTextManager._instance.GetText("largeFamily", GameTextManager.GameTextType.game, "Large Family");
				break;
			case Offer.FamilySizeCharacteristic.Single:
				targetIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_buyerSingle");
				targetLabelSize.text = GameTextManager._instance.GetText("single", GameTextManager.GameTextType.game, "Single");
				break;
			case Offer.FamilySizeCharacteristic.SmallFamily:
				targetIconSize.sprite = Resources.Load <Sprite> ("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily");
				targetLabelSize.text = GameTextManager._instance.GetText("smallFamily", GameTextManager.GameTextType.game, "Small Family");
				break;
			default:
				break;
		}
		targetIconSize.color = Color.white;

		if(familyLabelSize.text == targetLabelSize.text)
		{
			checkSize.gameObject.SetActive(true);
			crossSize.gameObject.SetActive(false);
			lineSize.gameObject.GetComponent<Image>().color = greenColor;
			lineSize2.gameObject.GetComponent<Image>().color = greenColor;
			targetCircleSize.color = greenColor;
			familyCircleSize.color = greenColor;
		}
		else
		{
			checkSize.gameObject.SetActive(false);
			crossSize.gameObject.SetActive(true);
			lineSize.gameObject.GetComponent<Image>().color = redColor;
			lineSize2.gameObject.GetComponent<Image>().color = redColor;
			targetCircleSize.color = redColor;
			familyCircleSize.color = redColor;
		}

		// StagingStyle "SCO" maps to contemporary and "SCL" to classic. Any other value leaves the
		// previous label and icon, and the comparison below uses those.
		string targetHouseStyle = currentSaveState.StagingStyle;
		if(targetHouseStyle == "SCO")
		{
			targetLabelStyle.text = GameTextManager._instance.GetText("contemporary", GameTextManager.GameTextType.game, "Contemporary");
			targetIconStyle.sprite = Resources.Load <Sprite> ("UI/Sprites/Style Icons/icon_style_contemporary");
		}
		else if(targetHouseStyle == "SCL")
		{
			targetLabelStyle.text = GameTextManager._instance.GetText("classic", GameTextManager.GameTextType.game, "Classic");
			targetIconStyle.sprite = Resources.Load <Sprite> ("UI/Sprites/Style Icons/icon_style_classical");
		}

		targetIconStyle.color = Color.white;

		if(familyLabelStyle.text == targetLabelStyle.text)
		{
			checkStyle.gameObject.SetActive(true);
			crossStyle.gameObject.SetActive(false);
			lineStyle.gameObject.GetComponent<Image>().color = greenColor;
			lineStyle2.gameObject.GetComponent<Image>().color = greenColor;
			targetCircleStyle.color = greenColor;
			familyCircleStyle.color = greenColor;
		}
		else
		{
			checkStyle.gameObject.SetActive(false);
			crossStyle.gameObject.SetActive(true);
			lineStyle.gameObject.GetComponent<Image>().color = redColor;
			lineStyle2.gameObject.GetComponent<Image>().color = redColor;
			targetCircleStyle.color = redColor;
			familyCircleStyle.color = redColor;
		}
	}

	/// <summary>
	/// Shows the base price (value minus bonus) and its profit, waits one second, then counts up to
	/// the full value if the same offer is still Offers[0]. With value 105,000 and bonus 5,000 it
	/// rises from 100,000 to 105,000. If the offer changed or vanished at any check, it clears the
	/// flag and resyncs through UpdateOffer and UpdateLegacyOffer.
	/// </summary>
	IEnumerator PlayFreshListAnimation()
	{
		isAnimationPlaying = true;
		int startingProfit = offerForAnimation.OfferValue - offerForAnimation.OfferBonus;

		int currentPriceNum = offerForAnimation.OfferValue - offerForAnimation.OfferBonus;
		newOfferPrice.text = currentPriceNum.ToString("#,###");
		newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit: ") + (currentPriceNum - currentSaveState.Investment).ToString("#,###");

		yield return new WaitForSeconds(1);

		if(currentSaveState.Offers.Count > 0 &&
		   currentSaveState.Offers[0].OfferStartTime == offerForAnimation.OfferStartTime)
		{
			// The offer is marked reviewed before the count-up, so reopening the panel
			// mid-animation shows the final price instead of replaying it.
			currentSaveState.Offers[0].IsReviewed = true;
		}
		else
		{
			isAnimationPlaying = false;
			//resync offer ui
			UpdateOffer();
			UpdateLegacyOffer();
			yield break;
		}

		freshlist.SetActive(true);
		freshlist.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(() => {});

		float timer = 0;
		while(currentPriceNum < offerForAnimation.OfferValue)
		{
			if(currentSaveState.Offers.Count <= 0 ||
			   currentSaveState.Offers[0].OfferStartTime != offerForAnimation.OfferStartTime)
			{
				isAnimationPlaying = false;
				//resync offer ui
				UpdateOffer();
				UpdateLegacyOffer();
				yield break;
			}

			// The timer grows by twice the last frame's delta per step, not by the 0.05 s wait.
			// Lerp clamps at 1, where it returns OfferValue and the loop ends.
			timer += Time.deltaTime * 2f;
			currentPriceNum = (int)Mathf.Lerp(startingProfit, offerForAnimation.OfferValue, timer);
			newOfferPrice.text = currentPriceNum.ToString("#,###");
			newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit: ") + (currentPriceNum - currentSaveState.Investment).ToString("#,###");
			yield return new WaitForSeconds(0.05f);
		}

		isAnimationPlaying = false;
		yield return null;
	}

	/// <summary>
	/// Publishes the sold state to ManagerScript, keeps the state and offer for the results screen,
	/// and opens the house-sold UI.
	/// </summary>
	public void HouseSold(SaveState houseSold, Offer offer)
	{
		ManagerScript.S.SoldSaveState = houseSold;
		this.houseSold = houseSold;
		this.offerSold = offer;
		GameUIScript.S.ShowHouseSoldUI();
	}


	/// <summary>
	/// Restores the HUD hidden by ShowResults. In the "House" scene it also clears the current
	/// house id and loads "Neighborhood".
	/// </summary>
	public void ConfirmHouseSold()
	{
		ManagerUIScript.S.Cancel();
		ManagerUIScript.S.HideCurrency(false);
		ManagerUIScript.S.HideCheckListButton(false);
		ManagerUIScript.S.HideMenuButton(false);
		ManagerUIScript.S.HideHouseSelectionButton(false);
		ManagerUIScript.S.HideMissionButton(false);
		ManagerUIScript.S.HideNotificationIcon(false);

		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "House")
		{
			ManagerScript.S.CurrentHouseID = -1;
			ManagerScript.S.ChangeScene("Neighborhood");
			ManagerScript.S.DebugHouse = false;
		}
	}

	/// <summary>
	/// Hides the HUD, and fills and plays the post-sale UI only when HouseSold has stored both
	/// values.
	/// </summary>
	public void ShowResults()
	{
		ManagerUIScript.S.HideCurrency(true);
		ManagerUIScript.S.HideCheckListButton(true);
		ManagerUIScript.S.HideMenuButton(true);
		ManagerUIScript.S.HideMissionButton(true);
		ManagerUIScript.S.HideHouseSelectionButton(true);
		ManagerUIScript.S.HideNotificationIcon(true);

		if(this.houseSold != null && this.offerSold != null)
		{
			houseSoldResultUIScript.SetupUI(offerSold, this.houseSold);
			houseSoldResultUIScript.ShowPostSoldUI();
			offerUIAnimator.Play("anim_postSale_in");
		}
	}

	/// <summary>
	/// Fills the results without touching the HUD or animation. It then detaches itself from both
	/// fanfare buttons, so it runs once per subscription.
	/// </summary>
	public void ShowResults_Tutorial()
	{
		if(this.houseSold != null && this.offerSold != null)
		{
			houseSoldResultUIScript.SetupUI(offerSold, this.houseSold);
		}

		ManagerUIScript.S.FanfareCloseButton.onClick.RemoveListener(ShowResults_Tutorial);
		ManagerUIScript.S.FanfareContinueButton.onClick.RemoveListener(ShowResults_Tutorial);
	}

	/// <summary>
	/// Shows the two largest units: hours above 0 give "1h  30m", otherwise minutes give "5m  7s",
	/// otherwise "42s". Negative seconds give an empty string. Callers pass TimeSpan.Hours, the
	/// hour part within a day, so 90,000 s shows as "1h  0m". Suffixes are localized with fallbacks
	/// h, m and s.
	/// </summary>
	public static string OfferTimerStringFormater(int hour, int minute, int second)
	{
		if(hour > 0)
		{
			return string.Format("{0}{1}  {2}{3}", hour, GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h"), minute, GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m"));
		}
		else if(minute > 0)
		{
			return string.Format("{0}{1}  {2}{3}", minute, GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m"), second, GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s"));
		}
		else if(second >= 0)
		{
			return string.Format("{0}{1}", second, GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s"));
		}
		return string.Empty;
	}

	/// <summary>
	/// Closes the debug overlay and then the whole offer UI.
	/// </summary>
	public void CloseAllOffers()
	{
		OfferDebug.Instance.CloseDebugInfo();
		GameUIScript.S.HideOfferUI();
	}

	/// <summary>
	/// Plays the disappear animation. In its completion callback, re-enables all five action
	/// buttons and deactivates the panel.
	/// </summary>
	public void Unload()
	{
		newOfferPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(() => { 
			closeButton.interactable = true;
			acceptOfferButton.interactable = true;
			rejectOfferButton.interactable = true;
			rushRenovationButton.interactable = true;
			adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
			newOfferPanel.SetActive(false); 
		});	
	}
	/// <summary>
	/// Locks all five buttons and waits frame by frame, up to timeout ms, for ServerOutOfDate to
	/// clear. Then it sends a reject or accept request for Offers[0]; AcceptOffer and RejectOffer
	/// confirm that an offer exists first. Local state changes only in the success callback. Both
	/// callbacks clear pendingOffer, and the error callback only re-enables the buttons.
	/// </summary>
	public IEnumerator ConfirmRejectAccept(bool reject)
	{
		closeButton.interactable = false;
		acceptOfferButton.interactable = false;
		rejectOfferButton.interactable = false;
		rushRenovationButton.interactable = false;
		adRushRenovationButton.interactable = false;

		float startTime = Time.time;

		Stopwatch timer = new Stopwatch();
		timer.Start ();

		while (ManagerScript.S.ServerOutOfDate) {
			if (timer.ElapsedMilliseconds > timeout) {
				break;
			}
			yield return new WaitForEndOfFrame ();
		}

		if(reject)
		{
			CloudStorageDataManager.HF_RejectOffer(currentSaveState.HouseOwned.x.ToString(),
				currentSaveState.HouseOwned.y.ToString(),
				currentSaveState.Offers[0].OfferStartTime.ToString(),
				currentSaveState.Offers[0].OfferValue.ToString(),
				delegate(string result)
				{
					pendingOffer = false;
					// The server replies with a string; "false" restores the buttons and leaves
					// the offer in place.
					if(result == "false")
					{
						Debug.Log("Offer Reject return false");
						ResetButtons();
						return;
					}

					// Marks the offer Rejected, records it as a past offer for the house and
					// clears the live offers, so the next UpdateOffer tick flips the card out.
					ManagerScript.S.SaveState.Offers[0].CurrentOfferState = Offer.CurrentOfferStatus.Rejected;
					ManagerScript.S.OfferManagerAddOfferToLegacyOfferRecorder(ManagerScript.S.SaveState.Offers[0], (int)ManagerScript.S.SaveState.HouseOwned.x, (int)ManagerScript.S.SaveState.HouseOwned.y);

					ManagerScript.S.SaveState.Offers.Clear();

					closeButton.interactable = true;
					acceptOfferButton.interactable = true;
					rejectOfferButton.interactable = true;
					rushRenovationButton.interactable = true;
					adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);

					// startTime becomes elapsed seconds for the log.
					startTime = Time.time - startTime;
					Unload();

					UpdateLegacyOffer();

					Debug.Log("Confirm/Reject time elapsed in seconds: " + startTime);
				},
				delegate( string error )
				{
					pendingOffer = false;
					Debug.LogWarning("Offer Reject cloud script failed");
					closeButton.interactable = true;
					acceptOfferButton.interactable = true;
					rejectOfferButton.interactable = true;
					rushRenovationButton.interactable = true;
					adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
					startTime = Time.time - startTime;
					Debug.Log("Confirm/Reject time elapsed in seconds: " + startTime);
				});
			// Runs right after the request is sent, without waiting for the reply. It sets a
			// one-time push reminder only when PushNotificationReminder is 0, the city id is
			// positive, CurrentCityID+1 equals NeighborhoodLvl and the per-city flag is unset. The
			// trigger is the lowercased part before the first comma plus "_offer": "Austin,TX"
			// gives "austin_offer". Setting the reminder to 2 keeps this block from running again.
			if(PlayerPrefs.GetInt("PushNotificationReminder") == 0)
			{
				if(ManagerScript.S.CurrentCityID > 0)
				{
					if(ManagerScript.S.CurrentCityID + 1 == ManagerScript.S.NeighborhoodLvl)
					{
						if(PlayerPrefs.GetInt("PushNotificationsOffersReminder"+ManagerScript.S.CurrentCityID, 0) == 0)
						{
							PlayerPrefs.SetInt("PushNotificationsOffersReminder"+ManagerScript.S.CurrentCityID, 1);
							string[] cityName = ManagerScript.S.CurrentCity.Split(',');
							PlayerPrefs.SetString("PushNotificationTrigger",cityName[0].ToLower() + "_offer");
							PlayerPrefs.SetInt("PushNotificationReminder", 2);
						}
					}
				}
			}
		}
		else
		{
			// The neighborhood level is parsed from a string, falling back to 0. It is sent to the
			// server and compared with NeighborhoodLvl on success.
			int level = 0;
			if(!int.TryParse(ManagerScript.S.Neighborhoods[(int)currentSaveState.HouseOwned.x].Level, out level))
			{
				level = 0;
			}

			// The boolean argument tells whether the offer meets the investment plus 10%, rounded:
			// an investment of 200,000 needs 220,000, so 219,999 is false.
			CloudStorageDataManager.HF_AcceptOffer(currentSaveState.HouseOwned.x.ToString(),
				currentSaveState.HouseOwned.y.ToString(),
				level.ToString(),
				currentSaveState.Offers[0].OfferStartTime.ToString(),
				currentSaveState.Offers[0].OfferValue.ToString(),
				(currentSaveState.Offers[0].OfferValue >= Mathf.RoundToInt (ManagerScript.S.SaveState.Investment * 1.1f)),
				ManagerUIScript.S.GetStars(),
				delegate(string success, string capitalRestored)
				{
					pendingOffer = false;
					if(success == "false")
					{
						Debug.Log("Could not accept offer!");
						// A server refusal brings back the offer cards and panel that AcceptOffer
						// hid.
						transform.Find("OfferCards").gameObject.SetActive(true);
						newOfferPanel.SetActive(true);
						ResetButtons();
						return;
					}

					// If the owned house changed while the request was in flight, the rest of the
					// sale is skipped.
					if(ManagerScript.S.SaveState.HouseOwned.x != currentSaveState.HouseOwned.x ||
					   ManagerScript.S.SaveState.HouseOwned.y != currentSaveState.HouseOwned.y)
					{
						Debug.Log("Could not find savestate!");
						return;
					}

					if(ManagerScript.S.NeighborhoodLvl == level) // purpose, in case the last notification in a neighborhood fires too late past the midnight
					{
						ManagerScript.S.SoldList.Add(new Vector3(currentSaveState.HouseOwned.x, currentSaveState.HouseOwned.y, level));
						ManagerScript.S.SetLevel();
					}
					
					// ListExpiration minus the full listing duration gives the moment of listing.
					// The elapsed milliseconds become minutes, so 7,200,000 gives 120, which goes
					// to analytics.
					ulong listTime = ManagerScript.S.CurrentTime - (currentSaveState.ListExpiration - HouseManager.HOUSE_LIST_EXPIRATION_TIME);
					listTime = (listTime / 1000) / 60;

					Template t = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate, false);
					int newHouseValue = currentSaveState.Offers[0].OfferValue;
					int investment = Mathf.RoundToInt (ManagerScript.S.SaveState.Investment * 1.1f); 

					// Keeps capital at or below 2,000,000,000.
					if(ManagerScript.S.CapitalCurrency + newHouseValue < 2000000000)
						ManagerScript.S.CapitalCurrency += newHouseValue;
					else
						ManagerScript.S.CapitalCurrency = 2000000000;
					ManagerScript.S.NumHousesFlipped++;
					ManagerScript.S.AchievementManagerCheckAchievements("HSLD0", newHouseValue, string.Empty);
					int newProfit = newHouseValue - ManagerScript.S.SaveState.Investment;   
					
					// LargestProfit is compared with, and set to, the sale price newHouseValue.
					if(newHouseValue > ManagerScript.S.LargestProfit)
					{
						ManagerScript.S.LargestProfit = newHouseValue;
					}		
					// Only a positive profit is added to lifetime earnings, which is unsigned.
					if(newProfit > 0)
					{
						ManagerScript.S.LifeTimeEarnings += (ulong)newProfit;
					}
					if((ulong)ManagerScript.S.CapitalCurrency > ManagerScript.S.LargestCapital)
					{
						ManagerScript.S.LargestCapital = (ulong)ManagerScript.S.CapitalCurrency;
					}
					if(newHouseValue > ManagerScript.S.HighestHouseValue)
					{
						ManagerScript.S.HighestHouseValue = newHouseValue;
					}
					ManagerScript.S.Owned = false;

					// The sold state is copied before SaveState is replaced with a fresh one.
					// currentSaveState is not reassigned here, so the lines below still read the
					// sold house's ids and Offers[0] from it.
					SaveState houseSold = new SaveState(ManagerScript.S.SaveState);
					Offer offer = currentSaveState.Offers[0];
					ManagerScript.S.SaveState = new SaveState();
					ManagerScript.S.SaveStatesID.Clear();

					// The sold house is removed from the available houses; the neighborhood view
					// is refreshed only when one exists in the scene.
					int availableHouseIndex = ManagerScript.S.AvailableHouses.FindIndex(x => (int)x.x == currentSaveState.HouseOwned.x &&
						(int)x.y == currentSaveState.HouseOwned.y);
					if(availableHouseIndex > -1)
					{
						ManagerScript.S.AvailableHouses.RemoveAt(availableHouseIndex);
						if(NeighborhoodManagerScript.S != null)
						{
							NeighborhoodManagerScript.S.RefreshAvailableHouses();
						}
					}
					
					int listingtimes = 0;
					ulong listTime2 = ManagerScript.S.CurrentTime - (HouseManager.HOUSE_LIST_EXPIRATION_TIME - (houseSold.ListExpiration - ManagerScript.S.CurrentTime));
					if(ManagerScript.S.OfferSchedule.NeighborhoodId == currentSaveState.HouseOwned.x)
					{
						if(ManagerScript.S.OfferSchedule.HouseId == currentSaveState.HouseOwned.y)
						{
							// A MarketIndex of exactly 1 triggers neither achievement.
							if(ManagerScript.S.OfferSchedule.MarketIndex < 1f)
							{
								ManagerScript.S.AchievementManagerCheckAchievements("SLLC0", 0, string.Empty);
							}
							else if(ManagerScript.S.OfferSchedule.MarketIndex > 1f)
							{
								ManagerScript.S.AchievementManagerCheckAchievements("SLLH0", 0, string.Empty);
							}

							int firstIndex = ManagerScript.S.OfferSchedule.PreviousOfferUnitList.FindIndex(x2 => x2 <= ManagerScript.S.CurrentTime);
							listingtimes = ManagerScript.S.OfferSchedule.PreviousOfferUnitList.Count - firstIndex;
							int secondIndex = ManagerScript.S.OfferSchedule.PreviousOfferUnitList.FindIndex(x2 => x2 > listTime2);
							if(secondIndex > -1 && secondIndex > firstIndex)
							{
								listingtimes -= ManagerScript.S.OfferSchedule.PreviousOfferUnitList.Count - secondIndex;
							}


							firstIndex = ManagerScript.S.OfferSchedule.CurrentOfferUnitList.FindIndex(x2 => x2 <= ManagerScript.S.CurrentTime);
							listingtimes += ManagerScript.S.OfferSchedule.CurrentOfferUnitList.Count - firstIndex;
							secondIndex = ManagerScript.S.OfferSchedule.CurrentOfferUnitList.FindIndex(x2 => x2 > listTime2);
							if(secondIndex > -1 && secondIndex > firstIndex)
							{
								listingtimes -= ManagerScript.S.OfferSchedule.CurrentOfferUnitList.Count - secondIndex;
							}

							ManagerScript.S.OfferSchedule.Neturalization();
						}
					}

					// Listing notifications are replaced by a reminder to pick another property.
					NotificationScript.S.ScheduleNotification("NoHouse", "Oops! You forgot to pick up another property to flip!", 300000, false);
					NotificationScript.S.UnscheduleNotification("ListExpire");
					NotificationScript.S.UnscheduleNotification("NewOffer");

					ManagerScript.S.UpdateUserData(true, false, false, true, 0, 0, 0);

					// Switches to the flipped background, the counterpart of the owned colour
					// restored on expiry, and mirrors it to the ghost.
					Camera.main.backgroundColor = GameManagerScript.S.backgroundFlipped;
					GameManagerScript.S.CopyBackgroundColorToGhost();

					// Opens the results UI only after the globals above are updated.
					HouseSold(houseSold, offer);
					ManagerUIScript.S.ResetChecklist();

					// The analytics city is CurrentCity up to its last comma: "Austin,TX" gives
					// "Austin".
					AnalyticsManager.S.RegisterHouseSold(ManagerScript.S.CurrentCity.Substring(0, ManagerScript.S.CurrentCity.LastIndexOf(',')), (int)currentSaveState.HouseOwned.x, (int)currentSaveState.HouseOwned.y, currentSaveState.ListedTimes, newHouseValue, newHouseValue >= investment , ManagerUIScript.S.GetStars(), listTime);

					// The server's capitalRestored string is passed on as true only when it equals
					// "true".
					NeighborhoodManagerScript.queuePostSaleUpdate(capitalRestored == "true");

					loadingIcon.SetActive(false);
					closeButton.interactable = true;
					acceptOfferButton.interactable = true;
					rejectOfferButton.interactable = true;
					rushRenovationButton.interactable = true;
					adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);

					startTime = Time.time - startTime;
					ManagerScript.S.MissionManagerCheckMissionProgress(MissionManager.Triggers.sellHouse, t.Style, newProfit, newHouseValue);
					// The HouseStars preference is reset to -1 after every sale.
					PlayerPrefs.SetInt("HouseStars", -1);
					Debug.Log("Confirm/Reject time elapsed in seconds: " + startTime);
				},
				delegate(string error)
				{
					pendingOffer = false;
					Debug.LogWarning("Offer Accept cloud script failed");
					closeButton.interactable = true;
					acceptOfferButton.interactable = true;
					rejectOfferButton.interactable = true;
					rushRenovationButton.interactable = true;
					adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
					startTime = Time.time - startTime;
					Debug.Log("Confirm/Reject time elapsed in seconds: " + startTime);
				});
		}
	}

	/// <summary>
	/// Ignored when there is no live offer or while an accept, reject or rush is pending. Hides the
	/// offer cards and detail panel at once; a server refusal shows them again.
	/// </summary>
	public void AcceptOffer()
	{
		if(currentSaveState.Offers.Count <= 0)
		{
			Debug.LogWarning("no offer");
			return;
		}
		else if(pendingOffer || isBuyingOffer)
		{
			return;
		}
		else
		{
			transform.Find("OfferCards").gameObject.SetActive(false);
			newOfferPanel.GetComponent<HFAnimUIObjectScript>().gameObject.SetActive(false);
			pendingOffer = true;
			StartCoroutine(ConfirmRejectAccept(false));
		}
	}

	/// <summary>
	/// Same guards as AcceptOffer. Plays the decline sound at once and leaves the panel open until
	/// the success callback unloads it.
	/// </summary>
	public void RejectOffer()
	{
		if(currentSaveState.Offers.Count <= 0)
		{
			Debug.LogWarning("no offer");
			return;
		}
		else if(pendingOffer || isBuyingOffer)
		{
			return;
		}
		else
		{
			AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_DECLINED);
			pendingOffer = true;
			StartCoroutine(ConfirmRejectAccept(true));
		}
	}

	/// <summary>
	/// Called every frame by Update while the rush panel is open. The cost is the seconds until the
	/// next release minus 60, integer-divided by 182, with a minimum of 1. CeilToInt receives an
	/// already truncated int. For example, 1,000 s gives 940/182 = 5, and 100 s gives 0, raised to
	/// 1. Returns 0 with no owned house or no bound schedule.
	/// </summary>
	public int GetOfferBloodRushCost()
	{
		int cost = 0;

		if(currentSaveState.HouseOwned.x < 0 || currentSaveState.HouseOwned.y < 0)
		{
			Debug.Log("invalid houseID or neighborhoodID");
			return 0;
		}
		else if(currentOfferSchedule != null)
		{
			int totalSeconds = (int)(currentOfferSchedule.OfferReleaseTime - ManagerScript.S.CurrentTime) / 1000;
			cost = Mathf.CeilToInt((totalSeconds - 60) / 182);
			if(cost <= 0)
			{
				cost = 1;
			}
		}


		return cost;
	}

	/// <summary>
	/// Disables both rush buttons at once and re-enables them if another request is pending.
	/// isBuyingOffer is set before the house check and cleared if that check fails.
	/// </summary>
	public void BuyOfferInstantly()
	{
		adRushRenovationButton.interactable = false;
		rushRenovationButton.interactable = false;
		if(pendingOffer || isBuyingOffer)
		{
			adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
			rushRenovationButton.interactable = true;
			return;
		}
		isBuyingOffer = true;
		if(currentSaveState.HouseOwned.x < 0 || currentSaveState.HouseOwned.y < 0)
		{
			isBuyingOffer = false;
			Debug.Log("invalid houseID or neighborhoodID");
			return;
		}
		else
		{
			StartCoroutine(DoBuyOfferInstantly());
		}
	}

	/// <summary>
	/// Uses the same server wait as ConfirmRejectAccept, then recomputes the cost with the
	/// GetOfferBloodRushCost formula, since the countdown moved during the wait. Too little Blood
	/// opens the purchase guide and restores the buttons. Otherwise the cloud request is sent, and
	/// isBuyingOffer stays set after success until UpdateOffer sees the next offer.
	/// </summary>
	IEnumerator DoBuyOfferInstantly()
	{
		closeButton.interactable = false;
		acceptOfferButton.interactable = false;
		rejectOfferButton.interactable = false;
		rushRenovationButton.interactable = false;
		adRushRenovationButton.interactable = false;

		Stopwatch timer = new Stopwatch();
		timer.Start ();

		while (ManagerScript.S.ServerOutOfDate) {
			if (timer.ElapsedMilliseconds > timeout) {
				break;
			}
			yield return new WaitForEndOfFrame ();
		}

		int cost = 0;
		if(currentOfferSchedule != null)
		{
			int totalSeconds = (int)(currentOfferSchedule.OfferReleaseTime - ManagerScript.S.CurrentTime) / 1000;
			cost = Mathf.CeilToInt((totalSeconds - 60) / 182);
			if(cost <= 0)
			{
				cost = 1;
			}
		}

		if(cost > ManagerScript.S.Blood)
		{
			// The guide receives the shortfall: a cost of 5 with 3 Blood asks for 2.
			ManagerUIScript.S.ShowGuidePurchasePanel("Blood", string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, (cost - ManagerScript.S.Blood));
			isBuyingOffer = false;
			closeButton.interactable = true;
			acceptOfferButton.interactable = true;
			rejectOfferButton.interactable = true;
			rushRenovationButton.interactable = true;
			adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
		}
		else
		{
			Debug.Log(DebugInfo.ColorString("Wait for HF_BuyInstantOffer", Color.magenta));
			deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
			CloudStorageDataManager.HF_BuyInstantOffer(cost,
				delegate()
				{
					float ms = deltaTime * 1000.0f;
					Debug.Log(DebugInfo.ColorString("HF_BuyInstantOffer returned in: " + string.Format("{0:0.0} ms", ms), Color.magenta));
					
					// Only after the server confirms are the live offer dropped, the schedule
					// regenerated and Blood deducted locally.
					currentSaveState.Offers.Clear();
					currentOfferSchedule.GenerateMonoOfferSchedule(0);
					ManagerScript.S.Blood -= cost;
					ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood);
					AnalyticsManager.S.RegisterOfferRushed(cost);
					closeButton.interactable = true;
					acceptOfferButton.interactable = true;
					rejectOfferButton.interactable = true;
					rushRenovationButton.interactable = true;
					adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
					HideNextOfferRushPanel();
				},
				delegate(string error)
				{
					float ms = deltaTime * 1000.0f;
					Debug.Log(DebugInfo.ColorString("HF_BuyInstantOffer returned with error in: " + string.Format("{0:0.0} ms", ms), Color.magenta));
					
					isBuyingOffer = false;
					closeButton.interactable = true;
					acceptOfferButton.interactable = true;
					rejectOfferButton.interactable = true;
					rushRenovationButton.interactable = true;
					adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
				});
		}
	}

	/// <summary>
	/// Ad-reward counterpart of DoBuyOfferInstantly. It makes the same wait and cloud call with
	/// cost 0, so success clears the offers and regenerates the schedule without changing Blood.
	/// Both callbacks set AllowNextOfferRush again.
	/// </summary>
	IEnumerator DoFinishOfferInstantly()
	{	
		Stopwatch timer = new Stopwatch();
		timer.Start ();

		while (ManagerScript.S.ServerOutOfDate) {
			if (timer.ElapsedMilliseconds > timeout) {
				break;
			}
			yield return new WaitForEndOfFrame ();
		}

		int cost = 0;
		
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		CloudStorageDataManager.HF_BuyInstantOffer(cost,
		                                           delegate()
		                                           {
			float ms = deltaTime * 1000.0f;
			Debug.Log(DebugInfo.ColorString("HF_BuyInstantOffer returned in: " + string.Format("{0:0.0} ms", ms), Color.magenta));
			
			currentSaveState.Offers.Clear();
			currentOfferSchedule.GenerateMonoOfferSchedule(0);
			ManagerScript.S.Blood -= cost;
			ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood);
			AnalyticsManager.S.RegisterOfferRushed(cost);
			OfferUIScript.S.AllowNextOfferRush = true;
		},
		delegate(string error)
		{
			float ms = deltaTime * 1000.0f;
			Debug.Log(DebugInfo.ColorString("HF_BuyInstantOffer returned with error in: " + string.Format("{0:0.0} ms", ms), Color.magenta));
			
			isBuyingOffer = false;
			closeButton.interactable = true;
			acceptOfferButton.interactable = true;
			rejectOfferButton.interactable = true;
			rushRenovationButton.interactable = true;
			adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
			OfferUIScript.S.AllowNextOfferRush = true;
		});
	}
	
	/// <summary>
	/// Uses the same busy guard and button handling as BuyOfferInstantly. The log prints the
	/// current frame's delta in milliseconds.
	/// </summary>
	public void WatchVideoForOffer()
	{
		rushRenovationButton.interactable = false;
		adRushRenovationButton.interactable = false;

		if(pendingOffer || isBuyingOffer)
		{
			rushRenovationButton.interactable = true;
			adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
			return;
		}
		else
		{
			isBuyingOffer = true;

			Debug.Log(DebugInfo.ColorString("OfferTimeReducingReward_V4VC returned in: " + string.Format("{0:0.0} ms", Time.deltaTime * 1000.0f), Color.magenta));
			
			StartCoroutine(DoWatchVideoForOffers());
		}
	}
	
	/// <summary>
	/// Waits a single frame if an ad is already marked as playing, then continues. It locks the
	/// buttons and waits for server sync. It then tags AdvertisementManager with reward type OFFER,
	/// key -2 and the owned house, reopens the rush buttons, hides the rush panel and starts the
	/// waterfall at the current WaterfallIndex.
	/// </summary>
	IEnumerator DoWatchVideoForOffers()
	{
		if (isWatchingAd) {
			yield return null;
		}
		isWatchingAd = true;

		closeButton.interactable = false;
		acceptOfferButton.interactable = false;
		rejectOfferButton.interactable = false;
		rushRenovationButton.interactable = false;
		adRushRenovationButton.interactable = false;

		Stopwatch timer = new Stopwatch ();
		timer.Start ();

		while (ManagerScript.S.ServerOutOfDate) {
			if (timer.ElapsedMilliseconds > timeout) {
				break;
			}			
			yield return new WaitForEndOfFrame ();
		}

		AdvertisementManager.S.currentRewardType = AdvertisementManager.RewardType.OFFER;
		AdvertisementManager.S.index = -2;
		AdvertisementManager.S.targetNeighborhoodID = (int)currentSaveState.HouseOwned.x;
		AdvertisementManager.S.targetHouseID = (int)currentSaveState.HouseOwned.y;
		rushRenovationButton.interactable = true;
		adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
		HideNextOfferRushPanel ();

		waterfall ();
	}

	private void waterfall () {
		playWaterfall (AdvertisementManager.S.WaterfallIndex);
	}

	/// <summary>
	/// An empty list, an out-of-range index or a null entry ends with the error panel and cleared
	/// flags; an exception during that check returns silently. "adcolony" requests an AdColony
	/// video. "facebook" shows a loaded video or requests one. Anything else shows the same error
	/// and reopens the rush buttons. Failures return through the handlers that advance
	/// WaterfallIndex.
	/// </summary>
	private void playWaterfall (int index) {
		try {
			if (supportedAdNetworks.Count == 0 || AdvertisementManager.S.WaterfallIndex >= supportedAdNetworks.Count || supportedAdNetworks [index] == null) {
				isWatchingAd = false;
				isBuyingOffer = false;
				ResetButtons ();
				ManagerUIScript.S.ShowGuidePurchasePanel ("Error", GameTextManager._instance.GetText("adNotAvailableDescription", GameTextManager.GameTextType.game, "Sorry, could not retrieve an ad. Try again later."), ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				return;
			}
		} catch {
			return;
		}

		switch (supportedAdNetworks [index]) {
			case "adcolony":
				AdvertisementManager.S.RequestVideo (true);
				break;
			case "facebook":
				AdvertisementManager.S.IsOfferRushVideo = true;
				if (AdvertisementManager.S.IsFacebookAdLoaded) {
					AdvertisementManager.S.ShowFacebookRewardedVideo ();
				} else {
					AdvertisementManager.S.requestFacebookVideo (true);
				}
				break;
			default:
				ManagerUIScript.S.ShowGuidePurchasePanel ("Error", GameTextManager._instance.GetText ("adNotAvailableDescription", GameTextManager.GameTextType.game, "Sorry, could not retrieve an ad. Try again later."), ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				EnableRushButtons ();
				break;
		}
	}

	/// <summary>
	/// Clears isBuyingOffer, then finishes the rush at zero cost through DoFinishOfferInstantly.
	/// </summary>
	public void AdManagerInstantOffer()
	{
		isBuyingOffer = false;
		StartCoroutine(DoFinishOfferInstantly());
	}

	/// <summary>
	/// Re-enables the five action buttons; the ad rush button stays subject to the cap for key -2.
	/// </summary>
	public void ResetButtons()
	{
		closeButton.interactable = true;
		acceptOfferButton.interactable = true;
		rejectOfferButton.interactable = true;
		rushRenovationButton.interactable = true;
		adRushRenovationButton.interactable = !AdvertisementManager.S.AdCapReached (-2);
	}

	public void ShowWatchVideoConfirmation()
	{
	}

	public void HideWatchVideoConfirmation()
	{
	}
	#endregion
}
