using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using URLConfig;
using WyrmTale;

// The game's persistent manager: holds the session state and the game's managers, forwards to them,
// loads the player's data from the server after sign-in and writes it back.
public partial class ManagerScript : MonoBehaviour
{
	public static ManagerScript S;

	public enum Tour { none, original, current, onsale }
	public enum GameState { cutscene, loading, game }

	public delegate void GetCurrencyFromCloudSuccessCallback();
	public delegate void GetCurrencyFromCloudErrorCallback();

	// The collections (renovation choice codes) friends gave to one consultation.
	public class DonationList
	{
		public List<int> List = new List<int>();
	}

	#region Constants and statics
	public static readonly string SAVE_TEMPLATE_FOLDER_PATH = Path.Combine(Application.dataPath, "SaveData", "Templates");
	public static readonly string SAVE_NEIGHBORHOOD_FOLDER_PATH = Path.Combine(Application.dataPath, "SaveData", "Neighborhoods");
	public static readonly string SAVE_CITY_FOLDER_PATH = Path.Combine(Application.dataPath, "SaveData", "Cities");
	public static readonly string SAVE_TECHTREE_FOLDER_PATH = Path.Combine(Application.dataPath, "SaveData", "TechTree");
	public const int NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD = 3;	// lots 0..n-1 of a neighborhood show friends' houses
	public const int MAX_CONSULTATIONS = 3;					// donations a player may have pending at once
	public const int MAX_DONATIONS = 3;						// donations one consultation takes
	public const ulong LIST_HOUSE_STARTING_OFFER_TIME = 60;	// s until the first offer of a listing
	public const float PROBLEM_AREA_PERCENT_PENALTY = 10f;	// % off an offer per problem area left
	public const int REFRESH_COLLECTION_TIME_10S = 10;		// s per step of the market's elbow-grease collection
	public static float softCurrencyTransferRate = 10f;		// hearts for a full elbow-grease storage
	public static int[] workerPrice = new int[8];			// hearts for worker n+1, from title data "Workers"
	public static string[] familyNamePool = { "Smith", "Johnson", "Williams", "Brown", "Jones", "Garcia", "Miller", "Davis",
		"Rodriguez", "Martinez", "Wilson", "Anderson", "Taylor", "Thomas", "Moore", "Jackson", "Martin", "Lee", "Thompson", "White",
		"Harris", "Clark", "Lewis", "Robinson", "Walker", "Young", "Allen", "King", "Wright", "Scott" };

	public static string GetPlatformName()
	{
		return AssetBundleLoader.GetPlatformName() ?? "Android";
	}
	#endregion

	#region Managers
	HouseManager houseManager;
	AssetManager assetManager;
	ProfileManager profileManager;
	MissionManager missionManager;
	AchievementManager achievementManager;
	OfferManager offerManager;
	GiftManager giftManager;
	AppraiseManager appraiseManager = new AppraiseManager();
	readonly FileManager fileManager = new FileManager();

	public RenovationManager RenovationManagerInstance { get; private set; }
	public HouseRushManager HouseRushData { get; private set; } = new HouseRushManager();
	public HFAvatarGenerator avatarGenerator = new HFAvatarGenerator();
	#endregion

	#region Session state
	public bool inGame = true;	// false in the build and neighborhood tools: no sign-in, files instead of the server
	public bool InGame { get { return inGame; } set { inGame = value; } }
	public bool setupComplete;
	public bool workerPriceComplete;
	public bool Starting;
	public bool InMenu;
	public bool VisitingFriend;
	public bool QuickList;
	public bool UsingHousePicker;
	public bool CutsceneMode;
	public bool CollectingFromTree;
	public bool ResettingDailyMissions;
	public bool SettingConsultation;
	public bool ServerOutOfDate;
	public bool Monetizer;
	public bool timerAnimating;
	public bool HouseRushTutorialDone;
	public Tour Touring = Tour.none;
	public GameState CurrentGameState = GameState.loading;

	public int CurrentNeighborhoodID = -1;
	public int CurrentHouseID = -1;
	public int CurrentCityID;
	public string CurrentCity = string.Empty;
	public string CurrentNeighborhood = string.Empty;
	public string CurrentTemplate = string.Empty;
	public string PlayerPlayfabID = string.Empty;
	public string TransactionStatus = string.Empty;
	public int LastFriendInNeighborhood;
	public ulong ConsultationRequestCooldown;
	public SaveState VisitingSaveState;
	public List<string> ForceProblemAreas = new List<string>();

	// Currencies (server balances: ch, ht, sw) and the elbow-grease economy SetLevel sets up
	public int CapitalCurrency;
	public int Blood;
	public int Sweat;
	public int MaxSweat;
	public float CollectionRate;	// elbow grease the market gathers per REFRESH_COLLECTION_TIME_10S
	public int CollectionCap;
	public int CurrencySoftCap;
	public int CurrencyHardCap;
	public float RenovationHandicap;

	// Work slots: one entry per worker in each list
	public List<RenovationInProgress> Renovations = new List<RenovationInProgress>();
	public List<ulong> Deadlines = new List<ulong>();
	public List<ulong> RenovationTime = new List<ulong>();
	public List<ulong> HadEvents = new List<ulong>();	// 1 = event waiting, 2 = event resolved or finished
	public List<string> EventIDs = new List<string>();	// "P..." pitfall, else fortune
	public List<int> ExpEscrow = new List<int>();
	public List<int> CapitalCostEscrow = new List<int>();
	List<int> numRenoAdsWatched = new List<int>();

	// The renovation done for a friend, and the consultations asked of friends and given to them
	public RenovationInProgress ConsultedRenovation = new RenovationInProgress();
	public string ConsultedTemplate = string.Empty;
	public ulong ConsultedDeadline;
	public ulong ConsultedRenovationTime;
	public ulong ConsultedHadEvent;
	public List<RenovationInProgress> Consultations = new List<RenovationInProgress>();
	public List<ulong> ConsultationDeadlines = new List<ulong>();
	public List<string> ConsultationTemplates = new List<string>();
	public List<DonationList> Donations = new List<DonationList>();	// per consultation: the collections friends gave
	public List<ListJson> Donators = new List<ListJson>();	// per consultation: who gave them
	public List<EscrowData> Escrows = new List<EscrowData>();
	public int VisitingConsultRoom = -1;
	public RenovationInProgress VisitingConsultation = new RenovationInProgress();

	// Friends
	public Dictionary<string, string> Friends = new Dictionary<string, string>();	// player id -> name
	public Profile FriendProfile;
	public bool FriendProfileLoaded;
	public List<string> FriendUnlockedAbilities = new List<string>();
	public List<int> FriendAbilitiesNext = new List<int>();
	public List<SaveState> FriendSaveStates = new List<SaveState>();
	public ConsultationData FriendConsultationData = new ConsultationData();
	public Sprite FriendProfilePic;
	public string CurrentlyViewedFriendID = string.Empty;
	readonly Dictionary<string, string> friendFacebookIDs = new Dictionary<string, string>();
	readonly Dictionary<string, Sprite> friendAvatars = new Dictionary<string, Sprite>();
	readonly HashSet<string> avatarDownloads = new HashSet<string>();
	Sprite avatarPlaceholder;
	readonly Dictionary<int, SaveState> friendHouses = new Dictionary<int, SaveState>();

	// Server tables and store
	public Dictionary<string, string> TitleData = new Dictionary<string, string>();
	public Dictionary<string, string> ProductPriceTable = new Dictionary<string, string>();
	public List<string> SupportedAdNetworks = new List<string>();
	public Dictionary<string, string> SupportedAdNetworksDataDic = new Dictionary<string, string>();
	public string SupportedMediationType = string.Empty;
	public List<MarketIndexGroup> MarketIndexGroupList = new List<MarketIndexGroup>();

	// Profile values no manager holds
	ulong lastLogin;
	ulong timePlayed;
	string lastAppVersion = string.Empty;
	ulong lastCollectionTime;
	int numTotalAdsWatched;
	int numOfferAdsWatched;
	int numConsultationRenoAdsWatched;
	List<int> unlockedVideos = new List<int>();

	// Server time: the last synced value plus the time since
	ulong timeBase = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	float timeBaseRealtime;
	public ulong CurrentTime
	{
		get { return timeBase + (ulong)Mathf.Max(0f, (Time.realtimeSinceStartup - timeBaseRealtime) * 1000f); }
	}

