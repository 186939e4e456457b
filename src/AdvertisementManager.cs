using System;
using UnityEngine;
using System.Collections.Generic;
using AudienceNetwork;

public class AdvertisementManager : MonoBehaviour {
	
	public delegate void facebookVideoRenovationFailed();
	public delegate void facebookVideoOfferFailed();
	public delegate void nativeErrorCallback();
	public delegate void facebookVideoOfferClosed();
	
	public AdvertisementManager.nativeErrorCallback NativeErrorCallback = delegate () {
		Debug.LogError("Failed to load!");
		if(AdvertisementManager.S.isComingFromOffer){
			OfferUIScript.S.AllowNextOfferRush = true;
			AdvertisementManager.S.isComingFromOffer = false;
		} else {
			GameUIScript.S.RenoRushUI.AdPlaying = false;
			GameUIScript.S.RenoRushUI.isWatchingAd = false;
		}
	};

	public AdvertisementManager.facebookVideoRenovationFailed FacebookVideoRenovationFailedCallback = delegate () {
		Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoRenovationFailedCallback");
		if(AdvertisementManager.S.isComingFromOffer){
			OfferUIScript.S.AllowNextOfferRush = true;
			AdvertisementManager.S.isComingFromOffer = false;
		} else {
			GameUIScript.S.RenoRushUI.AdPlaying = false;
			GameUIScript.S.RenoRushUI.isWatchingAd = false;
		}

		Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoRenovationFailedCallback after OfferUIScript.S.AllowNextOfferRush = true;");
	};

	public AdvertisementManager.facebookVideoOfferFailed FacebookVideoOfferFailedCallback = delegate () {
		Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoOfferFailedCallback");
		Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoRenovationFailedCallback");
		if(AdvertisementManager.S.isComingFromOffer){
			OfferUIScript.S.AllowNextOfferRush = true;
			AdvertisementManager.S.isComingFromOffer = false;
		} else {
			GameUIScript.S.RenoRushUI.AdPlaying = false;
			GameUIScript.S.RenoRushUI.isWatchingAd = false;
		}
	};


	public AdvertisementManager.facebookVideoOfferFailed FacebookVideoOfferClosedCallback = delegate () {
		Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoOfferClosedCallback");
		if(AdvertisementManager.S.isComingFromOffer){
			Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoOfferClosedCallback if isComingFromOffer");
			OfferUIScript.S.AllowNextOfferRush = true;
			AdvertisementManager.S.isComingFromOffer = false;
		} else {
			Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoOfferClosedCallback :: else");
			GameUIScript.S.RenoRushUI.AdPlaying = false;
			GameUIScript.S.RenoRushUI.isWatchingAd = false;
		}
	};

	public AdColony.InterstitialAd ad;

	public enum RewardType {
		RENOVATION,
		OFFER,
		CANCELOFFER,
		NONE
	};


	public static AdvertisementManager S;
	
	
	private AudienceNetwork.RewardedVideoAd rewardedVideoAd;

	private GameObject facebookGameObject;
	private List<int> numRenoAdsWatched = new List<int>();
	private bool isLoaded = false;
	
	private bool isFbEnabled = false;
	private bool isOfferRushVideo = false;
	private static int MAX_NUM_AD_PER_DAY = int.MaxValue;
	private static int MAX_NUM_AD_PER_RENOVATION = 3;
	private static int MAX_NUM_AD_PER_LISTING = 3;
	public int index = -1;
	public RewardType currentRewardType = RewardType.NONE;
	public int targetNeighborhoodID = -1;
	public int targetHouseID = -1;

	private bool isInit = false;
	private bool adColonyConfigComplete = false;
	public bool isComingFromOffer;

	private int adColonyConfCount = 0;

	private int waterfallIndex = 0;
	
	// Number of ads watched
	private int numTotalAdsWatched = 0;
	private int numOfferAdsWatched = 0;
	private int numConsultationRenoAdsWatched = 0;

	public int MaxAdsPerDay {
		get { return MAX_NUM_AD_PER_DAY; }
	}
	
