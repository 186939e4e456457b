/*
 * Turns game actions into analytics calls. Depending on the method, it sends a GameAnalytics
 * resource, design or business event, or a FACTS event, or both. A FACTS event is a string
 * dictionary passed to CloudStorageDataManager.HF_SendAnalyticsEvent with a category path. Events
 * sent to "Facts/factsEvent" share an eventName, eventId and houseLvl layout, while
 * "Core_Gameplay/..." and "Store_Purchase/..." paths carry their own keys. Most methods read
 * HouseLvl, CurrentCity or Blood from ManagerScript.S at call time, so that singleton must exist
 * first; RegisterSuccessfulLaunch is the only one that checks it for null. Apart from its own
 * lazily created instance, the class keeps no state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameAnalyticsSDK;

public class AnalyticsManager
{
	/// <summary>
	/// Kind of purchase passed to RegisterStorePurchase, where only BLOOD, SWEAT and WORKER have a
	/// case, so CAPITAL sends nothing there.
	/// </summary>
	public enum RESOURCE
	{
		CAPITAL,
		BLOOD,
		SWEAT,
		WORKER
	}
	
	#region Singleton and Constructor
	private static AnalyticsManager _instance;

	/// <summary>
	/// Creates the instance on first read and returns that same instance afterwards.
	/// </summary>
	public static AnalyticsManager S
	{
		get
		{
			if(_instance == null)
			{
				_instance = new AnalyticsManager();
			}

			return _instance;
		}
	}
	
	public AnalyticsManager()
	{
	    
	}
	#endregion
	
	#region House Events

	public void RegisterHouseSold(string city, int neighborhoodId, int houseId, int listedTimes, int salePrice, bool metTargetPrice, int starsEarned, float minsOnMarket)
	{
		
	}
	
	/// <summary>
	/// Logs the price as capital spent, then sends a FACTS buyHouse event whose values are all
	/// converted to strings, with HouseLvl read at call time.
	/// </summary>
	public void RegisterHouseBought(int salePrice, int neighborhood, int houseId)
	{
		// Standard resource event
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "capital", salePrice, "buy", "houseBought");
		
		// FACTS event
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
		dict.Add("neighborhood", neighborhood.ToString());
		dict.Add("capital", salePrice.ToString());
		dict.Add("houseId", houseId.ToString());
		CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/buyHouse", dict);
	}
	
	public void CapitalRankUp(string rank)
	{
		// FACTS event
		string updatedRank = rank;
		// Spaces become underscores, so a rank "Top Agent" goes out as eventId "Top_Agent"; rank
		// must not be null, since Replace is called on it.
		updatedRank = updatedRank.Replace(" ", "_");
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "capital_rank_up");
	    dict.Add("eventId", updatedRank);
		dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void UnlockedCity()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/unlockedCity", dict);
	}
	#endregion
	
	#region Resource Events
	
	/// <summary>
	/// BLOOD reports a USD business event, an Adjust revenue event and a FACTS purchaseHearts
	/// event. SWEAT and WORKER are logged as spending amount of the "blood" currency plus a
	/// per-city design event.
	/// </summary>
	public void RegisterStorePurchase(RESOURCE type, string itemId, int amount, string receipt = "")
	{
		switch(type)
		{
		case RESOURCE.BLOOD:
			// GameAnalytics event
			GameAnalytics.NewBusinessEventGooglePlay("USD", amount, "bloodPack", itemId, "store", receipt, string.Empty);
			
			// Adjust event
			com.adjust.sdk.AdjustEvent eventPurchase = new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN");
			// Adjust receives amount divided by 100, so amount is in hundredths: 499 becomes 4.99,
			// while the GameAnalytics call above gets the raw 499.
			eventPurchase.setRevenue(amount/100f, "USD");
			com.adjust.sdk.Adjust.trackEvent(eventPurchase);
			
			// FACTS event
			Dictionary<string, string> dict = new Dictionary<string, string>();
	        dict.Add("packageId", itemId);
			dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	        // Matching is case-insensitive after ToLower, so "Crate_Of_Hearts" adds heartsRewarded
	        // 6700; an id outside these six adds no heartsRewarded key, and the event is still
	        // sent.
	        switch(itemId.ToLower())
	        {
	            case "pinch_of_hearts":
	                dict.Add("heartsRewarded", "80");
	                break;
	            case "handful_of_hearts":
	                dict.Add("heartsRewarded", "500");
	                break;
	            case "bottle_of_hearts":
	                dict.Add("heartsRewarded", "1200");
	                break;
	            case "basket_of_hearts":
	                dict.Add("heartsRewarded", "2500");
	                break;
	            case "crate_of_hearts":
	                dict.Add("heartsRewarded", "6700");
	                break;
	            case "truckload_of_hearts":
	                dict.Add("heartsRewarded", "14500");
	                break;
	        }
	        // Same hundredths conversion as the Adjust revenue, so 499 is sent as the value 4.99.
	        dict.Add("value", (amount/100f).ToString());
	        dict.Add("receipt", receipt);
	        // Blood is read as it stands when this runs, so whether the new hearts are included
	        // depends on the caller updating Blood first.
	        dict.Add("newHeartsBalance", ManagerScript.S.Blood.ToString());
			CloudStorageDataManager.HF_SendAnalyticsEvent("Store_Purchase/purchaseHearts", dict);
			
			break;
			
	    // A sweat purchase is recorded as a sink of "blood", not as sweat gained.
	    case RESOURCE.SWEAT:
			// Standard resource events
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "blood", amount, "purchase", itemId);
			
			// Design events
			if(itemId == "sweatTears10")
				GameAnalytics.NewDesignEvent("itemPurchase:sweat10:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty), amount);
			else if(itemId == "sweatTears50")
				GameAnalytics.NewDesignEvent("itemPurchase:sweat50:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty), amount);
			else if(itemId == "sweatTears100")
				GameAnalytics.NewDesignEvent("itemPurchase:sweat100:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty), amount);
	        break;
			
	    // Same blood sink as SWEAT, but every worker purchase also gets the design event, whatever
	    // its itemId.
	    case RESOURCE.WORKER:
			// Standard resource event
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "blood", amount, "purchase", itemId);
			
			// Design event
		    GameAnalytics.NewDesignEvent("itemPurchase:worker:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty), amount);
	        break;
		}
	}
	#endregion
	
	#region Upgrade Events
	
	public void RegisterJob(string skillId, int level, int neighborhoodId, int capitalCost, int softCost)
	{
		
	}
	
	/// <summary>
	/// The cost is logged twice: once as a blood sink and once as the value of a per-city
	/// rush:offer design event.
	/// </summary>
	public void RegisterOfferRushed(int cost)
	{
		// Standard resource event
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "blood", cost, "use", "rushOffer");
		
		// Design event
		GameAnalytics.NewDesignEvent("rush:offer:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty), cost);
	}
	
	/// <summary>
	/// The design event carries no value; the count is sent only in the FACTS renovationAdRushed
	/// event, together with skillId and level.
	/// </summary>
	public void RegisterJobAdRushed(string skillId, int level, int count)
	{
		// Design event
		GameAnalytics.NewDesignEvent("rushVideo:job:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty));
		
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    dict.Add("skillId", skillId);
	    dict.Add("level", level.ToString());
	    dict.Add("count", count.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/renovationAdRushed", dict);
	}
	
	public void RegisterOfferAdRushed(int neighborhoodId, int count)
	{
		// Design event
		GameAnalytics.NewDesignEvent("rushVideo:offer:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty));
		
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    dict.Add("count", count.ToString());
	    dict.Add("neighborhood", neighborhoodId.ToString());
		CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/offerAdRushed", dict);
	}
	
	/// <summary>
	/// Commas are stripped from city only in the design id; id goes unchanged into both events.
	/// </summary>
	public void RegisterAchievementEarned(string id, string city)
	{
		// Design event
		GameAnalytics.NewDesignEvent("achievement:" + id + ":" + city.Replace(",", string.Empty));
		
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "achievement_reached");
	    dict.Add("eventId", id);
		dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	/// <summary>
	/// Uses a Source flow, so the reward counts as blood gained, unlike the Sink calls elsewhere.
	/// </summary>
	public void RegisterAchievementCollected(int bloodRewarded)
	{
		// Standard resource event
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "blood", bloodRewarded, "reward", "achievement");
	}
	#endregion
	
	#region Drop Events
	
	public void RegisterMagnoliaTreeDrop(RESOURCE type, int amount)
	{
		
	}
	
	/// <summary>
	/// Donation spends sweatTears, a request spends capital and a reward adds capital; the design
	/// id strings are sent exactly as written.
	/// </summary>
	public void RegisterConsultationDonation(int sweatSpent)
	{
		// Design event
	    GameAnalytics.NewDesignEvent("consulatation.fulfilled");
		
		// Standard resource event
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "sweatTears", sweatSpent, "consultation", "consultDonation");
	}
	
	public void RegisterConsultationRequest(int capitalCost)
	{
		// Design event
		GameAnalytics.NewDesignEvent("consulatation.requested");
		
		// Standard resource event
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "capital", capitalCost, "consultation", "consultRequest");
	}
	
	public void RegisterConsultationReward(int rewardAmount)
	{
		// Standard resource event
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "capital", rewardAmount, "consultation", "consultationReward");
	}
	#endregion
	
	#region Skill Events
	
	/// <summary>
	/// Nothing separates "level" from the number, so id "paint" at level 3 gives
	/// "skill:paint:level3".
	/// </summary>
	public void RegisterSkillLevelUp(string id, int level)
	{
		// Design event
		GameAnalytics.NewDesignEvent("skill:" + id + ":level" + level);
		
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    dict.Add("skillId", id);
	    dict.Add("level", level.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/skillLevelUp", dict);
	}
	#endregion
	
	#region Video Events
	
	public void ChipAndJoVideo(bool watched, string videoId)
	{
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    // true sends action "watch", false sends "skip".
	    dict.Add("action", watched ? "watch" : "skip");
	    dict.Add("videoId", videoId);
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/chipAndJoVideos", dict);
	}
	
	/// <summary>
	/// Maps a milestone key to a design id and a FACTS eventId; keys beginning IG_ are flagged
	/// tutorial_in_game, all others tutorial_dedicated.
	/// </summary>
	public void RegisterTutorialMilestoneComplete(string milestone)
	{
		bool inGame = false;
		string designEvent = string.Empty;
		string factsEvent = string.Empty;
		switch(milestone)
		{
		case "MS_BuyHouse":
			designEvent = "tutorial1:buyHouse:complete";
			factsEvent = "buy_house";
			break;
			
		case "MS_CheckList":
			designEvent = "tutorial1:checklist:complete";
			factsEvent = "checklist";
			break;
		
		case "MS_Renovation_1":
			designEvent = "tutorial1:renovationExteriorPaint:complete";
			factsEvent = "renovation_exterior_paint";
			break;
		
		case "MS_GotoKitchen":
			designEvent = "tutorial1:goToKitchen:complete";
			factsEvent = "go_to_kitchen";
			break;
		
		case "MS_Staging":
			designEvent = "tutorial1:staging:complete";
			factsEvent = "staging";
			break;
		
		case "MS_ListHouse":
			designEvent = "tutorial1:listHouse:complete";
			factsEvent = "list_house";
			break;
		
		case "MS_Offer":
			designEvent = "tutorial1:offer:complete";
			factsEvent = "offer";
			break;
		
		case "MS_Achievement":
			designEvent = "tutorial1:achievement:complete";
			factsEvent = "achievement";
			break;
		
		case "IG_MS_VisitHouse":
			designEvent = "tutorial2:visitHouse:complete";
			factsEvent = "visit_house";
			inGame = true;
			break;
		
		case "IG_MS_CollectTree":
			designEvent = "tutorial2:magnoliaTree:complete";
			factsEvent = "magnolia_tree";
			inGame = true;
			break;
		
		case "IG_MS_GoBackToNeighborhood":
			designEvent = "tutorial2:backToNeighborhood:complete";
			factsEvent = "back_to_neighborhood";
			inGame = true;
			break;
		
		case "IG_MS_Landmark":
			designEvent = "tutorial2:skillTree:complete";
			factsEvent = "skill_tree";
			inGame = true;
			break;
		
		// An unknown key, or null, leaves designEvent empty, so after the warning the check below
		// sends nothing.
		default:
		    Debug.LogWarning("Attempting to register unrecognized milestone.");
		    break;
		}
		
		if(!string.IsNullOrEmpty(designEvent))
		{
		    GameAnalytics.NewDesignEvent(designEvent);
			
			// FACTS event
			Dictionary<string, string> dict = new Dictionary<string, string>();
	        dict.Add("eventName", inGame ? "tutorial_in_game" : "tutorial_dedicated");
	        dict.Add("eventId", factsEvent);
			// houseLvl is fixed at "0", so this method never reads ManagerScript.S.
			dict.Add("houseLvl", "0");
	        CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
		}
	}
	
	public void RegisterTutorial1Complete()
	{
		// Design event
	    GameAnalytics.NewDesignEvent("tutorial1:initialTutorial:complete");
		
		// FACTS event
		Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "tutorial_dedicated");
	    dict.Add("eventId", "initial_tutorial");
		// Also fixed at "0"; RegisterTutorial2Complete below reads the live HouseLvl instead.
		dict.Add("houseLvl", "0");
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void RegisterTutorial2Complete()
	{
		// Design event
	    GameAnalytics.NewDesignEvent("tutorial2:secondTutorial:complete");
		
		// FACTS event
		Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "tutorial_in_game");
	    dict.Add("eventId", "second_tutorial");
		dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void RegisterTutorialFacebookComplete(bool connected)
	{
		// Only a successful connection produces a FACTS event; declining sends just the "no"
		// design event.
		if(connected)
		{
			// Design event
	        GameAnalytics.NewDesignEvent("socialTutorial:connect:yes");
			
			// FACTS event
			Dictionary<string, string> dict = new Dictionary<string, string>();
	        dict.Add("eventName", "tutorial_social");
	        dict.Add("eventId", "connect_to_facebook");
			dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	        CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
		}else
		{
			// Design event
	        GameAnalytics.NewDesignEvent("socialTutorial:connect:no");
		}
	}
	
	public void RegisterFacebookConnected()
	{
		// Design event
	    GameAnalytics.NewDesignEvent("social:facebook:connected");
		
		// FACTS event
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/facebookConnect", dict);
	}
	
	public void RegisterFacebookFriendsInvite()
	{
		// Design event
	    GameAnalytics.NewDesignEvent("social:inviteFriends:tapped");
		
		// FACTS event
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("eventName", "facebook");
	    dict.Add("eventId", "invite");
		dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	#endregion
	
	#region Sponsor and Landmark Interaction Events
	
	public void RegisterSponsorCardTapped(string sponsor)
	{
		// A null or empty sponsor sends nothing. Commas are stripped only for the design id, so
		// "A, B" gives "sponsor:A B:tapped" while the FACTS eventId stays "A, B".
		if(!string.IsNullOrEmpty(sponsor))
	    {
			// Design event
	        GameAnalytics.NewDesignEvent("sponsor:" + sponsor.Replace(",", string.Empty) + ":tapped");
	        
			// FACTS event
			Dictionary<string, string> dict = new Dictionary<string, string>();
	        dict.Add("eventName", "reno_card_brand_tap");
	        dict.Add("eventId", sponsor);
			dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	        CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	    }
	}
	
	public void RegisterSponsorCardLearnMore(string sponsor)
	{
		// Same empty guard and comma handling as RegisterSponsorCardTapped, with learnMore and
		// reno_card_brand_cta.
		if(!string.IsNullOrEmpty(sponsor))
	    {
			// Design event
	        GameAnalytics.NewDesignEvent("sponsor:" + sponsor.Replace(",", string.Empty) + ":learnMore");
			
			// FACTS event
			Dictionary<string, string> dict = new Dictionary<string, string>();
	        dict.Add("eventName", "reno_card_brand_cta");
	        dict.Add("eventId", sponsor);
			dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	        CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	    }
	}
	
	public void RegisterLandmarkTapped(string landmark)
	{
	    // Same empty guard and split comma handling as the sponsor methods.
	    if(!string.IsNullOrEmpty(landmark))
	    {
	        // Design event
	        GameAnalytics.NewDesignEvent("landmark:" + landmark.Replace(",", string.Empty) + ":tapped");
	        
			// FACTS event
			Dictionary<string, string> dict = new Dictionary<string, string>();
	        dict.Add("eventName", "landmark_tap");
	        dict.Add("eventId", landmark);
			dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	        CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	    }
	}
	
	public void RegisterLandmarkLearnMore(string landmark)
	{
		// Same empty guard and comma handling as RegisterLandmarkTapped, with learnMore and
		// landmark_cta.
		if(!string.IsNullOrEmpty(landmark))
	    {
			// Design event
	        GameAnalytics.NewDesignEvent("landmark:" + landmark.Replace(",", string.Empty) + ":learnMore");
	        
			// FACTS event
			Dictionary<string, string> dict = new Dictionary<string, string>();
	        dict.Add("eventName", "landmark_cta");
	        dict.Add("eventId", landmark);
			dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	        CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	    }
	}
	#endregion
	
	#region Nav Events
	
	/// <summary>
	/// Tags the design id with the current city, commas removed.
	/// </summary>
	public void RegisterVideoWatched()
	{
		// Design event
	    GameAnalytics.NewDesignEvent("video:rushJob:" + ManagerScript.S.CurrentCity.Replace(",", string.Empty));
	}
	
	public void RegisterDailyGiftReceived()
	{
		// Design event
	    GameAnalytics.NewDesignEvent("heartsLandmark:dailygift:tapped");
	}
	
	public void RegisterWeeklyGiftRecieved()
	{
		// Design event
	    GameAnalytics.NewDesignEvent("heartsLandmark:weeklygift:tapped");
	}
	
	public void RegisterRushMinigamePlayed()
	{
	    GameAnalytics.NewDesignEvent("houseRushMiniGame:playGame");
	}
	#endregion
	
	#region App Load Events
	
	public void NewPlayerCreated()
	{
	    // FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "player_created");
	    // eventId is the literal text "null", not a null reference, which keeps the shared key
	    // layout; the following lifecycle events do the same.
	    dict.Add("eventId", "null");
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	/// <summary>
	/// Sends only the ip key, without houseLvl, so it does not read ManagerScript.S.
	/// </summary>
	public void PlayerLogin(string ip)
	{
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("ip", ip);
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Core_Gameplay/playerLogin", dict);
	}
	
	public void PlayerReturn()
	{
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "player_returned");
	    dict.Add("eventId", "null");
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void PlayerClosedApp()
	{
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "player_logoff");
	    dict.Add("eventId", "null");
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void PlayerPausedApp()
	{
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "player_paused");
	    dict.Add("eventId", "null");
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void AcceptPushNotifications(string trigger)
	{
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "push_notification");
	    // trigger is lowercased, so it must not be null.
	    dict.Add("eventId", trigger.ToLower());
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void PlayerTapSupport()
	{
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "customer_support");
	    dict.Add("eventId", "null");
	    dict.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	
	public void RegisterSuccessfulLaunch(bool success)
	{
		// Design Event
		string successString = (success) ? "yes" : "no";
	    GameAnalytics.NewDesignEvent("launch:success:" + successString);
		
		// FACTS event
	    Dictionary<string, string> dict = new Dictionary<string, string>();
	    dict.Add("eventName", "game_launch_success");
	    dict.Add("eventId", "null");
	    // The only houseLvl here that is guarded against a missing ManagerScript.S; in that case
	    // it falls back to the text "null".
	    dict.Add("houseLvl", (ManagerScript.S != null) ? ManagerScript.S.HouseLvl.ToString() : "null");
	    CloudStorageDataManager.HF_SendAnalyticsEvent("Facts/factsEvent", dict);
	}
	#endregion
	
	public void RegisterMissionFinish(string name)
	{
		// Design Event
	    GameAnalytics.NewDesignEvent("missions:finish:" + name);
	}
}