	string pendingScene;
	bool bundlesProcessed;
	bool profileLoaded, titleDataLoaded, timeLoaded;
	bool pendingSave;
	bool restarting;
	SaveState savedSaveState;	// the save state last written
	float updateTimer;
	#endregion

	#region Tables filled by AssetManager.ProcessAssetBundle
	public Dictionary<string, RCToBCRow> TableRCToBC = new Dictionary<string, RCToBCRow>();	// size + capability + material
	public Dictionary<string, PitfallRow> TablePitfall = new Dictionary<string, PitfallRow>();
	public Dictionary<string, FortuneRow> TableFortune = new Dictionary<string, FortuneRow>();
	public Dictionary<int, int> ReqHFforNeighborhood = new Dictionary<int, int>();	// neighborhood level -> houses to flip
	public Dictionary<string, SizeModifierRow> TableSizeModifier = new Dictionary<string, SizeModifierRow>();
	public Dictionary<string, RenovationClassRow> TableRenoClasses = new Dictionary<string, RenovationClassRow>();
	public Dictionary<string, NeighborhoodLevelRow> TableNeighborhoodLevels = new Dictionary<string, NeighborhoodLevelRow>();
	public Dictionary<string, SponsorshipRow> TableSponsorship = new Dictionary<string, SponsorshipRow>();
	public Dictionary<string, NewCityWelcomeRow> TableNewCityWelcome = new Dictionary<string, NewCityWelcomeRow>();
	public Dictionary<int, float> TableAdRushRenovation = new Dictionary<int, float>();	// city level -> s an ad takes off (title data)
	public string[] PersonaFields = new string[0];
	public Dictionary<int, ProgressionRow> TableProgression { get { return profileManager.TableProgression; } }
	public Dictionary<int, LevelExpRow> TableLevelExp { get { return profileManager.TableLevelExp; } }
	public Dictionary<int, ProblemAreasScalingRow> TableProblemAreasScaling { get { return houseManager.TableProblemAreasScaling; } }
	public Dictionary<string, RoomSizeThresholdRow> TableRoomSizeThreshold { get { return houseManager.TableRoomSizeThreshold; } }
	public Dictionary<string, Achievement> TableAchievement { get { return achievementManager.TableAchievement; } }
	public Dictionary<string, MissionRow> TableMission { get { return missionManager.TableMission; } }
	public Dictionary<string, DailyMissionRow> TableDailyMission { get { return missionManager.TableDailyMission; } }
	public Dictionary<string, DailyMissionGroupRow> TableDailyMissionGroup { get { return missionManager.TableDailyMissionGroup; } }
	public List<MissionCityMultiplierRow> MissionCityMultipliers { get { return missionManager.MissionCityMultipliers; } }
	#endregion

	#region Unity
	void Awake()
	{
		if (S != null && S != this)
		{
			Destroy(gameObject);
			return;
		}
		S = this;
		DontDestroyOnLoad(gameObject);
		timeBaseRealtime = Time.realtimeSinceStartup;

		houseManager = Own<HouseManager>();
		assetManager = Own<AssetManager>();
		profileManager = Own<ProfileManager>();
		missionManager = Own<MissionManager>();
		achievementManager = Own<AchievementManager>();
		offerManager = Own<OfferManager>();
		giftManager = Own<GiftManager>();
		RenovationManagerInstance = Own<RenovationManager>();
		if (HFServerClient.Instance == null)
		{
			gameObject.AddComponent<HFServerClient>();
		}
		houseManager.SaveState = new SaveState();
	}

	T Own<T>() where T : Component
	{
		T component = GetComponent<T>();
		return component != null ? component : gameObject.AddComponent<T>();
	}

	void Start()
	{
		StartCoroutine(Setup());
	}

	void Update()
	{
		updateTimer += Time.deltaTime;
		if (!setupComplete || !inGame || updateTimer < 1f)
		{
			return;
		}
		updateTimer = 0f;

		// Offers of the listed house arrive on the offer schedule: a release the schedule already queued (the listing's first
		// offer) comes once, from the check
		if (SaveState.IsSelling && CurrentTime >= OfferSchedule.OfferReleaseTime) OfferSchedule.CurrentOfferUnitList.Remove(OfferSchedule.OfferReleaseTime);
		bool scheduled = SaveState.IsSelling && OfferSchedule.CheckMonoOfferUnitList();
		bool offersChanged, scheduleChanged;
		offerManager.UpdateOffers(SaveState, out offersChanged, out scheduleChanged);
		// (a bought or sold house replaces the save state: it is written then too)
		if (scheduled || offersChanged || scheduleChanged || SaveState != savedSaveState)
		{
			UpdateUserData(true, false, false, false, 0, 0, 0);
		}

		// Daily missions roll over once a day
		if (missionManager.Mission != null && !ResettingDailyMissions && missionManager.Mission.TierUnlocked >= 2 &&
			missionManager.DailyMissionDeadline <= CurrentTime)
		{
			ResettingDailyMissions = true;
			MissionManagerGenerateDailyMissions(CurrentTime, false);
		}
	}
	#endregion

	#region Sign-in and load
	IEnumerator Setup()
	{
		yield return StartCoroutine(ProcessAssetBundles());
		if (!inGame)
		{
			setupComplete = true;
			yield break;
		}

		profileLoaded = titleDataLoaded = timeLoaded = false;
		if (ManagerUIScript.S != null)
		{
			ManagerUIScript.S.StartInitalLoading();
		}
		CloudStorageDataManager.Init();
		bool signedIn = false;
		Action signIn = null;
		signIn = () => CloudStorageDataManager.LoginWithIOSDevice(() =>
		{
			CloudStorageDataManager.GetAccountInfomation(true, (CloudStorageUserAccountInfo info) =>
			{
				PlayerPlayfabID = info.PlayfabId;
				signedIn = true;
			}, (error) => { Debug.LogError("Sign-in failed: " + error); StartCoroutine(RetryAfter(signIn)); });
		}, (error) => { Debug.LogError("Device login failed: " + error); StartCoroutine(RetryAfter(signIn)); });
		signIn();
		while (!signedIn)
		{
			yield return null;
		}
		PlayerPrefs.SetInt("CheckUserData", 1);

		Action requestTime = null;
		requestTime = () => CloudStorageDataManager.GetCurrentServerTime((ulong time) =>
		{
			SyncTime(time);
			timeLoaded = true;
			if (ManagerUIScript.S != null) ManagerUIScript.S.IsTimeLoaded = true;
		}, (error) => { Debug.LogError("Server time failed: " + error); StartCoroutine(RetryAfter(requestTime)); });
		requestTime();
		Action requestTitleData = null;
		requestTitleData = () => CloudStorageDataManager.GetTitleWideUserData(new List<string>(), (Dictionary<string, string> data) =>
		{
			ApplyTitleData(data);
			titleDataLoaded = true;
		}, (error) => { Debug.LogError("Title data failed: " + error); StartCoroutine(RetryAfter(requestTitleData)); });
		requestTitleData();
		LoadFriends();
		while (!timeLoaded)
		{
			yield return null;
		}
		Action requestUserData = null;
		requestUserData = () => CloudStorageDataManager.GetCombinedUserDataInfo((CloudStorageCombinedUserData result) =>
		{
			ApplyUserData(result.UserData);
			CapitalCurrency = result.Capital;
			Blood = result.Hearts;
			Sweat = result.Sweat;
			profileLoaded = true;
			if (ManagerUIScript.S != null) ManagerUIScript.S.IsProfileLoaded = true;
		}, (error) => { Debug.LogError("User data failed: " + error); StartCoroutine(RetryAfter(requestUserData)); });
		requestUserData();
		while (!profileLoaded || !titleDataLoaded)
		{
			yield return null;
		}

		if (!workerPriceComplete)	// Purchaser reads the worker prices and store products from the title data
		{
			if (Purchaser.S == null) gameObject.AddComponent<Purchaser>();
			Purchaser.S.InitializePurchasing(0);
		}
		giftManager.GetHeartsGifts();
		offerManager.LoadLegacyOfferRecordersFromPlayerPref();
		avatarGenerator.Setup();
		setupComplete = true;

		// LoginMenuScript opens its start gate and sets Starting: then the game starts on the world map
		while (!Starting)
		{
			yield return null;
		}
		if (SceneManager.GetActiveScene().name == "MainMenu")
		{
			ChangeScene("Overworld");
		}
	}

	// Asks the server again after a pause.
	IEnumerator RetryAfter(Action request)
	{
		yield return new WaitForSeconds(2f);
		request();
	}