	void Awake() {
		if (S == null) {
			S = this;
			DontDestroyOnLoad(gameObject);
			DontDestroyOnLoad(facebookGameObject);
		} else {
			Destroy(gameObject);
			Destroy(facebookGameObject);
		}
	}
	
	public void Init() {
		if(isInit) {
			return;
		}
		
		foreach(var adNtwrk in ManagerScript.S.SupportedAdNetworks){
			

			if(adNtwrk == "facebook"){
				facebookGameObject = new GameObject();
				facebookGameObject.transform.parent = transform;
				rewardedVideoAd = new RewardedVideoAd(ManagerScript.S.SupportedAdNetworksDataDic["facebookAppId"]);
			}
			
			initNetwork(adNtwrk);
		}
	}



	void initNetwork(string network) {
		waterfallIndex = 0;
		switch (network) {
		case "adcolony":{
			if(!adColonyConfigComplete && adColonyConfCount < 1) {
				AdColony.AppOptions options = new AdColony.AppOptions();
				options.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationLandscape;
				string[] zoneIDs = new string[0];
				if(ManagerScript.S.SupportedAdNetworksDataDic.ContainsKey("adcolonyZoneId")) {
					zoneIDs = new string[] { ManagerScript.S.SupportedAdNetworksDataDic["adcolonyZoneId"] };
				}
				if(ManagerScript.S.SupportedAdNetworksDataDic.ContainsKey("adcolonyAppId")) {
					AdColony.Ads.Configure(ManagerScript.S.SupportedAdNetworksDataDic["adcolonyAppId"], options, zoneIDs);
				}
				adColonyConfCount++;
			}
			break;
		}
		case "facebook":{
			this.rewardedVideoAd.Register(this.facebookGameObject);
			this.isLoaded = false;
			this.isFbEnabled = true;
			break;
		}
		default: {
			break;
		}}
	}
	
	
	void OnApplicationPause(bool pause) {
		if(pause && currentRewardType == RewardType.OFFER){
			currentRewardType = RewardType.CANCELOFFER;
		}
	}

	
	void OnEnable() {
		AdColony.Ads.OnRequestInterstitial += onRequestInterstitial;
		AdColony.Ads.OnExpiring += onExpiring;
		AdColony.Ads.OnRewardGranted += onRewardGranted;
		AdColony.Ads.OnRequestInterstitialFailed += onRequestInterstitialFailed;
		AdColony.Ads.OnConfigurationCompleted += onConfigurationCompleted;
	}
	
	void OnDisable() {
		AdColony.Ads.OnRequestInterstitial -= onRequestInterstitial;
		AdColony.Ads.OnExpiring -= onExpiring;
		AdColony.Ads.OnRewardGranted -= onRewardGranted;
		AdColony.Ads.OnRequestInterstitialFailed -= onRequestInterstitialFailed;
		AdColony.Ads.OnConfigurationCompleted -= onConfigurationCompleted;
	}

	// CALLED FROM NATIVE CODE
	public void OnNativeExceptionReceivedFromSDK(string message){
		Debug.LogError(message);
		NativeErrorCallback();
	}
	
	public void onExpiring(AdColony.InterstitialAd _ad)
	{
		this.ad = _ad;
		RequestVideo(false);
	}
	