	// Reads the downloaded asset bundles into AssetManager and the tables (once).
	IEnumerator ProcessAssetBundles()
	{
		if (bundlesProcessed)
		{
			yield break;
		}
		if (AssetBundleLoader.S == null && AssetBundleInfo.Instance != null)
		{
			while (string.IsNullOrEmpty(AssetBundleInfo.Instance.AssetBundleURL)) yield return null;	// the game text call names it
			Instantiate(Resources.Load(AssetBundleLoader.PREFAB_PATH));
			AssetBundleLoader.S.Initialize(AssetBundleInfo.Instance.AssetBundleURL);
			AssetBundleLoader.S.DownloadAssetBundles();
		}
		while (AssetBundleLoader.S == null || !AssetBundleLoader.S.downloadsComplete)
		{
			LoginMenuScript login = FindObjectOfType<LoginMenuScript>();
			if (login != null && AssetBundleLoader.S != null)
			{
				login.DownloadProgress(AssetBundleLoader.S.downloadProgress);
			}
			yield return null;
		}
		AssetBundle[] bundles = AssetBundleLoader.S.assetBundles;
		for (int i = 0; i < bundles.Length; i++)
		{
			if (bundles[i] != null)
			{
				assetManager.ProcessAssetBundle(bundles[i], i);
			}
		}
		bundlesProcessed = true;
	}

	void SyncTime(ulong serverTime)
	{
		timeBase = serverTime;
		timeBaseRealtime = Time.realtimeSinceStartup;
	}

	void ApplyTitleData(Dictionary<string, string> data)
	{
		TitleData = data;
		foreach (string key in new[] { "Workers", "HeartsPackages" })
		{
			if (!TitleData.ContainsKey(key)) TitleData[key] = "{}";
		}
		JSON js;
		string value;
		if (data.TryGetValue("MarketIndex", out value))
		{
			js = Parse(value);
			MarketIndexGroupList.Clear();
			foreach (string neighborhood in js.fields.Keys)
			{
				MarketIndexGroupList.Add(new MarketIndexGroup { NeighborhoodIndexString = neighborhood, CurrentMarketFrequencies = js.ToArray<float>(neighborhood) });
			}
		}
		if (data.TryGetValue("AdRushRenovation", out value))
		{
			js = Parse(value);
			TableAdRushRenovation.Clear();
			foreach (string level in js.fields.Keys)
			{
				TableAdRushRenovation[int.Parse(level)] = js.ToFloat(level);
			}
		}
		if (data.TryGetValue("AdNetworks", out value))
		{
			js = Parse(value);
			SupportedAdNetworks = new List<string>(js.ToArray<string>("networks"));
			SupportedMediationType = js.ToString("mediation");
			SupportedAdNetworksDataDic.Clear();
			foreach (string key in js.fields.Keys)
			{
				if (js.fields[key] is string) SupportedAdNetworksDataDic[key] = js.ToString(key);
			}
		}
		float rate;
		if (data.TryGetValue("SoftCurrencyTransferRate", out value) && float.TryParse(value, out rate))
		{
			softCurrencyTransferRate = rate;
		}
		if (data.ContainsKey("Languages") && GameTextManager._instance != null)
		{
			ApplyLanguages(data["Languages"]);
		}
		if (ManagerUIScript.S != null) ManagerUIScript.S.IsMarketIndexLoaded = true;
	}

	void ApplyLanguages(string value)
	{
		GameTextManager._instance.SupportedLanguages = new List<string>(Parse(value).ToArray<string>("Languages"));
	}

	static JSON Parse(string text)
	{
		JSON js = new JSON();
		js.serialized = text;
		return js;
	}

	// Fills the state from the player's user data ("Profile", "SaveState0", "SkillTree", ...); missing keys give a new player's.
	void ApplyUserData(Dictionary<string, CloudStorageUserData> data)
	{
		Profile profile = (Profile)UserValue(data, "Profile") ?? new Profile();
		ApplyProfile(profile);
		houseManager.SaveState = (SaveState)UserValue(data, "SaveState0") ?? new SaveState();
		savedSaveState = SaveState;

		string text = UserValue(data, "SkillTree");
		UnlockedAbilities.Clear();
		NextLevel.Clear();
		if (!string.IsNullOrEmpty(text))
		{
			JSON js = Parse(text);
			UnlockedAbilities.AddRange(js.ToArray<string>("unlocked"));
			NextLevel.AddRange(js.ToArray<int>("next"));
		}
		if (UnlockedAbilities.Count == 0)
		{
			StartingSkills();
		}
		text = UserValue(data, "Achievements");
		achievementManager.Achievements = new List<string>();
		if (!string.IsNullOrEmpty(text))
		{
			achievementManager.Achievements.AddRange(Parse(text).ToArray<string>("achievements"));
		}
		text = UserValue(data, "SoldList");
		SoldList.Clear();
		if (!string.IsNullOrEmpty(text))
		{
			SoldList.AddRange(Parse(text).ToArray<Vector2>("soldList"));
		}
		missionManager.Mission = (MissionProgress)(UserValue(data, "MissionProgress") ?? string.Empty) ?? new MissionProgress();
		text = UserValue(data, "OfferSchedule");
		offerManager.OfferSchedule = string.IsNullOrEmpty(text) ? new OfferSchedule() : (OfferSchedule)text;

		text = UserValue(data, "Consultation");
		ConsultationData consultation = (ConsultationData)(text ?? string.Empty);
		Consultations = consultation.Consultations;
		ConsultationDeadlines = consultation.Deadlines;
		Donations = consultation.Donations.ConvertAll(x => new DonationList { List = x.List.ConvertAll(int.Parse) });
		ConsultationTemplates = consultation.Templates;
		Donators = new List<ListJson>();
		if (!string.IsNullOrEmpty(text))
		{
			foreach (JSON donators in Parse(text).ToArray<JSON>("donators")) Donators.Add((ListJson)donators);
		}
		text = UserValue(data, "Escrow");
		Escrows = new List<EscrowData>();
		if (!string.IsNullOrEmpty(text))
		{
			foreach (JSON escrow in Parse(text).ToArray<JSON>("escrows")) Escrows.Add(new EscrowData { Consultation = (RenovationInProgress)escrow });
		}

		System.Version version;
		if (System.Version.TryParse(lastAppVersion, out version))
		{
			profileManager.CheckForNewSkills(version);
		}
		lastAppVersion = Application.version;
		lastLogin = CurrentTime;
	}