	private void onRequestInterstitialFailed()
	{
		Debug.Log("QuareLio :: onRequestInterstitiaFailed :: Advertisement manager");
		Debug.Log("QuareLio :: ADVERTISEMENTMANAGER :: FACEBOOK :: CALLED CUSTOM CALLBACK :: FacebookVideoRenovationFailedCallback");
		if(AdvertisementManager.S.isComingFromOffer){
			OfferUIScript.S.AllowNextOfferRush = true;
			AdvertisementManager.S.isComingFromOffer = false;
		} else {
			GameManagerScript.S.HideRenovationRushUI();
			GameUIScript.S.RenoRushUI.AdPlaying = false;
			GameUIScript.S.RenoRushUI.isWatchingAd = false;
		}
		Debug.Log("QuareLio :: onRequestInterstitiaFailed :: waterfallindex :: " + AdvertisementManager.S.waterfallIndex + " :: COUNT :: " + ManagerScript.S.SupportedAdNetworks.Count);
		Debug.Log("QuareLio :: onRequestInterstitiaFailed :: showpopup :: " + (AdvertisementManager.S.waterfallIndex >= ManagerScript.S.SupportedAdNetworks.Count));
		if(AdvertisementManager.S.waterfallIndex >= ManagerScript.S.SupportedAdNetworks.Count) {
			ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("adNotAvailableDescription", GameTextManager.GameTextType.game, "Sorry, could not retrieve an ad. Try again later."), ManagerUIScript.GuidePanelAdditionalAction.none, 0);
			AdvertisementManager.S.waterfallIndex = 0;
		}

	}

	public void onConfigurationCompleted(List<AdColony.Zone> zones)
	{
		adColonyConfigComplete = true;
	}
	
	public void onRequestInterstitial(AdColony.InterstitialAd _ad)
	{
		Debug.Log("QuareLio :: onRequestInterstitial Adcolony");
		if(AdvertisementManager.S.isComingFromOffer){
			OfferUIScript.S.AllowNextOfferRush = true;
		} else {
			GameUIScript.S.RenoRushUI.AdPlaying = false;
			GameUIScript.S.RenoRushUI.isWatchingAd = false;
		}
		this.ad = _ad;
		if(this.ad != null) {
			ShowVideo();
			if(AdvertisementManager.S.isComingFromOffer){
				OfferUIScript.S.AdManagerInstantOffer();
				AdvertisementManager.S.isComingFromOffer = false;
			}
		}
	}

	public void RequestVideo(bool isOffer) {
		Debug.Log("QuareLio :: AdColony RequestVideo");
		AdColony.AdOptions adOptions = new AdColony.AdOptions();
		adOptions.ShowPrePopup = false;
		adOptions.ShowPostPopup = false;
		
		AdvertisementManager.S.isComingFromOffer = isOffer;
		Debug.Log("ADCOLONY :: REQUEST VIDEO ZONE :: " + ManagerScript.S.SupportedAdNetworksDataDic["adcolonyZoneId"]);
		AdColony.Ads.RequestInterstitialAd(ManagerScript.S.SupportedAdNetworksDataDic["adcolonyZoneId"], adOptions);
		Debug.Log("QuareLio :: AdColony RequestVideo END");
	}
	
	public void requestFacebookVideo(bool isOffer) {
		Debug.Log("QuareLio :: requestFacebookVideo START");
		if(!isLoaded) {
			if(!isFbEnabled) {
				//Set up events register with the rewardedVideoAd
				facebookGameObject = new GameObject();
				facebookGameObject.transform.parent = transform;
				rewardedVideoAd = new RewardedVideoAd(ManagerScript.S.SupportedAdNetworksDataDic["facebookAppId"]);
				rewardedVideoAd.Register(facebookGameObject);
				isFbEnabled = true;
				facebookLoadAndResults(isOffer);
				return;
			}
			else {
				facebookLoadAndResults(isOffer);
			}
		} else {
			Debug.Log("ADVERTISEMENTMANAGER :: FACEBOOK :: RewardedVideo ad already loaded.");
		}
		Debug.Log("QuareLio :: requestFacebookVideo END");
	}
	
	private void facebookLoadAndResults(bool isOffer){
		rewardedVideoAd.LoadAd();
		rewardedVideoAd.RewardedVideoAdDidLoad = delegate () {
			Debug.Log("QuareLio :: RewardedVideoAdDidLoad START");
			// Pause music/sfx
			AudioManager.S.PauseSounds(true);
			if(isOffer){
				OfferUIScript.S.AdManagerInstantOffer();
			} else {
				GameUIScript.S.RenoRushUI.AdPlaying = false;
				GameUIScript.S.RenoRushUI.isWatchingAd = false;
			}
			rewardedVideoAd.Show();
			Debug.Log("QuareLio :: RewardedVideoAdDidLoad END");
		};

		rewardedVideoAd.RewardedVideoAdComplete = delegate () {
			Debug.Log("AdvertisementManager :: facebookLoadAndResults() :: AFTER this.rewardedVideoAd.RewardedVideoAdComplete");
			if(isOffer){
				OfferUIScript.S.AllowNextOfferRush = true;
			} else {
				GameUIScript.S.RenoRushUI.AdPlaying = false;
				GameUIScript.S.RenoRushUI.isWatchingAd = false;
			}
			Debug.Log("QuareLio :: RewardedVideoAdComplete END");
		};
		
		rewardedVideoAd.RewardedVideoAdDidClose = delegate () {
			Debug.Log("QuareLio :: RewardedVideoAdDidClose START");
			giveReward();
			AudioManager.S.PauseSounds(false);
			isOfferRushVideo = false;
			waterfallIndex = 0;
			destroyFacebookAds();
			FacebookVideoOfferClosedCallback();
			Debug.Log("QuareLio :: RewardedVideoAdDidClose isOffer :: " + isOffer );
			if(isOffer){
				OfferUIScript.S.AllowNextOfferRush = true;
			} else {
				GameUIScript.S.RenoRushUI.AdPlaying = false;
				GameUIScript.S.RenoRushUI.isWatchingAd = false;
			}
			Debug.Log("QuareLio :: RewardedVideoAdDidClose End");
		};

		rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error) {
			Debug.Log("QuareLio :: Facebook :: RewardedVideoAdDidFailWithError");
			AudioManager.S.PauseSounds(false);
			if(!isOffer){
				FacebookVideoRenovationFailedCallback();
				Debug.Log("QuareLio :: Facebook :: AFTER FAILED CALLBACK");
				GameManagerScript.S.HideRenovationRushUI();
				Debug.Log("QuareLio :: Facebook :: HIDE RENOVATION RUSH UI");
				GameUIScript.S.RenoRushUI.AdPlaying = false;
				GameUIScript.S.RenoRushUI.isWatchingAd = false;
				Debug.Log("QuareLio :: Facebook :: SET AD PLAYING TO FALSE");
			} else {
				FacebookVideoOfferFailedCallback();
				OfferUIScript.S.AllowNextOfferRush = true;
			}

			
			if(waterfallIndex >= ManagerScript.S.SupportedAdNetworks.Count) {
				waterfallIndex = 0;
				ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("adNotAvailableDescription", GameTextManager.GameTextType.game, "Sorry, could not retrieve an ad. Try again later."), ManagerUIScript.GuidePanelAdditionalAction.none, 0);
			}
			

			destroyFacebookAds();
			Debug.Log("QuareLio :: RewardedVideoAdDidFailWithError END");
		};
	}


	
	public void ShowVideo() {
		//Pause music/sfx
		AudioManager.S.PauseSounds(true);
		AdColony.Ads.ShowAd(ad);
	}
	
	public void ShowFacebookRewardedVideo() {
		Debug.Log("QuareLio :: ShowFacebookRewardedVideo START");
		AudioManager.S.PauseSounds(true);
		if (isLoaded) {
			rewardedVideoAd.Show();
		}
		else {
			Debug.Log(DebugInfo.ColorString("ADVERTISEMENTMANAGER :: Ad not loaded.", Color.blue));
		}
		Debug.Log("QuareLio :: ShowFacebookRewardedVideo END");
	}

	public void onRewardGranted(string zoneId, bool success, string name, int amount){
		waterfallIndex = 0;
		
		giveReward();

		System.GC.Collect();
	}
	
	public void giveReward() {
		Debug.Log("QuareLio :: giveReward START");
		AudioManager.S.PauseSounds(false);

		switch(currentRewardType) {
		case RewardType.RENOVATION: {
			numTotalAdsWatched++;
			if(index > -1) {
				numRenoAdsWatched[index]++;
			} else {
				numConsultationRenoAdsWatched++;
			}
			ManagerScript.S.RenovationManagerAdRushRenovation(index);
			RenovationTimeReducingReward_V4VC();
			GameUIScript.S.ResetRenovationUI();
		} break;
		case RewardType.OFFER: {
			numTotalAdsWatched++;
			numOfferAdsWatched++;
		} break;
		case RewardType.CANCELOFFER: {
			GameUIScript.S.ResetOfferUIButtons();
		} break;
		case RewardType.NONE: {
			Debug.Log("AdvertisementManager :: giveReward() :: RewardType.NONE :: START");
		} break;
		default: {
			break;
		}}

		if(AdvertisementManager.S.isComingFromOffer){
			OfferUIScript.S.AllowNextOfferRush = true;
			AdvertisementManager.S.isComingFromOffer = false;
		} else {
			GameUIScript.S.RenoRushUI.AdPlaying = false;
			GameUIScript.S.RenoRushUI.isWatchingAd = false;
		}
		
		currentRewardType = RewardType.NONE;
		Debug.Log("QuareLio :: giveReward END");
	}
	
	public void RenovationTimeReducingReward_V4VC() {
		if(index > -2) {
			GameManagerScript.S.HideRenovationRushUI();
		}
	}
	
	public void OfferTimeReducingReward_V4VC() {
		if(targetHouseID > -1 && targetNeighborhoodID > -1) {
			Debug.Log(DebugInfo.ColorString("OfferTimeReducingReward_V4VC returned in: " + string.Format("{0:0.0} ms", Time.deltaTime * 1000f), Color.magenta));
			AnalyticsManager.S.RegisterOfferAdRushed(ManagerScript.S.CurrentNeighborhoodID, numOfferAdsWatched);
			ManagerScript.S.ReduceNextOfferComingTime(targetNeighborhoodID, targetHouseID);
		}
	}
	
	public void destroyFacebookAds() {
		rewardedVideoAd.Dispose();
		isFbEnabled = false;
		isLoaded = false;
		System.GC.Collect();
	}

	public bool AdCapReached(int renovationIndex) {
		// MAX_NUM_AD_PER_LISTING
		if(renovationIndex == -2 && numOfferAdsWatched >= MAX_NUM_AD_PER_LISTING) {
			return true;
		}

		// MAX_NUM_AD_PER_RENOVATION
		if(renovationIndex == -1 && numConsultationRenoAdsWatched >= MAX_NUM_AD_PER_RENOVATION) {
			return true;
		}

		if(renovationIndex >= 0 && numRenoAdsWatched[renovationIndex] >= MAX_NUM_AD_PER_RENOVATION) {
			return true;
		}

		return false;
	}

	public int NumTotalAdsWatched {
		get { return numTotalAdsWatched; }
		set { numTotalAdsWatched = value; }
	}
	
	public int NumOfferAdsWatched {
		get { return numOfferAdsWatched; }
		set { numOfferAdsWatched = value; }
	}
	
	public int NumConsultationRenoAdsWatched {
		get { return numConsultationRenoAdsWatched; }
		set { numConsultationRenoAdsWatched = value; }
	}
	
	public bool IsFacebookAdLoaded {
		get { return isLoaded; }
		set { isLoaded = value; }
	}
	
	public bool IsOfferRushVideo {
		get { return isOfferRushVideo; }
		set { isOfferRushVideo = value; }
	}
	
	public RewardedVideoAd FacebookRewardedVideoAd {
		get { return rewardedVideoAd; }
	}
	
	public List<int> NumRenoAdsWatched {
		get { return numRenoAdsWatched; }
		set { numRenoAdsWatched = value;
			if(ManagerScript.S.Deadlines.Count > numRenoAdsWatched.Count) {
				int missing = ManagerScript.S.Deadlines.Count - numRenoAdsWatched.Count;
				for(int x = 0; x < missing; x++) {
					numRenoAdsWatched.Add(0);
				}
			}
		}
	}
	
	public int WaterfallIndex {
		get { return waterfallIndex; }
		set { waterfallIndex = value; }
	}
	
	public bool IsInit{
		get { return isInit; }
		set { isInit = value; }
	}
	
	public int GetNumAdsLeftToWatch(int renoIndex) {
		if(renoIndex > -1) {
			return MAX_NUM_AD_PER_RENOVATION - numRenoAdsWatched[renoIndex];
		} else {
			return MAX_NUM_AD_PER_RENOVATION - numConsultationRenoAdsWatched;
		}		
	}

}