	// A user-data value by key, whatever case the server gives it back in ("SaveState0" may come back as "Savestate").
	static string UserValue(Dictionary<string, CloudStorageUserData> data, string key)
	{
		if (data == null) return null;
		string trimmed = char.IsDigit(key[key.Length - 1]) ? key.Substring(0, key.Length - 1) : key;
		foreach (KeyValuePair<string, CloudStorageUserData> pair in data)
		{
			if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase) || string.Equals(pair.Key, trimmed, StringComparison.OrdinalIgnoreCase))
			{
				return pair.Value.Value;
			}
		}
		return null;
	}

	// A new player's skills: level 1 of every tree whose root asks for no other skill (the rule of ProfileManager.CheckForNewSkills).
	void StartingSkills()
	{
		foreach (Ability root in Abilities.Values)
		{
			string tree = root.ID.Substring(0, 5);
			Ability first;
			if (root.ID.Substring(5, 3) != "000" || root.PrereqsID.Count > root.PrereqsOptional || !Abilities.TryGetValue(tree + "001", out first))
			{
				continue;
			}
			UnlockedAbilities.Add(tree + "001");
			int row = tree.StartsWith("SCO") || tree.StartsWith("SCL") ? 1 : first.Tier == 3 ? 7 : first.Tier == 2 ? 4 : 1;
			LevelExpRow levelExp;
			NextLevel.Add(TableLevelExp.TryGetValue(row, out levelExp) ? levelExp.ExpNeeded : 0);
		}
	}

	void ApplyProfile(Profile p)
	{
		DoneTutorial = p.DoneTutorial;
		HouseRushTutorialDone = p.HouseRushTutorialDone == "true";
		lastLogin = p.LastLogin;
		timePlayed = p.TimePlayed;
		lastAppVersion = p.LastAppVersion;
		lastCollectionTime = p.LastCollectionTime;
		ConsultationRequestCooldown = p.ConsultationRequestCooldown;
		AvailableHouses = p.AvailableHouses;
		LargestCapital = p.LargestCapital;
		LifeTimeEarnings = p.LifeTimeEarnings;
		NumHousesFlipped = p.NumHousesFlipped;
		HighestHouseValue = p.HighestHouseValue;
		LargestPercentProfit = p.LargestPercentProfit;
		LargestProfit = p.LargestProfit;
		NumFriendsHelped = p.NumFriendsHelped;
		NumDonationConsults = p.NumDonationConsults;
		LifeTimeSoft = p.LifeTimeSoft;
		LandmarksVisited = p.LandmarksVisited;
		PitfallsFortuneFound = p.PitfallsFortuneFound;
		PitfallsFortuneFixed = p.PitfallsFortuneFixed;
		OpenHousesVisited = p.OpenHousesVisited;
		StylesBought = p.StylesBought;
		HouseLvl = p.HouseLvl;
		numTotalAdsWatched = p.NumTotalAdsWatched;
		NumOfferAdsWatched = p.NumOfferAdsWatched;
		numConsultationRenoAdsWatched = p.NumConsultationRenoAdsWatched;
		numRenoAdsWatched = p.NumRenoAdsWatched;
		Deadlines = p.Deadlines;
		RenovationTime = p.RenovationTime;
		LastFriendInNeighborhood = p.LastFriendInNeighborhood;
		VisitedSeeds = p.VisitedSeeds;
		SaveStatesID = p.SaveStates;
		VisitedHouses = p.VisitedHouses;
		Renovations = p.Renovations;
		HadEvents = p.HadEvents;
		EventIDs = p.EventIDs;
		ExpEscrow = p.ExpEscrow;
		unlockedVideos = p.UnlockedVideos;
		CapitalCostEscrow = p.CapitalCostEscrow;
		ConsultedTemplate = p.ConsultedTemplate;
		ConsultedDeadline = p.ConsultedDeadline;
		ConsultedRenovationTime = p.ConsultedRenovationTime;
		ConsultedHadEvent = p.ConsultedHadEvent;
		ConsultedRenovation = p.ConsultedRenovation ?? new RenovationInProgress();
		if (AdvertisementManager.S != null)
		{
			AdvertisementManager.S.NumTotalAdsWatched = numTotalAdsWatched;
			AdvertisementManager.S.NumConsultationRenoAdsWatched = numConsultationRenoAdsWatched;
			AdvertisementManager.S.NumRenoAdsWatched = numRenoAdsWatched;
		}
	}

	Profile BuildProfile()
	{
		return new Profile
		{
			DoneTutorial = DoneTutorial, HouseRushTutorialDone = HouseRushTutorialDone ? "true" : "false",
			LastLogin = lastLogin, TimePlayed = timePlayed, LastAppVersion = lastAppVersion, LastCollectionTime = lastCollectionTime,
			ConsultationRequestCooldown = ConsultationRequestCooldown, AvailableHouses = AvailableHouses,
			LargestCapital = LargestCapital, LifeTimeEarnings = LifeTimeEarnings, NumHousesFlipped = NumHousesFlipped,
			HighestHouseValue = HighestHouseValue, LargestPercentProfit = LargestPercentProfit, LargestProfit = LargestProfit,
			NumFriendsHelped = NumFriendsHelped, NumDonationConsults = NumDonationConsults, LifeTimeSoft = LifeTimeSoft,
			LandmarksVisited = LandmarksVisited, PitfallsFortuneFound = PitfallsFortuneFound, PitfallsFortuneFixed = PitfallsFortuneFixed,
			OpenHousesVisited = OpenHousesVisited, StylesBought = StylesBought, HouseLvl = HouseLvl,
			NumTotalAdsWatched = AdvertisementManager.S != null ? AdvertisementManager.S.NumTotalAdsWatched : numTotalAdsWatched,
			NumOfferAdsWatched = NumOfferAdsWatched,
			NumConsultationRenoAdsWatched = AdvertisementManager.S != null ? AdvertisementManager.S.NumConsultationRenoAdsWatched : numConsultationRenoAdsWatched,
			NumRenoAdsWatched = NumRenoAdsWatched, Deadlines = Deadlines, RenovationTime = RenovationTime,
			LastFriendInNeighborhood = LastFriendInNeighborhood, VisitedSeeds = VisitedSeeds, SaveStates = SaveStatesID,
			VisitedHouses = VisitedHouses, Renovations = Renovations, HadEvents = HadEvents, EventIDs = EventIDs, ExpEscrow = ExpEscrow,
			UnlockedVideos = unlockedVideos, CapitalCostEscrow = CapitalCostEscrow, ConsultedTemplate = ConsultedTemplate,
			ConsultedDeadline = ConsultedDeadline, ConsultedRenovationTime = ConsultedRenovationTime, ConsultedHadEvent = ConsultedHadEvent,
			ConsultedRenovation = ConsultedRenovation
		};
	}

	// The player's profile as its JSON text (cast it with (Profile) to change a copy).
	public string Profile
	{
		get { return ((JSON)BuildProfile()).serializedCompact; }
	}
	#endregion

	#region Save
	// Writes the profile, and what the flags name, to the player's user data in one call.
	public void UpdateUserData(bool updateSaveState = true, bool updateMissions = false, bool updateAchievements = false, bool updateSoldList = false,
		int capitalChange = 0, int bloodChange = 0, int sweatChange = 0,
		bool updateConsultation = false, bool updateRenovations = false, bool updateCurrentBalance = false, bool updateTileData = false)
	{
		if (!inGame || !setupComplete)
		{
			return;
		}
		if (PlayerPrefs.GetInt("CheckUserData", 1) == 0)	// this device lost the account to another one
		{
			pendingSave = true;
			return;
		}
		Dictionary<string, string> values = new Dictionary<string, string>();
		values["Profile"] = Profile;
		if (updateSaveState)
		{
			savedSaveState = SaveState;
			values["SaveState0"] = ((JSON)SaveState).serializedCompact;
			values["OfferSchedule"] = ((JSON)OfferSchedule).serializedCompact;
		}
		if (updateMissions && missionManager.Mission != null) values["MissionProgress"] = ((JSON)missionManager.Mission).serializedCompact;
		if (updateAchievements) values["Achievements"] = new JSON { ["achievements"] = Achievements }.serializedCompact;
		if (updateSoldList) values["SoldList"] = SoldListJSON();
		if (updateRenovations) values["SkillTree"] = SkillTreeJSON();
		if (updateConsultation)
		{
			values["Consultation"] = ConsultationJSON();
			values["Escrow"] = new JSON { ["escrows"] = Escrows.ConvertAll(x => (JSON)x.Consultation) }.serializedCompact;
		}
		CloudStorageDataManager.UpdateUserData(values, () => { pendingSave = false; }, (error) => { pendingSave = true; });

		ChangeCurrency("CH", capitalChange, x => CapitalCurrency = x);
		ChangeCurrency("HT", bloodChange, x => Blood = x);
		ChangeCurrency("SW", sweatChange, x => Sweat = x);
		if (updateCurrentBalance)
		{
			GetCurrencyFromCloud(() => { }, () => { });
		}
		if (updateTileData)
		{
			CloudStorageDataManager.GetTitleWideUserData(new List<string>(), ApplyTitleData, (error) => Debug.LogError("Title data failed: " + error));
		}
	}

	// Writes everything when asked to, or when an earlier write did not get through.
	public void CheckUpdateUserData(bool force)
	{
		if (force || pendingSave)
		{
			UpdateUserData(true, true, true, true, 0, 0, 0, true, true);
		}
	}

	public void SaveProfileToCouldWithServerTimeStamp()
	{
		CloudStorageDataManager.HF_UpdateUserProfileServerTimeStamp(Profile, () => { }, (error) => { pendingSave = true; });
		CloudStorageDataManager.HF_UpdateUserSkillTree(SkillTreeJSON(), () => { }, (error) => { pendingSave = true; }, true);
	}

	public void SaveSoldListToCloud(bool checkUDID = false)
	{
		CloudStorageDataManager.HF_UpdateUserSoldList(SoldListJSON(), () => { }, (error) => { pendingSave = true; }, checkUDID);
	}

	// Starts the player over: fresh user data on the server, then the first run (or the main menu).
	public void ResetProfileFromCloud(bool skipTutorial)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			{ "Profile", ((JSON)new Profile { DoneTutorial = skipTutorial }).serializedCompact },
			{ "SaveState0", ((JSON)new SaveState()).serializedCompact },
			{ "OfferSchedule", ((JSON)new OfferSchedule()).serializedCompact },
			{ "MissionProgress", ((JSON)new MissionProgress()).serializedCompact },
			{ "SkillTree", new JSON { ["unlocked"] = new List<string>(), ["next"] = new List<int>() }.serializedCompact },
			{ "Achievements", new JSON { ["achievements"] = new List<string>() }.serializedCompact },
			{ "SoldList", new JSON { ["soldList"] = new List<JSON>() }.serializedCompact },
			{ "Consultation", ((JSON)new ConsultationData()).serializedCompact },
			{ "Escrow", new JSON { ["escrows"] = new List<JSON>() }.serializedCompact }
		};
		CloudStorageDataManager.UpdateUserData(values, () =>
		{
			// the game starts over as a launch does: the first-run tutorial or the main menu, which signs in and loads again
			PlayerPrefs.SetInt("TutorialDone", skipTutorial ? 1 : 0);
			ChangeScene(string.Empty);
		}, (error) => Debug.LogError("Profile reset failed: " + error), false);
	}

	string SkillTreeJSON()
	{
		return new JSON { ["unlocked"] = UnlockedAbilities, ["next"] = NextLevel }.serializedCompact;
	}

	string SoldListJSON()
	{
		return new JSON { ["soldList"] = SoldList.ConvertAll(x => (JSON)x) }.serializedCompact;
	}

	string ConsultationJSON()
	{
		JSON consultation = new ConsultationData { Consultations = Consultations, Deadlines = ConsultationDeadlines, Templates = ConsultationTemplates,
			Donations = Donations.ConvertAll(x => new ListJson { List = x.List.ConvertAll(c => c.ToString()) }) };
		consultation["donators"] = Donators.ConvertAll(x => (JSON)x);
		return consultation.serializedCompact;
	}

	void ChangeCurrency(string currency, int amount, Action<int> setBalance)
	{
		if (amount == 0)
		{
			return;
		}
		CloudStorageDataManager.CloudStorageChangeUserVirtualCurrencySuccessCallback done = (info) =>
		{
			setBalance(info.currentBalance);
			ShowCurrencies();
		};
		if (amount > 0)
			CloudStorageDataManager.AddUserVirtualCurrency(currency, amount, done, (error) => Debug.LogError("Currency change failed: " + error));
		else
			CloudStorageDataManager.SubtractUserVirtualCurrency(currency, -amount, done, (error) => Debug.LogError("Currency change failed: " + error));
	}

	void ShowCurrencies()
	{
		if (ManagerUIScript.S == null) return;
		ManagerUIScript.S.SetDisplayCapital(CapitalCurrency, true);
		ManagerUIScript.S.SetDisplayBlood(Blood, true);
		ManagerUIScript.S.SetDisplaySweat(Sweat, true);
	}
	#endregion

	#region Currencies
	// Reads the balances from the server; the amounts >= 0 stand in for them when the server does not answer.
	public void GetCurrencyFromCloud(int capitalIfFailed, int bloodIfFailed, Action done, bool updateDisplay)
	{
		FetchCurrencies((ok) =>
		{
			if (!ok && capitalIfFailed >= 0) CapitalCurrency = capitalIfFailed;
			if (!ok && bloodIfFailed >= 0) Blood = bloodIfFailed;
			if (updateDisplay) ShowCurrencies();
			if (done != null) done();
		});
	}

	public void GetCurrencyFromCloud(GetCurrencyFromCloudSuccessCallback success, GetCurrencyFromCloudErrorCallback error)
	{
		FetchCurrencies((ok) =>
		{
			if (!ok)
			{
				error();
				return;
			}
			ShowCurrencies();
			success();
		});
	}

	void FetchCurrencies(Action<bool> done)
	{
		CloudStorageDataManager.GetUserVirtualCurrency(new List<string> { "CH", "HT", "SW" }, (List<CloudStorageCurrencyInformation> balances) =>
		{
			CapitalCurrency = balances[0].currentBalance;
			Blood = balances[1].currentBalance;
			Sweat = balances[2].currentBalance;
			done(true);
		}, (message) => done(false));
	}

	public void IncreaseCapitalCurrency(int amount) { ChangeCurrency("CH", amount, x => CapitalCurrency = x); }
	public void DecreaseCapitalCurrency(int amount) { ChangeCurrency("CH", -amount, x => CapitalCurrency = x); }
	public void IncreaseBlood(int amount) { ChangeCurrency("HT", amount, x => Blood = x); }
	public void DecreaseBlood(int amount) { ChangeCurrency("HT", -amount, x => Blood = x); }
	public void IncreaseSweat(int amount) { ChangeCurrency("SW", amount, x => Sweat = x); }
	public void DecreaseSweat(int amount) { ChangeCurrency("SW", -amount, x => Sweat = x); }

	// Elbow grease the market has gathered since the last collection, up to the soft cap.
	public float Rate
	{
		get
		{
			ulong now = CurrentTime;
			float steps = now > lastCollectionTime ? (now - lastCollectionTime) / (REFRESH_COLLECTION_TIME_10S * 1000f) : 0f;
			return Mathf.Min(CollectionRate * steps, CurrencySoftCap);
		}
	}

	public int CurrentCollection
	{
		get { return Mathf.FloorToInt(Rate); }
	}

	// The server works out what the market gathered and adds it to the elbow grease.
	public void CollectSoftCurrency()
	{
		CloudStorageDataManager.HF_CollectCurrency((int change) =>
		{
			Sweat = Mathf.Min(Sweat + change, Mathf.Max(MaxSweat, Sweat));
			LifeTimeSoft += (ulong)Mathf.Max(0, change);
			lastCollectionTime = CurrentTime;
			AchievementManagerCheckAchievements("COLL0");
			UpdateUserData(false);
		}, (error) => Debug.LogError("Collecting elbow grease failed: " + error));
	}
	#endregion

	#region Scenes
	// Loads a scene once the screen is hidden. "" starts the game over (after a Facebook login or logout, a new language,
	// the error panel's restart): from the splash screen as a launch does, this manager and its HUD replaced by new ones.
	public void ChangeScene(string sceneName)
	{
		if (sceneName == string.Empty)
		{
			if (!restarting) { restarting = true; SceneManager.LoadScene("SplashScreen"); Destroy(AssetBundleLoader.S.gameObject); Destroy(gameObject); }
			return;
		}
		pendingScene = sceneName;
		if (sceneName == "House" && Owned && SaveState.HouseOwned == new Vector2(CurrentNeighborhoodID, CurrentHouseID))
		{
			VisitingSaveState = SaveState;	// the House scene shows the state of the house visited: one's own is the player's
		}
		ChangeToLoadingScreen();
	}

	// Called when the screen is hidden: loads the scene ChangeScene asked for, through the scenes bundle when it has it.
	public void ChangeToLoadingScreen()
	{
		if (string.IsNullOrEmpty(pendingScene))
		{
			return;
		}
		string sceneName = pendingScene;
		pendingScene = null;
		if (assetManager.LoadSceneAsync(sceneName) == null)
		{
			SceneManager.LoadScene(sceneName);
		}
	}
	#endregion

	#region Files of the tools
	public List<string> FileNames
	{
		get { return Directory.Exists(SAVE_TEMPLATE_FOLDER_PATH) ? fileManager.ReadSaveFileNames(SAVE_TEMPLATE_FOLDER_PATH) : new List<string>(); }
	}

	// A house template: from the templates bundle in the game, else (or when fromFile) from path/name.json.
	public Template Load(string path, string name, bool fromFile = false)
	{
		string text = string.Empty;
		int bundle;
		if (!fromFile && inGame && AssetBundleLoader.S != null && Templates.TryGetValue(name.ToLower(), out bundle))
		{
			TextAsset asset = AssetBundleLoader.S.assetBundles[bundle].LoadAsset<TextAsset>(name.ToLower());
			if (asset != null) text = asset.text;
		}
		if (text == string.Empty && Directory.Exists(path))
		{
			text = fileManager.ReadJSON(path, name);
		}
		if (text == string.Empty)
		{
			Debug.LogError("Template " + name + " not found");
			return null;
		}
		return JsonUtility.FromJson<Template>(text);
	}

	public void Save(string path, string name, Template template)
	{
		fileManager.WriteJSON(path, name, JsonUtility.ToJson(template, true));
	}

	public void Save(string path, string name, City city)
	{
		fileManager.WriteJSON(path, name, city.WriteJSON(name));
	}

	// A saved neighborhood joins the loaded ones (DeleteNeighborhood takes it out again): the tool numbers a new one past them.
	public void Save(string path, string name, Neighborhood neighborhood)
	{
		fileManager.WriteJSON(path, name, neighborhood.WriteJSON(name));
		NeighborhoodNames[name] = neighborhood.NeighborhoodID;
		Neighborhoods[neighborhood.NeighborhoodID] = neighborhood;
	}

	// The tech tree as the "techTree" sheet holds it: a list of serialized abilities.
	public void Save(string path, string name, List<Ability> abilities)
	{
		ListJson list = new ListJson { List = abilities.ConvertAll(x => ((JSON)x).serializedCompact) };
		fileManager.WriteJSON(path, name, ((JSON)list).serialized);
	}

	public City LoadCity(string path, string name)
	{
		JSON js = Unwrap(fileManager.ReadJSON(path, name), name);
		return js == null ? null : (City)js;
	}

	public Neighborhood LoadNeighborhood(string path, string name)
	{
		JSON js = Unwrap(fileManager.ReadJSON(path, name), name);
		return js == null ? null : (Neighborhood)js;
	}

	// The object a {name: {...}} file holds.
	static JSON Unwrap(string text, string name)
	{
		if (string.IsNullOrEmpty(text)) return null;
		JSON js = Parse(text);
		foreach (string key in js.fields.Keys)
		{
			if (string.Equals(key, name, StringComparison.OrdinalIgnoreCase) || js.fields.Count == 1) return js.ToJSON(key);
		}
		return null;
	}

	public void Delete(string path, string name)
	{
		fileManager.DeleteFile(path, name);
	}

	public void DeleteCity(string path, string name)
	{
		fileManager.DeleteFile(path, name);
		Cities.Remove(name);
	}

	public void DeleteNeighborhood(string path, string name)
	{
		fileManager.DeleteFile(path, name);
		int id;
		if (NeighborhoodNames.TryGetValue(name, out id))
		{
			NeighborhoodNames.Remove(name);
			Neighborhoods.Remove(id);
		}
	}
	#endregion

	#region Friends
	void LoadFriends()
	{
		CloudStorageDataManager.GetFriendsList(true, false, (List<FriendData> friends) =>
		{
			Friends.Clear();
			friendFacebookIDs.Clear();
			foreach (FriendData friend in friends)
			{
				if (friend.friendId == string.Empty || Friends.ContainsKey(friend.friendId)) continue;
				Friends.Add(friend.friendId, friend.titleDisplayName);
				friendFacebookIDs[friend.friendId] = friend.facebookInfo.facebookId;
			}
			if (ManagerUIScript.S != null) ManagerUIScript.S.IsFriendsLoaded = true;
		}, (error) =>
		{
			if (ManagerUIScript.S != null) ManagerUIScript.S.IsFriendsLoaded = true;
		});
	}

	// Loads a friend's profile and skills (and house and consultation when visiting); FriendProfileLoaded tells when.
	public void LoadFriendProfile(string id, bool loadHouse = false)
	{
		FriendProfileLoaded = false;
		FriendProfile = null;
		string name;
		CurrentlyViewedFriendID = Friends.TryGetValue(id, out name) ? name : id;
		List<string> keys = new List<string> { "Profile", "SkillTree" };
		if (loadHouse)
		{
			keys.Add("SaveState0");
			keys.Add("Consultation");
		}
		CloudStorageDataManager.GetUserData(keys, (Dictionary<string, CloudStorageUserData> data) =>
		{
			FriendProfile = (Profile)(UserValue(data, "Profile") ?? string.Empty);
			FriendUnlockedAbilities = new List<string>();
			FriendAbilitiesNext = new List<int>();
			string skills = UserValue(data, "SkillTree");
			if (!string.IsNullOrEmpty(skills))
			{
				JSON js = Parse(skills);
				FriendUnlockedAbilities.AddRange(js.ToArray<string>("unlocked"));
				FriendAbilitiesNext.AddRange(js.ToArray<int>("next"));
			}
			if (loadHouse)
			{
				FriendSaveStates = new List<SaveState> { (SaveState)(UserValue(data, "SaveState0") ?? string.Empty) ?? new SaveState() };
				FriendConsultationData = (ConsultationData)(UserValue(data, "Consultation") ?? string.Empty);
			}
			FriendProfileLoaded = true;
		}, (error) =>
		{
			FriendProfile = null;
			FriendProfileLoaded = true;
		}, id);
	}

	// Shows a friend's current flip on a friend lot of the neighborhood.
	public void LoadFriendHouse(string friendID, bool findReno, int friendIndex, int neighborhood, int houseID)
	{
		CloudStorageDataManager.GetUserData(new List<string> { "SaveState0" }, (Dictionary<string, CloudStorageUserData> data) =>
		{
			SaveState house = (SaveState)(UserValue(data, "SaveState0") ?? string.Empty);
			if (house == null || house.HouseOwned.x < 0)
			{
				return;
			}
			friendHouses[friendIndex] = house;
			string name;
			if (NeighborhoodManagerScript.S != null && VisitedSeeds.Exists(x => Mathf.Abs(x.x) == neighborhood && x.y == houseID))
			{
				NeighborhoodManagerScript.S.InsertFriendHouse(Friends.TryGetValue(friendID, out name) ? name : friendID, house, new Vector2(neighborhood, houseID), findReno, friendIndex);
			}
		}, (error) => Debug.LogError("Friend house failed: " + error), friendID);
	}

	public void VisitFriendHome(int index, int roomID = -1)
	{
		SaveState house = FriendSaveStates[index];
		VisitingFriend = true;
		houseManager.Owned = false;
		CurrentNeighborhoodID = (int)house.HouseOwned.x;
		CurrentHouseID = (int)house.HouseOwned.y;
		CurrentTemplate = house.Template;
		VisitingSaveState = house;
		VisitingConsultRoom = roomID;
		InMenu = false;
		ChangeScene("House");
	}

	public void VisitFriendHomeFromNeighborhood(int friendIndex)
	{
		StartCoroutine(DoVisitFriendHome(friendIndex));
	}

	IEnumerator DoVisitFriendHome(int friendIndex)
	{
		List<string> ids = new List<string>(Friends.Keys);
		if (friendIndex >= 0 && friendIndex < ids.Count)
		{
			LoadFriendProfile(ids[friendIndex], true);
			while (!FriendProfileLoaded)
			{
				yield return null;
			}
			SaveState known;
			if (FriendProfile != null && FriendSaveStates[0].HouseOwned.x < 0 && friendHouses.TryGetValue(friendIndex, out known))
			{
				FriendSaveStates[0] = known;
			}
			if (FriendProfile != null && FriendSaveStates[0].HouseOwned.x > -1)
			{
				VisitFriendHome(0);
				yield break;
			}
		}
		if (NeighborhoodManagerScript.S != null)
		{
			NeighborhoodManagerScript.S.WaitingForLoadFriend = false;
		}
	}

	// The friend's Facebook picture: returns the one known, and sets FriendProfilePic when it has it. Until then, a blank
	// placeholder under the name that the cards wait on to ask again (SelectionButtonScript.Update); one download at a time.
	public Sprite GetFriendAvatar(string id)
	{
		Sprite avatar;
		if (friendAvatars.TryGetValue(id, out avatar))
		{
			FriendProfilePic = avatar;
			return avatar;
		}
		if (avatarDownloads.Add(id)) StartCoroutine(DownloadAvatar(id));
		if (avatarPlaceholder == null)
		{
			avatarPlaceholder = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			avatarPlaceholder.name = "icon_reno_techCheck";
		}
		return avatarPlaceholder;
	}

	IEnumerator DownloadAvatar(string id)
	{
		string url = null;
		bool answered = false;
		string facebookID;
		if (friendFacebookIDs.TryGetValue(id, out facebookID) && FB.IsLoggedIn)
		{
			FB.API("/" + facebookID + "/picture?type=square&redirect=false", HttpMethod.GET, (IGraphResult result) =>
			{
				object data;
				if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary.TryGetValue("data", out data) && data is IDictionary<string, object>)
				{
					object link;
					if (((IDictionary<string, object>)data).TryGetValue("url", out link)) url = link as string;
				}
				answered = true;
			});
			while (!answered)
			{
				yield return null;
			}
		}
		Texture2D texture = new Texture2D(1, 1);
		if (!string.IsNullOrEmpty(url))
		{
			WWW download = new WWW(url);
			yield return download;
			if (string.IsNullOrEmpty(download.error)) texture.LoadImage(download.bytes);
		}
		Sprite avatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		if (!string.IsNullOrEmpty(url)) friendAvatars[id] = avatar;
		FriendProfilePic = avatar;
		avatarDownloads.Remove(id);
	}
	#endregion

	#region Offers and ads
	public OfferSchedule OfferSchedule { get { return offerManager.OfferSchedule; } set { offerManager.OfferSchedule = value; } }
	public void OfferManagerAddOfferToLegacyOfferRecorder(Offer offer, int neighborhoodId, int houseId) { offerManager.AddOfferToLegacyOfferRecorder(offer, neighborhoodId, houseId); }
	public void OfferManagerLoadLegacyOfferRecordersFromPlayerPref() { offerManager.LoadLegacyOfferRecordersFromPlayerPref(); }
	public List<Offer> OfferManagerGetLegacyOffers(int neighborhoodId, int houseId) { return offerManager.GetLegacyOffers(neighborhoodId, houseId); }
	public void OfferManagerCleanLegacyOfferRecordersForPlayerPref(int neighborhoodId, int houseId) { offerManager.CleanLegacyOfferRecordersForPlayerPref(neighborhoodId, houseId); }

	// An ad watched for a listing brings its next offer now.
	public void ReduceNextOfferComingTime(int neighborhoodID, int houseID)
	{
		if (OfferSchedule.NeighborhoodId == neighborhoodID && OfferSchedule.HouseId == houseID)
		{
			OfferSchedule.GenerateMonoOfferSchedule(0);
			UpdateUserData(true);
		}
	}

	public int NumOfferAdsWatched
	{
		get { return AdvertisementManager.S != null ? AdvertisementManager.S.NumOfferAdsWatched : numOfferAdsWatched; }
		set { numOfferAdsWatched = value; if (AdvertisementManager.S != null) AdvertisementManager.S.NumOfferAdsWatched = value; }
	}

	public List<int> NumRenoAdsWatched
	{
		get { return AdvertisementManager.S != null ? AdvertisementManager.S.NumRenoAdsWatched : numRenoAdsWatched; }
	}

	// Fetches the languages the game text comes in (title data "Languages") for the language menu.
	public void GetSupportedLanguages()
	{
		string languages;
		if (TitleData.TryGetValue("Languages", out languages))
		{
			ApplyLanguages(languages);
		}
		CloudStorageDataManager.GetTitleWideUserData(new List<string> { "Title/Languages" }, (Dictionary<string, string> data) =>
		{
			if (data.TryGetValue("Languages", out languages))
			{
				TitleData["Languages"] = languages;
				ApplyLanguages(languages);
			}
		}, (error) => Debug.LogError("Languages failed: " + error));
	}
	#endregion

	#region House manager
	public SaveState SaveState { get { return houseManager.SaveState; } set { houseManager.SaveState = value; } }
	public SaveState SoldSaveState { get { return houseManager.SoldSaveState; } set { houseManager.SoldSaveState = value; } }
	public List<Vector3> SaveStatesID { get { return houseManager.SaveStatesID; } set { houseManager.SaveStatesID = value; } }
	public List<Vector2> VisitedHouses { get { return houseManager.VisitedHouses; } set { houseManager.VisitedHouses = value; } }
	public List<Vector4> VisitedSeeds { get { return houseManager.VisitedSeeds; } set { houseManager.VisitedSeeds = value; } }
	public Vector2 LastHouseViewed { get { return houseManager.LastHouseViewed; } set { houseManager.LastHouseViewed = value; } }
	public bool Owned { get { return houseManager.Owned; } set { houseManager.Owned = value; } }
	public bool DebugHouse { get { return houseManager.DebugHouse; } set { houseManager.DebugHouse = value; } }

	public void HouseManagerBuy(int houseID) { houseManager.Buy(houseID); }
	public bool HouseManagerListHouse(int houseIndex, int neighborhoodIndex) { return houseManager.ListHouse(houseIndex, neighborhoodIndex); }
	public bool HouseManagerStopListingHouse(int houseIndex, int neighborhoodIndex) { return houseManager.StopListingHouse(houseIndex, neighborhoodIndex); }
	public bool HouseManagerVisitedHouseCollected(int neighborhoodID, int houseID, bool inOverworld = false) { return houseManager.VisitedHouseCollected(neighborhoodID, houseID, inOverworld); }
	public int HouseManagerRetrieveHouseSeed(bool findReno, int neighborhoodID, int houseID, bool clickedOwnedInNeighborhood = false) { return houseManager.RetrieveHouseSeed(findReno, neighborhoodID, houseID, clickedOwnedInNeighborhood); }
	public SaveState HouseManagerSetupStartingHouseRenovations(int neighborhoodID, int houseID, bool exteriorOnly = false, string overrideTemplate = "") { return houseManager.SetupStartingHouseRenovations(neighborhoodID, houseID, exteriorOnly, overrideTemplate); }
	public RenovationType.Size HouseManagerGetRoomSize(string roomType) { return houseManager.GetRoomSize(roomType); }
	public void DetermineCharacteristics(List<Sprite> sprites, List<string> characteristics) { houseManager.DetermineCharacteristics(sprites, characteristics); }
	#endregion

	#region Profile manager
	public void SetLevel() { profileManager.SetLevel(); }
	public int HouseLvl { get { return profileManager.HouseLvl; } set { profileManager.HouseLvl = value; } }
	public int NeighborhoodLvl { get { return profileManager.NeighborhoodLvl; } set { profileManager.NeighborhoodLvl = value; } }
	public bool DoneTutorial { get { return profileManager.DoneTutorial; } set { profileManager.DoneTutorial = value; } }
	public List<string> UnlockedAbilities { get { return profileManager.UnlockedAbilities; } set { profileManager.UnlockedAbilities = value; } }
	public List<int> NextLevel { get { return profileManager.NextLevel; } set { profileManager.NextLevel = value; } }
	public ulong LargestCapital { get { return profileManager.LargestCapital; } set { profileManager.LargestCapital = value; } }
	public ulong LifeTimeEarnings { get { return profileManager.LifeTimeEarnings; } set { profileManager.LifeTimeEarnings = value; } }
	public int NumHousesFlipped { get { return profileManager.NumHousesFlipped; } set { profileManager.NumHousesFlipped = value; } }
	public int HighestHouseValue { get { return profileManager.HighestHouseValue; } set { profileManager.HighestHouseValue = value; } }
	public int LargestPercentProfit { get { return profileManager.LargestPercentProfit; } set { profileManager.LargestPercentProfit = value; } }
	public int LargestProfit { get { return profileManager.LargestProfit; } set { profileManager.LargestProfit = value; } }
	public int NumFriendsHelped { get { return profileManager.NumFriendsHelped; } set { profileManager.NumFriendsHelped = value; } }
	public int NumDonationConsults { get { return profileManager.NumDonationConsults; } set { profileManager.NumDonationConsults = value; } }
	public ulong LifeTimeSoft { get { return profileManager.LifeTimeSoft; } set { profileManager.LifeTimeSoft = value; } }
	public List<string> LandmarksVisited { get { return profileManager.LandmarksVisited; } set { profileManager.LandmarksVisited = value; } }
	public List<string> StylesBought { get { return profileManager.StylesBought; } set { profileManager.StylesBought = value; } }
	public int PitfallsFortuneFound { get { return profileManager.PitfallsFortuneFound; } set { profileManager.PitfallsFortuneFound = value; } }
	public int PitfallsFortuneFixed { get { return profileManager.PitfallsFortuneFixed; } set { profileManager.PitfallsFortuneFixed = value; } }
	public int OpenHousesVisited { get { return profileManager.OpenHousesVisited; } set { profileManager.OpenHousesVisited = value; } }
	public List<Vector2> SoldList { get { return profileManager.SoldList; } set { profileManager.SoldList = value; } }
	public List<Vector3> AvailableHouses { get { return profileManager.AvailableHouses; } set { profileManager.AvailableHouses = value; } }

	// Counts one more open house visited; true when that earned an achievement (which saves).
	public bool OpenHousesVisitedWithCheck(int openHousesVisited)
	{
		OpenHousesVisited = openHousesVisited;
		return AchievementManagerCheckAchievements("OPNV0");
	}
	#endregion

	#region Missions, achievements, gifts
	public MissionProgress Mission { get { return missionManager.Mission; } set { missionManager.Mission = value; } }
	public void MissionManagerSetup() { missionManager.Setup(); }
	public void MissionManagerGenerateDailyMissions(ulong rollOver, bool testing = false) { missionManager.StartCoroutine(missionManager.GenerateDailyMissions(rollOver, testing)); }
	public void MissionManagerCheckMissionProgress(MissionManager.Triggers trigger, string skill = "", float progress = 0f, float progress2 = 0f) { missionManager.StartCoroutine(missionManager.CheckMissionProgress(trigger, skill, progress, progress2)); }
	public List<MissionDaily> MissionManagerGetAllDailyMission() { return missionManager.CurrentDailyMissions; }
	public Mission MissionManagerCurrentCityUnlockMission() { return missionManager.CurrentCityUnlockMission; }

	public List<string> Achievements { get { return achievementManager.Achievements; } set { achievementManager.Achievements = value; } }
	public bool AchievementManagerCheckAchievements(string type, int num = 0, string str = "") { return achievementManager.CheckAchievements(type, num, str); }
	public bool AchievementManagerProgressTowardsAchievement(Achievement achievement, out ulong progress) { return achievementManager.ProgressTowardsAchievement(achievement, out progress); }

	public DailyGift[] CurrentDailyGifts { get { return giftManager.CurrentDailyGifts; } }
	#endregion

	#region Renovation and appraisal
	public void RenovationManagerSetRenovation(int room, CollectionToolUIScript.CollectionType type, int set, int id, int cost, int softCost, int timer, int consultationIndex, int consultationCollectionIndex, bool isBonus, int overrideSlot, bool isStaging) { RenovationManagerInstance.SetRenovation(room, type, set, id, cost, softCost, timer, consultationIndex, consultationCollectionIndex, isBonus, overrideSlot, isStaging); }
	public void RenovationManagerCancelRenovation(int index) { RenovationManagerInstance.CancelRenovation(index); }
	public void RenovationManagerRushRenovation(int index, bool free) { RenovationManagerInstance.RushRenovation(index, free); }
	public void RenovationManagerAdRushRenovation(int index) { RenovationManagerInstance.AdRushRenovation(index); }
	public int RenovationManagerGetRequiredExp(string abilityID, out int levelNeeded) { return RenovationManagerInstance.GetRequiredExp(abilityID, out levelNeeded); }
	public void HouseRushRenovationRush(int index) { RenovationManagerInstance.HouseRushRenovationRush(index); }
	public void RenovationsCheck() { RenovationManagerInstance.RenovationsCheck(); }

	public float AppraiseManagerGetRenoPrice(string requiredUnlockedID, RenovationType.Size size, string renoCapability, string material) { return appraiseManager.GetRenoPrice(requiredUnlockedID, size, renoCapability, material); }
	public RCToBCRow AppraiseManagerGetRenoPreferences(RenovationType.Size size, string renoCapability, string material) { return appraiseManager.GetRenoPreferences(size, renoCapability, material); }
	public List<RCToBCRow> AppraiseManagerGetRenoPreferencesForRoom(int roomTypeID, out List<bool> highlighted) { return appraiseManager.GetRenoPreferencesForRoom(roomTypeID, out highlighted); }
	public void AppraiseManagerGetRenoSoftPrice(RenovationType.Size size, string requiredUnlockedID, out int softPrice, out int softBasePrice, bool isStaging = false, List<string> unlockedAbilities = null) { appraiseManager.GetRenoSoftPrice(size, requiredUnlockedID, out softPrice, out softBasePrice, isStaging, unlockedAbilities); }
	public void AppraiseManagerGetRenoTime(RenovationType.Size size, string requiredUnlockedID, out int timer, List<string> unlockedAbilities = null) { appraiseManager.GetRenoTime(size, requiredUnlockedID, out timer, unlockedAbilities); }
	public int AppraiseManagerGetRenoBlood(ulong deadline) { return appraiseManager.GetRenoBlood(deadline); }
	public void AppraiseManagerGetRoomValue(List<RCToBCRow> collections, List<bool> staging, out int value) { appraiseManager.GetRoomValue(collections, staging, out value); }
	public int AppraiseManagerAppraise(float[] score, RenovationType.Size size, string renoCapability, string material, SaveState saveState,
		Offer.FamilySizeCharacteristic familySize, Offer.JobCharacteristic job, Offer.LifeStyleCharacteristic lifeStyle1, Offer.LifeStyleCharacteristic lifeStyle2,
		Offer.AestheticsCharacteristic aesthetics, bool hasBonus, bool isStaging)
	{
		return appraiseManager.Appraise(score, size, renoCapability, material, saveState, familySize, job, lifeStyle1, lifeStyle2, aesthetics, hasBonus, isStaging);
	}
	public float AppraiseManagerGetCurrentMarketIndex(int neighborhoodID) { return appraiseManager.GetCurrentMarketIndex(neighborhoodID); }
	public float AppraiseManagerGetCurrentMarketFrequency(int neighborhoodID) { return appraiseManager.GetCurrentMarketFrequency(neighborhoodID); }
	#endregion

	#region Assets
	public bool GetMetaData(string rawName, out MetaData metaData) { return assetManager.GetMetaData(rawName, out metaData); }
	public bool GetMetaDataType(string rawName, out MetaDataType metaDataType, int collectionNum, RenovationType.Size size, ref int skipNum) { return assetManager.GetMetaDataType(rawName, out metaDataType, collectionNum, size, ref skipNum); }
	public bool GetMetaDataProp(string rawName, out MetaDataPropRow prop) { return assetManager.GetMetaDataProp(rawName, out prop); }
	public bool GetMaps(string rawName, out GameObject go) { return assetManager.GetMaps(rawName, out go); }
	public bool GetLots(string rawName, out GameObject go) { return assetManager.GetLots(rawName, out go); }
	public bool GetFloorTiles(string name, out GameObject go) { return assetManager.GetFloorTiles(name, out go); }
	public bool GetFurnitures(string rawName, out GameObject go) { return assetManager.GetFurnitures(rawName, out go); }
	public bool GetWalls(string rawName, out GameObject go) { return assetManager.GetWalls(rawName, out go); }
	public bool GetMaterials(string rawName, out GameObject go) { return assetManager.GetMaterials(rawName, out go); }
	public bool GetMaterials(string rawName, out Material mat) { return assetManager.GetMaterials(rawName, out mat); }
	public bool GetTechTreeIcons(string rawName, out Sprite sprite) { return assetManager.GetTechTreeIcons(rawName, out sprite); }
	public bool GetHouseRushImages(string rawName, out Sprite sprite) { return assetManager.GetHouseRushImages(rawName, out sprite); }
	public bool GetPostcards(string rawName, out Sprite sprite) { return assetManager.GetPostcards(rawName, out sprite); }
	public bool GetWorldMaps(string rawName, out GameObject go) { return assetManager.GetWorldMaps(rawName, out go); }
	public bool GetCityFanfares(string rawName, out GameObject go) { return assetManager.GetCityFanfares(rawName, out go); }
	public bool GetVoiceOver(string rawName, out AudioClip audio) { return assetManager.GetVoiceOver(rawName, out audio); }

	public List<NewSkillsRow> NewSkillsList { get { return assetManager.NewSkillsList; } }
	public Dictionary<string, int> Templates { get { return assetManager.Templates; } }
	public Dictionary<string, Ability> Abilities { get { return assetManager.Abilities; } set { assetManager.Abilities = value; } }
	public List<string> CityNames { get { return assetManager.CityNames; } }
	public Dictionary<string, City> Cities { get { return assetManager.Cities; } }
	public Dictionary<string, int> NeighborhoodNames { get { return assetManager.NeighborhoodNames; } }
	public Dictionary<int, Neighborhood> Neighborhoods { get { return assetManager.Neighborhoods; } }
	public Dictionary<string, int> Lots { get { return assetManager.Lots; } }
	public Dictionary<string, int> Maps { get { return assetManager.Maps; } }
	public Dictionary<string, int> FloorTiles { get { return assetManager.FloorTiles; } }
	public Dictionary<string, int> Furniture { get { return assetManager.Furniture; } }
	public Dictionary<string, int> Walls { get { return assetManager.Walls; } }
	public Dictionary<string, int> Materials { get { return assetManager.Materials; } }
	public Dictionary<string, Sprite> Emojis { get { return assetManager.Emojis; } }
	public Dictionary<string, Sprite> Avatars { get { return assetManager.Avatars; } }
	public List<ulong> CapitalProgressThresholdList { get { return assetManager.CapitalProgressThresholdList; } }
	public string[] FamilyNames { get { return familyNamePool; } }
	#endregion
}
