using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class ManagerUIScript : MonoBehaviour{

   //Property
   public FriendsListUIScript FriendsListUI{
      get { return friendsListUIScript; }
   }

   public Dictionary<string, CapitalProgressionRow> CapitalProgressionTable{
      get { return capitalProgressionTable; }
      set { capitalProgressionTable = value; }
   }

   //UI
   public 

   GameObject[] stars = new GameObject[3];
   Dictionary<string, CapitalProgressionRow> capitalProgressionTable = new Dictionary<string, CapitalProgressionRow>();
   List<string> levelUpIDs = new List<string>();

   Queue<Action> actionQueue = new Queue<Action>();
   Queue<FanfareData> fanfareDataQueue = new Queue<FanfareData>();

   //UI flags
   public const int FLAG_UI_OPTIONS = 1;
   public const int FLAG_UI_STORE = FLAG_UI_OPTIONS << 1;
   public const int FLAG_UI_TECHTREE = FLAG_UI_STORE << 1;
   public const int FLAG_UI_CHECKLIST = FLAG_UI_TECHTREE << 1;
   public const int FLAG_UI_MISSION = FLAG_UI_CHECKLIST << 1;
   public const int FLAG_UI_REQUESTNOTIFICATION = FLAG_UI_MISSION << 1;

   int uiFlags = 0;
   //

   public static ManagerUIScript S;
   public Action continueCallback;

   public GameObject menu;
   
   public GameObject inGameLoadingScreen;
   public Image inGameLoadingScreenProgressBar;
   public HFTextUIHelper inGameLoadingScreenProgressText;

   public FanfareUIScript fanfare;
   public FanfareUIScript videoFanfare;
   public FanfareUIScript capitalFanfare;


   public GameObject blocker;
   public OptionMenuUIScript optionsMenuUIScript;
   public HFAnimUIObjectScript optionsMenuAnimUIObjectScript;
   public FriendsListUIScript friendsListUIScript;
   public PlayerStatsUIScript playerStatsUIScript;
   public TechTreeUIScript techTreeUIScript;
   public HFAnimUIObjectScript techTreeAnimUIScript;
   public StoreUIScript_NoneDev storeUIScript;
   public CitySelectUIScript citySelectUIScript;
   public ChecklistCardsMenuUIScript checklistMenuUIScript;
   public HFAnimUIObjectScript checklistMenuAnimUIScript;
   public MissionMenuUIScript missionMenuUIScript;
   public HFAnimUIObjectScript missionMenuAnimUIScript;
   public ConfirmRenovationUIScript confirmRenovationUIScript;
   public CurrencyUIScript currencyUIScript;
   public GameObject notificationsPermissionRequest;

   public GameObject storeIcon;
   public GameObject storeImageIcon;
   public GameObject storeCloseIcon;
   public Button     currencyHeartsButton;
   public Button     currencySweatButton;
   public Button     currencyWorkersButton;
   public GameObject socialButton;
   public GameObject facebookConnectIcon;
   public GameObject achievementsNotification;
   public GameObject missionButton;
   public GameObject checkListButton;
   public Button checkListButtonButton;
   public GameObject checkListButtonChecklistIcon;
   public GameObject checkListButtonBuyHouseIcon;
   public GameObject checkListButtonOffersIcon;
   public GameObject nextOfferNotification;
   public GameObject starsPanel;
   public GameObject guidePanel;
   public GameObject guideWarningPanel;
   public GameObject guideNeedSkillPanel;
   public GameObject guideLostConnectionPanel;
   public GameObject guideMaintenancePanel;
   public GameObject guideErrorPanel;
   public GameObject guideLoginFacebookPanel;
   public GameObject guidePanelWarningBackButton;
   public GameObject guidePanelWarningStorePanel;
   public Button guidePanelStoreButton;
   public Button guidePanelErrorTryAgainButton;
   public Button guidePanelErrorCancelButton;
   public Button guidePanelFacebookLoginButton;
   public Button guidePanelFacebookCancelButton;
   public GameObject guidePanelMaintenanceTryAgainButton;
   public GameObject guidePanelMaintenanceCancelButton;
   public HFTextUIHelper guidePanelTitle;
   public HFTextUIHelper guidePanelText;
   public HFTextUIHelper guidePanelHint;
   public HFTextUIHelper guidePanelMaintenanceMessage;
   public HFTextUIHelper guidePanelErrorTitle;
   public HFTextUIHelper guidePanelErrorMessage;
   public HFTextUIHelper guidePanelSkillName;
   public HFTextUIHelper guidePanelLevel;
   public HFTextUIHelper guidePanelLostConnectionHintText;
   public Image guidePanelIcon;
   public Image guideSkillIcon;
   public Image guidePanelExp;
   
   //main camera
   Canvas hudCanvas;
   Camera mainCamera;

   //loading screen
   bool isLogin;
   bool isMarketIndexLoaded;
   bool isProfileLoaded;
   bool isFriendsLoaded;
   bool isTimeLoaded;
   
	//Friend
	bool isConnectedToFacebook;

   //checklist
   bool setupChecklist;

   //flag
   bool showingFanfare = false;

   //show open house
   int showOpenHouseIndex = 0;

   //check checklist logo
   float timerTime;

   bool buttonPushed = false;

   public enum GuidePanelAdditionalAction{
      none = 0,
      more = 1,
      restart = 2,
      update = 3,
      loginGameCenter = 4
   }
   
   void Awake()
   {
      Init();
   }

   void Start()
   {
      hudCanvas = gameObject.GetComponent<Canvas>();
      HideInGameLoadingScreen(true);
      HidePlayerStats(true);
      HideStoreMenu(true);
      HideUI(true);
      UpdateCapitalProgression(false);
   }
   
   void Update()
   {
      timerTime += Time.deltaTime;

      if(timerTime >= 1.0f){
         timerTime = 0f;
         if(ManagerScript.S.SaveState != null){
            if(ManagerScript.S.SaveState.HouseOwned.x > -1){
               if(ManagerScript.S.SaveState.IsSelling){
                  if(!nextOfferNotification.gameObject.activeSelf){
                     nextOfferNotification.gameObject.SetActive(true);
                     starsPanel.gameObject.SetActive(false);
                     checkListButtonChecklistIcon.SetActive(false);
                     checkListButtonBuyHouseIcon.SetActive(false);
                     checkListButtonOffersIcon.SetActive(true);
                  }
                  nextOfferNotification.SetActive(ManagerScript.S.SaveState.Offers.Count > 0 ? true : false);
               }else{
                  if(nextOfferNotification.gameObject.activeSelf){
                     nextOfferNotification.gameObject.SetActive(false);
                     checkListButtonChecklistIcon.SetActive(true);
                     checkListButtonBuyHouseIcon.SetActive(false);
                     checkListButtonOffersIcon.SetActive(false);
                  }
                  if(!starsPanel.gameObject.activeSelf){
                     starsPanel.gameObject.SetActive(true);
                     checkListButtonChecklistIcon.SetActive(true);
                     checkListButtonBuyHouseIcon.SetActive(false);
                     checkListButtonOffersIcon.SetActive(false);
                     if(!setupChecklist){
                        checklistMenuUIScript.Setup();
                        setupChecklist = true;
                     }
                  }
               }       
            }else{
               if(!checkListButtonBuyHouseIcon.activeSelf){
                  nextOfferNotification.gameObject.SetActive(false);
                  checkListButtonChecklistIcon.SetActive(false);
                  checkListButtonBuyHouseIcon.SetActive(true);
                  checkListButtonOffersIcon.SetActive(false);
               }
               if(starsPanel.gameObject.activeSelf){
                  starsPanel.gameObject.SetActive(false);
                  setupChecklist = false;
               }
            }
         }else{
            if(nextOfferNotification.gameObject.activeSelf){
               nextOfferNotification.gameObject.SetActive(false);
               checkListButtonChecklistIcon.SetActive(false);
               checkListButtonBuyHouseIcon.SetActive(true);
               checkListButtonOffersIcon.SetActive(false);
            }
            if(starsPanel.gameObject.activeSelf){
               starsPanel.gameObject.SetActive(false);
               setupChecklist = false;
            }
         }

         if(actionQueue.Count > 0 && !showingFanfare && !ManagerScript.S.RenovationManagerInstance.ShowVideo)
         {
            Action action = actionQueue.Dequeue();
            action();
         }else if(fanfareDataQueue.Count > 0 && !showingFanfare)
         {
            showingFanfare = true;
            FanfareData data = fanfareDataQueue.Dequeue();
            switch(data.type)
            {
               //normal
               case FanfareData.FanfareType.NORMAL:
                  Debug.Log(DebugInfo.ColorString("Normal fanfare", Color.cyan));
                  StartCoroutine(DoShowFanfare(data));
                  break;
               //video
               case FanfareData.FanfareType.VIDEO:
                  Debug.Log(DebugInfo.ColorString("Show video fanfare", Color.blue));
                  StartCoroutine(DoShowFanfare(data));
                  break;
               //capital
               case FanfareData.FanfareType.CAPITAL:
                  capitalFanfare.ShowFanfare(data.fanfareSprite, data.fanfareSprite2, data.value, data.value2, data.fanfareTitleText);
                  break;
            }
         }
         //检查CapitalProgression的图标是否存在
         if(currencyUIScript.capitalProgressionIcon.sprite == null || currencyUIScript.capitalProgressionIcon.sprite.name.ToLower() == "none"){
            currencyUIScript.UpdateCapitalProgression(false);
         }
      }
   }

   public void Init()
   {
      S = this; 
   }

   IEnumerator DoShowFanfare(FanfareData data)
   {
      switch(data.type)
      {
         case FanfareData.FanfareType.NORMAL:
            fanfare.ShowFanfare(data.fanfareSprite, data.fanfareBodyText, data.fanfareTitleText, data.fanfareShowChipJo, data.fanfareSound, data.fanfareShowClose, data.fanfareCallback);
            break;
         case FanfareData.FanfareType.VIDEO:
            GameUIScript.S.Cancel();
            videoFanfare.ShowFanfare(data.fanfareSprite, data.fanfareBodyText, data.fanfareTitleText, data.fanfareShowChipJo, data.fanfareSound, data.fanfareShowClose, data.fanfareCallback);
            break;
      }
      yield return null;
   }

   public void PutCurrencyToFront(bool placeInFront, Transform target, bool disableStoreButton=false, bool disableWorkersButton=false){

      if(disableStoreButton){
         storeIcon.SetActive(false);
         currencyHeartsButton.interactable = false;
         currencyWorkersButton.interactable = false;
         currencySweatButton.interactable = false;
         if(disableWorkersButton){
            currencyWorkersButton.transform.parent.gameObject.SetActive(false);
         }
      }else{
         currencyWorkersButton.transform.parent.gameObject.SetActive(true);
         storeIcon.SetActive(true);                    
         currencyHeartsButton.interactable = true;
         currencyWorkersButton.interactable = true;
         currencySweatButton.interactable = true;
      }      
   }

   public void HideHUD(bool hide)
   {
      GetComponent<Canvas>().enabled = !hide;         
   }

   public void HideMenuButton(bool hide)
   {
   }

   public void HideHouseSelectionButton(bool hide)
   {
      if(hide){
         socialButton.GetComponent<HFAnimUIObjectScript>().gameObject.SetActive(false);
      }else{
         socialButton.GetComponent<HFAnimUIObjectScript>().gameObject.SetActive(true);
      }
      
   }

   public void HideMissionButton(bool hide)
   {
      if(hide){
         missionButton.GetComponent<HFAnimUIObjectScript>().gameObject.SetActive(false);
      }else{
         missionButton.GetComponent<HFAnimUIObjectScript>().gameObject.SetActive(true);
      }
   }

   public void HideCheckListButton(bool hide, bool force=false)
   {
      for(int i=0;i<S.Stars.Length;i++){
         S.Stars[i].transform.Find("Checklist_Star_VFX").gameObject.SetActive(false);
      }

      
      if(GameUIScript.S!=null){
         if(!ManagerScript.S.Owned || ManagerScript.S.VisitingFriend){
            checkListButtonButton.interactable = false;
            if(force){
               checkListButton.SetActive(false);
            }
            return;
         }
      }

      if(OverworldManagerScript.S!=null){
         if(ManagerScript.S.SaveState.HouseOwned.x == -1){
            checkListButtonButton.interactable = false;
            if(force){
               checkListButton.SetActive(!hide);
            }
            return;
         }
      }
      
      checkListButtonButton.interactable = true;
      if(hide){
         checkListButton.SetActive(false);
      }else{
         checkListButton.SetActive(true);
      }
   }

   void HideMenu(bool hide, bool checkIfAnyOpen = false)
   {      
      if(!checkIfAnyOpen || (checkIfAnyOpen && uiFlags == 0)){
         ManagerScript.S.InMenu = !hide;
         menu.SetActive(!hide);
         if (Camera.main.GetComponent<BlurOptimized>() != null)
         {
            Camera.main.GetComponent<BlurOptimized>().enabled = !hide;
         }
         uiFlags = 0;
      }

      if(GameUIScript.S!=null){
         GameUIScript.S.HideHUD(!hide);
         GameUIScript.S.HideUI(!hide);  
      }

   }

   void HideOptionsMenu(bool hide, string panel="Options")
   {

      optionsMenuAnimUIObjectScript.gameObject.SetActive(!hide); 
      if (!hide)
      {
         uiFlags |= FLAG_UI_OPTIONS;
         optionsMenuAnimUIObjectScript.PlayObjectAppearAnim(()=>{
            //done appearing
         }, 0.0f);  
         optionsMenuUIScript.Setup(panel);

      }else
      {
         uiFlags &= ~FLAG_UI_OPTIONS;
      }

      

   }

   public void HideCurrency(bool hide){
      if(!hide){
         
      }
   }

   void HideStoreMenu(bool hide, int position = 0)
   {
      if (Camera.main)
      {
         mainCamera = Camera.main;
      }
      if (mainCamera)
      {
         mainCamera.enabled = hide;
      }

      storeUIScript.gameObject.SetActive(!hide);
      storeImageIcon.SetActive (hide);
      storeCloseIcon.SetActive (!hide);

      if(!hide){
         currencyUIScript.CurrencyUICanvas.sortingOrder = 99;
         storeUIScript.StoreUICanvas.sortingOrder = 98;
      }else{
         currencyUIScript.CurrencyUICanvas.sortingOrder = currencyUIScript.currentSortingOrder;
         storeUIScript.StoreUICanvas.sortingOrder = storeUIScript.defaultSortOrder;
      }

      if (!hide)
      {
         uiFlags |= FLAG_UI_STORE;
         
         // after opening the store -----------------------------------------------

         

         storeUIScript.Setup(position);      
         
         


      }else
      {
         uiFlags &= ~FLAG_UI_STORE;
         
      }
   }

   void HideTechTreeMenu(bool hide)
   {      
      if (!hide)
      {
         uiFlags |= FLAG_UI_TECHTREE;
         
         techTreeUIScript.gameObject.SetActive(!hide);
         techTreeUIScript.Setup(true);
      }else
      {
         uiFlags &= ~FLAG_UI_TECHTREE;
         
         techTreeAnimUIScript.PlayObjectDisappearAnim(()=>{
            techTreeUIScript.gameObject.SetActive(false);
            HideMenu(true);
         }, 3.0f);
      }
   }

   void HideCheckListMenu(bool hide, Action onComplete = null)
   {
      if (!hide)
      {
         uiFlags |= FLAG_UI_CHECKLIST;
         checklistMenuUIScript.gameObject.SetActive(!hide);
         checklistMenuUIScript.Setup();
         if(onComplete != null){
            onComplete();
         }
      }else
      {
         uiFlags &= ~FLAG_UI_CHECKLIST;

         checklistMenuAnimUIScript.PlayObjectDisappearAnim(()=>{
            checklistMenuUIScript.gameObject.SetActive(false);
            HideMenu(true);
            if(onComplete != null){
               onComplete();
            }
         }, 3.0f);
      }
   }

   void HideMissionListMenu(bool hide){
      if(!hide){
         uiFlags |= FLAG_UI_MISSION;
         missionMenuUIScript.gameObject.SetActive(!hide);
         missionMenuUIScript.Setup(true);
      }else{
         uiFlags &= ~FLAG_UI_MISSION;
         missionMenuAnimUIScript.PlayObjectDisappearAnim(()=>{
            missionMenuUIScript.gameObject.SetActive(false);
            HideMenu(true);
         }, 3.0f);
      }
   }

   public void HideRequestNotificationsMenu(bool hide){
      if(hide){
         uiFlags &= ~FLAG_UI_REQUESTNOTIFICATION;
         notificationsPermissionRequest.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{
            notificationsPermissionRequest.SetActive(false);
         }, 0.5f);
      }else{
         uiFlags |= FLAG_UI_REQUESTNOTIFICATION;
         notificationsPermissionRequest.SetActive(true);
         notificationsPermissionRequest.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=>{

         }, 0.5f);
         
      }
   }



   void ShowSkillTree(bool showSkillTree)
   {
      techTreeUIScript.ShowTechTree(showSkillTree);
   }

   void HidePlayerStats(bool hide)
   {
   }

   public void HideMissionNotification(bool hide){
      missionMenuUIScript.HideNotificationIcon(hide);
   }


	public void ShowFortunePitfall(int renovationID, string eventID)
	{

      if(!confirmRenovationUIScript.transform.parent.parent.gameObject.activeSelf){
		   confirmRenovationUIScript.Setup(renovationID, eventID, (eventID.Substring(0, 1) == "P") ? true : false);
      }
	}

	public void HideInGameLoadingScreen(bool hide, bool noAnim = false)
	{

      if(inGameLoadingScreen != null){
   		if (!hide)
   		{
		      inGameLoadingScreenProgressBar.fillAmount = 0.0f;
		      inGameLoadingScreenProgressText.text = "0%";
         inGameLoadingScreen.SetActive(!hide);	

         if(noAnim){
            if(!inGameLoadingScreen.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MoveIn")){
               inGameLoadingScreen.GetComponent<Animator>().Play("Idle");
            }
         }else{
            inGameLoadingScreen.GetComponent<Animator>().Play("MoveIn");  
         }
		   
		  
		}else
		{
         inGameLoadingScreen.GetComponent<Animator>().Play("MoveOut");
		}      
      }

	} 

	public void EnqueueAction(Action action)
	{
		actionQueue.Enqueue(action);
		       
  	}

  	public void ShowFanfare(Sprite icon, string bodyText, string titleText = "Congratulations!", bool showChipAndJoe = false, AudioManager.UISoundType sound = AudioManager.UISoundType.FANFARE_GENERIC_01, Action callback = null)
  	   {
     		FanfareData data = new FanfareData();
               data.type = FanfareData.FanfareType.NORMAL;
               data.fanfareSprite = icon;
               data.fanfareBodyText = bodyText;
               data.fanfareTitleText = titleText;
               data.fanfareShowChipJo = showChipAndJoe;
               data.fanfareShowClose = true;
               if(callback == null)
     		   {
     			   data.fanfareCallback = ()=>{};
               }else
               {
                     data.fanfareCallback = callback;
               }
     		   data.fanfareSound = sound;
     		   fanfareDataQueue.Enqueue(data);
          }

   public void ShowVideoFanFare(Sprite icon, Action continueCallback, string bodyText, string titleText = "Congratulations!")
   {
     		FanfareData data = new FanfareData();
     		   data.type = FanfareData.FanfareType.VIDEO;
     		   data.fanfareSprite = icon;
     		   data.fanfareBodyText = bodyText;
     		   data.fanfareTitleText = titleText;
     		   data.fanfareShowChipJo = true;
     		   data.fanfareShowClose = true;
     		   data.fanfareCallback += continueCallback;
     		   data.fanfareSound = AudioManager.UISoundType.FANFARE_GENERIC_01;
     		   fanfareDataQueue.Enqueue(data);
   }


   public void ShowCapitalProgressionFanfare(Sprite current, Sprite updated, ulong lastValue, ulong updatedValue, string text, Action continueCallback=null)
   {
     		FanfareData data = new FanfareData();
            data.type = FanfareData.FanfareType.CAPITAL;
            data.fanfareSprite = current;
            data.fanfareSprite2 = updated;
            data.fanfareTitleText = text;
            data.value = lastValue;
            data.value2 = updatedValue;
            data.fanfareCallback += continueCallback;
            data.fanfareSound = AudioManager.UISoundType.FANFARE_GENERIC_01;
            fanfareDataQueue.Enqueue(data);

   }

  	public void CallContinueCallback()
  	{
     Debug.Log(DebugInfo.ColorString("CallContinueCallback clicked", Color.magenta));
     		if(continueCallback != null)
     		{
                    Debug.Log(DebugInfo.ColorString("CallContinueCallback Invoked", Color.magenta));
     			continueCallback();
     			continueCallback = null;
     		}
  	}

   public void HideFanfare()
   {
        fanfare.HideFanfare();
        videoFanfare.HideFanfare();
        capitalFanfare.HideFanfare();
        showingFanfare = false;
   }

   public void ShowGuidePurchasePanel(string productName="currencies", string skill="", GuidePanelAdditionalAction action=GuidePanelAdditionalAction.none, int currencyMissing=0){
      guidePanel.gameObject.SetActive(true);
      hudCanvas.enabled = true;
      guidePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=>{}, 0.0f);

      switch(productName){
         case "Sweat":
            guideWarningPanel.SetActive(true);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(false);
            guidePanelTitle.text = GameTextManager._instance.GetText("oopsHeader", GameTextManager.GameTextType.game, "Oops!");
            guidePanelIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Store Icons/icons_featured_tears");
            guidePanelText.text = GameTextManager._instance.GetText("oopsDescription", GameTextManager.GameTextType.game, "Not enough Elbow Grease.");
            guidePanelHint.text = GameTextManager._instance.GetText("buyMoreElbowGrease", GameTextManager.GameTextType.game, "Buy the missing") + " " + currencyMissing.ToString() + " " +  GameTextManager._instance.GetText("elbowGrease", GameTextManager.GameTextType.game, "Elbow Grease") + "?";
            guidePanelWarningStorePanel.SetActive(true);
            guidePanelWarningBackButton.SetActive(false);
            guidePanelStoreButton.onClick.RemoveAllListeners();
            guidePanelStoreButton.onClick.AddListener(()=>{
               HideGuidePurchasePanel();
               ToggleStore(2);
            });
         break;
         case "Capital":
            guideWarningPanel.SetActive(true);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(false);
            guidePanelTitle.text = GameTextManager._instance.GetText("oopsHeader", GameTextManager.GameTextType.game, "Oops!");
            guidePanelIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_capital");
            guidePanelText.text = GameTextManager._instance.GetText("notEnoughCapital", GameTextManager.GameTextType.game, "Not enough Capital!");
            guidePanelHint.text = GameTextManager._instance.GetText("renovateOrList", GameTextManager.GameTextType.game, "Choose another renovation or list your house.");
            guidePanelWarningStorePanel.SetActive(false);
            guidePanelWarningBackButton.SetActive(true);
         break;
         case "Workers":
            guideWarningPanel.SetActive(true);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(false);
            guidePanelTitle.text = GameTextManager._instance.GetText("noMoreContractorsHeader", GameTextManager.GameTextType.game, "No more Contractors!");
            guidePanelIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_workers_2_360");
            if(ManagerScript.S.Deadlines.Count < 7){
               guidePanelText.text = GameTextManager._instance.GetText("noMoreContractorsDescription", GameTextManager.GameTextType.game, "Your Contractors are all busy.");
               guidePanelHint.text = GameTextManager._instance.GetText("hireContractor", GameTextManager.GameTextType.game, "Hire another Contractor?");            
               guidePanelWarningStorePanel.SetActive(true);
               guidePanelWarningBackButton.SetActive(false);
               guidePanelStoreButton.onClick.RemoveAllListeners();
               guidePanelStoreButton.onClick.AddListener(()=>{
                  HideGuidePurchasePanel();
                  ToggleStore(0);
               });
            }else{
               guidePanelText.text = GameTextManager._instance.GetText("contractorOccupied", GameTextManager.GameTextType.game, "Your Contractor team is occupied.");
               guidePanelHint.text = string.Empty;
               guidePanelWarningStorePanel.SetActive(false);
               guidePanelWarningBackButton.SetActive(false);
            }
            
         break;
         case "Blood":
            guideWarningPanel.SetActive(true);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(false);
            guidePanelTitle.text = GameTextManager._instance.GetText("missingHearts", GameTextManager.GameTextType.game, "You're missing Hearts!");
            guidePanelIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty");
            guidePanelText.text = GameTextManager._instance.GetText("needMoreHearts", GameTextManager.GameTextType.game, "You need more Hearts.");
            guidePanelHint.text = GameTextManager._instance.GetText("buyMoreElbowGrease", GameTextManager.GameTextType.game, "Buy the missing") + " " + currencyMissing.ToString() + " " +  GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts") + "?";
            guidePanelWarningStorePanel.SetActive(true);
            guidePanelWarningBackButton.SetActive(false);
            guidePanelStoreButton.onClick.RemoveAllListeners();
            guidePanelStoreButton.onClick.AddListener(()=>{
               HideGuidePurchasePanel();
               ToggleStore(1);
            });
         break;
         case "Skill":
            guideWarningPanel.SetActive(false);
            guideNeedSkillPanel.SetActive(true);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(false);
            Sprite sprite = null;
            ManagerScript.S.GetTechTreeIcons(skill.Substring(0, 5), out sprite);
            guideSkillIcon.sprite = sprite;
            int abilityIndex = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(skill.Substring(0, 5)));
            int level = 0;
            if(abilityIndex > -1)
            {
               level = int.Parse(ManagerScript.S.UnlockedAbilities[abilityIndex].Substring(5, 3));
               int nextLevel= ManagerScript.S.NextLevel[abilityIndex];
               int expNeeded = 0;
               Ability abilityData = null;
               bool success = ManagerScript.S.Abilities.TryGetValue(ManagerScript.S.UnlockedAbilities[abilityIndex], out abilityData);
               if(success)
               {
                  int finalLevel = level + 3 * (abilityData.Tier - 1);
                  if(finalLevel > ManagerScript.S.TableLevelExp.Keys.Count - 1)
                     finalLevel = ManagerScript.S.TableLevelExp.Keys.Count - 1;
                  expNeeded = ManagerScript.S.TableLevelExp[finalLevel].ExpNeeded;
               }
               guidePanelExp.fillAmount = 1.0f - ((float)nextLevel / expNeeded);
               guidePanelLevel.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " " + int.Parse(skill.Substring(5,3));
            }else
            {
               guidePanelExp.fillAmount = 0.0f;
               guidePanelLevel.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " " + 0;
            }
            guidePanelSkillName.text = ManagerScript.S.Abilities[skill.Substring(0, 5) + "000"].AbilityName;
         break;
         case "Disconnect":
            guideWarningPanel.SetActive(false);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(true);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(false);
            if(skill != string.Empty){
               guidePanelLostConnectionHintText.text = GameTextManager._instance.GetText("lostConnectionDescription", GameTextManager.GameTextType.game, "Connection with our server is lost. Please check your connection and try again.") + " (Code " + skill + ")";
            }else{
               guidePanelLostConnectionHintText.text = GameTextManager._instance.GetText("lostConnectionDescription", GameTextManager.GameTextType.game, "Connection with our server is lost. Please check your connection and try again.");
            }
         break;
         case "Maintenance":
            guideWarningPanel.SetActive(false);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(true);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(false);
            guidePanelMaintenanceMessage.text = skill;
            if(action == GuidePanelAdditionalAction.more){
               guidePanelMaintenanceTryAgainButton.SetActive(false);
               guidePanelMaintenanceCancelButton.SetActive(false);
            }
         break;
         case "Error":
            guideWarningPanel.SetActive(false);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(true);
            guideLoginFacebookPanel.SetActive(false);
            guidePanelErrorTitle.text = "Error";
            string[] description = skill.Split(new char[]{'|'});
            guidePanelErrorMessage.text = description[0];
            if(description.Length > 1){
               guidePanelErrorTitle.text = description[1];
            }  

            guidePanelErrorTryAgainButton.onClick.RemoveAllListeners();
            guidePanelErrorCancelButton.onClick.RemoveAllListeners();
            if(action == GuidePanelAdditionalAction.none){
               guidePanelErrorTryAgainButton.onClick.AddListener(()=>{
                  HideGuidePurchasePanel();
               }); 
               guidePanelErrorCancelButton.onClick.AddListener(()=>{
                  HideGuidePurchasePanel();
               }); 
            }else if(action == GuidePanelAdditionalAction.update){
               guidePanelErrorTryAgainButton.onClick.AddListener(()=>{
                  #if UNITY_ANDROID
                     Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
                  #endif
                  #if UNITY_IPHONE
                     Application.OpenURL("https://itunes.apple.com/app/idYOUR_APPLE_APP_ID");
                     #endif
                  ManagerScript.S.ChangeScene("");
               }); 
               guidePanelErrorCancelButton.onClick.AddListener(()=>{
                  #if UNITY_ANDROID
                     Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
                  #endif
                  #if UNITY_IPHONE
                     Application.OpenURL("https://itunes.apple.com/app/idYOUR_APPLE_APP_ID");
                     #endif
                  ManagerScript.S.ChangeScene("");
               });     
            }else if(action == GuidePanelAdditionalAction.restart){
               guidePanelErrorTryAgainButton.onClick.AddListener(()=>{
                  ManagerScript.S.ChangeScene("");
               }); 
               guidePanelErrorCancelButton.onClick.AddListener(()=>{
                  ManagerScript.S.ChangeScene("");
               });
            }else if(action == GuidePanelAdditionalAction.loginGameCenter){
               guidePanelErrorTryAgainButton.onClick.AddListener(()=>{
                   CloudStorageDataManager.LoginWithGameCenter(
                      () =>
                      {

                      },
                      error =>
                      {
                          
                      }
                      );
               }); 
               guidePanelErrorCancelButton.onClick.AddListener(()=>{
                   CloudStorageDataManager.LoginWithGameCenter(
                      () =>
                      {

                      },
                      error =>
                      {
                          
                      }
                      );
               });     
            }
         break;
         case "Facebook":
            guideWarningPanel.SetActive(false);
            guideNeedSkillPanel.SetActive(false);
            guideLostConnectionPanel.SetActive(false);
            guideMaintenancePanel.SetActive(false);
            guideErrorPanel.SetActive(false);
            guideLoginFacebookPanel.SetActive(true);
            
            guidePanelFacebookLoginButton.onClick.RemoveAllListeners();
            guidePanelFacebookCancelButton.onClick.RemoveAllListeners();
            guidePanelFacebookLoginButton.onClick.AddListener(()=>{
               PlayerPrefs.SetInt("IgnoreFacebook", 0);
               List<string> additionalPermissions = new List<string>();
               additionalPermissions.Add("user_friends");

               CloudStorageDataManager.LoginFacebookOnly(additionalPermissions, 
               true, 
               result => 
               {
                   CloudStorageDataManager.LoginWithFacebook(
                       () => 
                       {
                          S.OptionsMenuStartReset();
                       },
                       error2 => 
                       {
                          Debug.Log("FacebookLoginFailed in popup:" + error2.ToString());
                          Debug.Log(DebugInfo.ColorString("!!!! FacebookLoginFailed in popup " + error2.ToString(), Color.cyan));
                          S.OptionsMenuStartReset();
                       },
                       false
                       );
               },
               error => 
               {
                  Debug.Log("LoginFacebookOnly in popup:" + error.ToString());
                  Debug.Log(DebugInfo.ColorString("!!!! LoginFacebookOnly in popup " + error.ToString(), Color.cyan));
                  S.OptionsMenuStartReset();
               });

               HideGuidePurchasePanel();
            });
            guidePanelFacebookCancelButton.onClick.AddListener(()=>{
               PlayerPrefs.SetInt("IgnoreFacebook", 1);
               S.OptionsMenuStartReset();
               HideGuidePurchasePanel();
            });
         break;
      }
   }


   public void HideGuidePurchasePanel(){
      guidePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{
         guidePanel.gameObject.SetActive(false);
      }, 2.0f);
   }

   //actual use methods

   public void ToggleMenu()
   {
      HideMenu(menu.activeSelf);
   }

   public void ToggleTechTree()
   {
      HideTechTreeMenu(techTreeUIScript.gameObject.activeSelf);
   }

   public void ToggleSkillTree(bool showSkillTree){
      ShowSkillTree(showSkillTree);
   }

   public void TogglePlayerStats()
   {
      HidePlayerStats(playerStatsUIScript.gameObject.activeSelf);
   }

   public void ToggleOptionsMenu(bool social=true)
   {
      if(menu.activeSelf){
         optionsMenuAnimUIObjectScript.PlayObjectDisappearAnim(()=>{
            HideMenu(true);
            ManagerScript.S.InMenu = false;
         }, 2.0f);         
      }else{
         HideMenu(false);
         if(social){
            HideOptionsMenu(false, "Social");   
         }else{
            HideOptionsMenu(false, "Achievements");   
         }
         ManagerScript.S.InMenu = true;   
      }
   }

   IEnumerator DoToggleCheckList(){
      while(GameManagerScript.S == null){
         yield return new WaitForEndOfFrame();
      }
      ToggleCheckList();
   }

   public void ToggleCheckList()
   {
      if(checklistMenuUIScript.gameObject.activeSelf){
         HideCheckListMenu(true);
         ManagerScript.S.InMenu = false;
      }else{
         menu.SetActive(true);
         HideCheckListMenu(false);
         if(checklistMenuUIScript.gameObject.activeSelf){
            ManagerScript.S.InMenu = true;
         }
      }
   }

   public void ToggleMissionList() {
        // Prevent double button pushes!
        if (buttonPushed) return;

        // Flag button as pushed
        buttonPushed = true;

      // If the mission list is open, close it and resume the exterior or overworld scene
      if(missionMenuUIScript.gameObject.activeSelf){
        HideMissionListMenu(true);
        ManagerScript.S.InMenu = false;
      }else{
        // Otherwise, open the missions list and pause scene activity
        menu.SetActive(true);
        HideMissionListMenu(false);
        if(missionMenuUIScript.gameObject.activeSelf){
          ManagerScript.S.InMenu = true;
        }
      }

      // Allow button to maybe be pushed again
      buttonPushed = false;
    }




    public void ToggleSocial()
    {
      if(optionsMenuAnimUIObjectScript.gameObject.activeSelf){
         HideMenu(true);
         optionsMenuAnimUIObjectScript.gameObject.SetActive(false);
         ManagerScript.S.InMenu = false;
      }else{
         menu.SetActive(true);
         HideOptionsMenu(false, "Social");
         ManagerScript.S.InMenu = true;
      }   
    }

    public void ToggleSocialButton(bool interactable)
    {
        socialButton.GetComponent<HFAnimUIObjectScript>().GetUIComponent().GetComponent<Button>().interactable = interactable;
    }


    public void HideUI(bool hide)
    {
        GetComponent<Canvas>().enabled = !hide;  
    }

    public void HideHardCurrency(bool hide)
    {
       currencyUIScript.HideHardCurrency(hide);
    }

    public void HideWorkers(bool hide)
    {
       currencyUIScript.HideWorkers(hide);
    }

    public void HideRushUI()
    {
      if(GameManagerScript.S != null){
         GameManagerScript.S.HideRenovationRushUI();
      }
    }

    public void HideMagnoliaMarketButton()
    {
            storeIcon.SetActive(false);
    }

    public void ShowMagnoliaMarketButton()
    {
            storeIcon.SetActive(true);
    }



    public void ToggleStore(int position = 0)
    {
        if(GameUIScript.S!=null && GameUIScript.S.IsRenovationMenuOpened()){
           GameUIScript.S.Cancel();
        }

        if (storeUIScript.gameObject.activeSelf && position == -1)
        {
           ManagerScript.S.InMenu = false;
           if(GameUIScript.S!=null){
              GameUIScript.S.HideUI(false);
              if(!GameUIScript.S.IsRenovationMenuOpened()){
                 HideMissionButton(false);
                 HideHouseSelectionButton(false);
                 HideCheckListButton(false);
              }else{
                 HideMissionButton(true);
                 HideHouseSelectionButton(true);
                 HideCheckListButton(true);
              }
           }
           if(NeighborhoodManagerScript.S != null){
              NeighborhoodManagerScript.S.HideUI(false);
              HideMissionButton(false);
              HideHouseSelectionButton(false);
              HideCheckListButton(false);
           }else if(OverworldManagerScript.S != null){
              OverworldManagerScript.S.HideUI(false);
              HideMissionButton(false);
              HideHouseSelectionButton(false);
              HideCheckListButton(false);
           }
           bool offerIsShowing = false;
           if(OfferUIScript.S != null){
              offerIsShowing = OfferUIScript.S.offerIsShowing;
           }
           PutCurrencyToFront(false, menu.transform, offerIsShowing);
           HideStoreMenu(true, position);
           HideMenu(true, true);
        }
        else
        {
           if(!storeUIScript.gameObject.activeSelf) 
           {

              ManagerScript.S.InMenu = true;
              if(GameUIScript.S!=null){
                 GameUIScript.S.HideUI(true);
              }
              if(NeighborhoodManagerScript.S != null){
                 NeighborhoodManagerScript.S.HideUI(true);
              }else if(OverworldManagerScript.S != null){
                 OverworldManagerScript.S.HideUI(true);
              }
              menu.SetActive(true);
              HideMissionButton(true);
              HideHouseSelectionButton(true);
              HideCheckListButton(true);   
              PutCurrencyToFront(true, menu.transform);   
           }
           HideStoreMenu(false, position);
        }

    }

    public void Cancel()
    {
        HideOptionsMenu(true);
        HideTechTreeMenu(true);
        HidePlayerStats(true);
        HideCheckListMenu(true);
        HideMissionListMenu(true);
        HideStoreMenu(true);
        HideMenu(true);
    }


    public void GotoNeighborhood(int index)
    {

       citySelectUIScript.QuickGoto(index);   

    }

    public void QuickGoto(int neighborhoodID, int houseID, bool clearUI = true)
    {
       if(clearUI){
          Cancel();
       }
       
       ManagerScript.S.LastHouseViewed = new Vector2(ManagerScript.S.CurrentNeighborhoodID, ManagerScript.S.CurrentHouseID);
       ManagerScript.S.CurrentNeighborhoodID = neighborhoodID;
       ManagerScript.S.CurrentHouseID = houseID;
       if(ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == houseID)
       {
          ManagerScript.S.CurrentTemplate = ManagerScript.S.SaveState.Template;      
       }else{
          ManagerScript.S.CurrentTemplate = ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[neighborhoodID].NeighborhoodCityName].Houses[houseID].HouseTemplateFileName;
       }      
       ManagerScript.S.CurrentCity = ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[neighborhoodID].NeighborhoodCityName].CityName;
       ManagerScript.S.CurrentCityID = Mathf.FloorToInt((neighborhoodID - 1) / 3.0f);
       ManagerScript.S.ChangeScene("House");

    }

    public void QuickGotoRoom(int neighborhoodID, int houseID, int roomID, int type=-1, int set=-1, bool isStaging=false)
    {
       Cancel();

       ManagerScript.S.LastHouseViewed = new Vector2(ManagerScript.S.CurrentNeighborhoodID, ManagerScript.S.CurrentHouseID);
       ManagerScript.S.CurrentNeighborhoodID = neighborhoodID;
       ManagerScript.S.CurrentHouseID = houseID;
       if(ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == houseID)
       {
          ManagerScript.S.CurrentTemplate = ManagerScript.S.SaveState.Template;      
       }else{
          ManagerScript.S.CurrentTemplate = ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[neighborhoodID].NeighborhoodCityName].Houses[houseID].HouseTemplateFileName;
       }      
       ManagerScript.S.ChangeScene("House");

       StartCoroutine(DoQuickGotoRoom(roomID, type, set, isStaging));
    }

    public IEnumerator DoQuickGotoRoom(int roomID, int type, int set, bool isStaging){

       while(GameManagerScript.S == null || !GameManagerScript.S.doneLoading){
          yield return new WaitForSeconds(.1f);
       }

       GameUIScript.S.ToggleLights(true);
       GameUIScript.S.CurrentRoom = roomID;
       GameUIScript.S.CurrentSetType = set;
       if(roomID > 0){
          GameManagerScript.S.DirectToRoom();
       }else{
          GameManagerScript.S.HideRoof(false, false);
          switch(GameUIScript.S.CurrentUIState)
          {
             case GameUIScript.UIState.Interior:
                GameManagerScript.S.InteriorToExterior();
             break;
             case GameUIScript.UIState.Interior_TopDown:
                GameManagerScript.S.Interior_TopDownToExterior();
             break;
             case GameUIScript.UIState.Room:
                GameManagerScript.S.RoomToExterior();
             break;
             case GameUIScript.UIState.Room_Eye:
                GameManagerScript.S.Room_EyeToExterior();
             break;
             case GameUIScript.UIState.Room_Inner:
                GameManagerScript.S.Room_InnerToExterior();
             break;
          }          
       }
    }


    IEnumerator DoShowRushRenovationUIAfterGoto(int index)
    {
       while(CameraManagerScript.S.IsAutoMove)
       {
          yield return new WaitForSeconds(.1f);
       }
       GameManagerScript.S.ShowRenovationRushUI(index);
    }

    public IEnumerator DoShowRenovationUIAfterGoto(int type, bool isStaging)
    {
       while(CameraManagerScript.S.IsAutoMove)
       {
          yield return new WaitForEndOfFrame();
       }

       StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));      

       if(isStaging)
       {
          GameUIScript.S.ShowRoomTech(GameSelectionUIScript.ConstructionState.Staging);      
       }else if(type == 1){
          GameUIScript.S.ShowFurnitureSelection();     
       }else if(type == 3){
          GameUIScript.S.ShowFloorCollectionSelection();    
       }else if(type == 2){
          GameUIScript.S.ShowWallCollectionSelection();
       }else if(type == 4){
       GameUIScript.S.ShowBreakableSelection();
       }

    }

	public void ResetChecklist()
	{
		checklistMenuUIScript.Reset();
	}

	public void SetupChecklist()
	{
		checklistMenuUIScript.Setup();
	}

	public bool CheckGetStars(int renovation)
	{
		return checklistMenuUIScript.CheckGetStars(renovation);
	}

	public int GetStars()
	{
		return checklistMenuUIScript.Stars;
	}

	public void HideBlocker(bool hide)
	{
		blocker.SetActive(!hide);
	}

	public void HideMissionBlocker(bool hide)
	{
		missionMenuUIScript.Setup(false);
	}

	public void StartInitalLoading()
	{
		ManagerScript.S.CurrentGameState = ManagerScript.GameState.loading;
		isLogin = false;
		isMarketIndexLoaded = false;
		isProfileLoaded = false;
		isFriendsLoaded = false;
		isTimeLoaded = false;
		HideInGameLoadingScreen(false);
		StartCoroutine(CheckInitalLoadingFinish());
	}

	IEnumerator CheckInitalLoadingFinish()
	{
		while(!isMarketIndexLoaded || !isProfileLoaded || !isFriendsLoaded || !isTimeLoaded || !CloudStorageDataManager.IsLogin())
		{
			yield return new WaitForEndOfFrame();
		}     
		ManagerScript.S.SetLevel();
		ManagerScript.S.CurrentGameState = ManagerScript.GameState.game;
	}

	public void StartPauseLoading()
	{
		if(ManagerScript.S.CurrentGameState == ManagerScript.GameState.loading)
		{
			return;
		}
		ManagerScript.S.CurrentGameState = ManagerScript.GameState.loading;
		isMarketIndexLoaded = false;
		isTimeLoaded = false;
		StartCoroutine(CheckPauseLoadingFinish());
	}

	IEnumerator CheckPauseLoadingFinish()
	{
		while(!isMarketIndexLoaded || !isTimeLoaded)
		{
			yield return new WaitForEndOfFrame();
		}     
		ManagerScript.S.CurrentGameState = ManagerScript.GameState.game;
		HideInGameLoadingScreen(true, true);
	}

    public void PostMessageToFacebook()
    {
	    CloudStorageDataManager.RefreshToken(
		    result => {
		        //success:
		        bool permissionFound = false;
		        foreach (var item in result.AccessToken.Permissions)
		        {
		          if(item == "publish_actions")
		          {
		              permissionFound = true;
		              break;
		          }
		        }

		        if(permissionFound)
		        {
		            CloudStorageDataManager.PostMessageToFacebook("Success can post");
		        }else{
		            List<string> additionalPermissions = new List<string>();
		            additionalPermissions.Add("publish_actions");
		            
		            CloudStorageDataManager.LoginFacebookOnly(additionalPermissions, 
		            false, 
		            error => 
		            {
		                CloudStorageDataManager.PostMessageToFacebook("Success can't post");
		            },
		            innerResult => 
		            {
		                Debug.Log(innerResult);
		            });
		        }

		    },
		    () => {
		        //error:
		    	Debug.Log("refresh token failed");
		       
		        
		    }
		);
    }

    public void PostPNGToFacebook(){
	    CloudStorageDataManager.RefreshToken(
		    result => {
		        //success:
		        bool permissionFound = false;
		        foreach (var item in result.AccessToken.Permissions)
		        {
		          if(item == "publish_actions")
		          {
		              permissionFound = true;
		              break;
		          }
		        }

		        if(permissionFound)
		        {
		        }else{
		            List<string> additionalPermissions = new List<string>();
		            additionalPermissions.Add("publish_actions");
		            
		            CloudStorageDataManager.LoginFacebookOnly(additionalPermissions, 
		            false, 
		            error => 
		            {
		            },
		            innerResult => 
		            {
		                Debug.Log(innerResult);
		            });
		        }

		    },
		    () => {
		        //error:
		    	Debug.Log("refresh token failed");
		       
		        
		    }
		);
    }


	public string FormatTime(TimeSpan timer)
	{            
		if(timer.Days > 0)
		{
			return timer.Days.ToString() + GameTextManager._instance.GetText("days", GameTextManager.GameTextType.game, "d") + " " + timer.Hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h");
		}else if (timer.Hours > 0)
		{
			return timer.Hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h") + " " + timer.Minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m");
		}else if(timer.Minutes > 0)
		{
			return timer.Minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + timer.Seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
		}else
		{
			return timer.Seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
		}
	}

	public string FormatTimeWithSeconds(TimeSpan timer)
	{            
		if(timer.Days > 0)
		{
			return timer.Days.ToString() + GameTextManager._instance.GetText("days", GameTextManager.GameTextType.game, "d") + " " + timer.Hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h") + " " + timer.Minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + timer.Seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
		}else if (timer.Hours > 0)
		{
			return timer.Hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h") + " " + timer.Minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + timer.Seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
		}else if(timer.Minutes > 0)
		{
			return timer.Minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + timer.Seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
		}else
		{
			return timer.Seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
		}
	}

    public string FormatTimeWithSeconds(float timer)
    {
        timer /= 1000.0f;

        int days = (int)Mathf.Floor(timer / (24.0f * 60.0f * 60.0f));
        timer %= 24.0f * 60.0f * 60.0f;
        int hours = (int)Mathf.Floor(timer / (60.0f * 60.0f));
        timer %= 60.0f * 60.0f;
        timer = Mathf.Round(timer);
        int minutes = Mathf.FloorToInt(timer / 60.0f);
        int seconds = (int)timer % 60;

        if (days > 0)
        {
            return days.ToString() + GameTextManager._instance.GetText("days", GameTextManager.GameTextType.game, "d") + " " + hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h") + " " + minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
        }
        else if (hours > 0)
        {
            return hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h") + " " + minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
        }
        else if (minutes > 0)
        {
            return minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
        }
        else
        {
            return seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
        }
    }

	public string FormatTime(float timer)
    {
        timer /= 1000.0f;

        int days = (int)Mathf.Floor(timer / (24.0f * 60.0f * 60.0f));
        timer %= 24.0f * 60.0f * 60.0f;
        int hours = (int)Mathf.Floor(timer / (60.0f * 60.0f));
        timer %= 60.0f * 60.0f;
        timer = Mathf.Round(timer);
        int minutes = Mathf.FloorToInt(timer / 60.0f);
        int seconds = (int)timer % 60;

        if (days > 0)
        {
			return days.ToString() + GameTextManager._instance.GetText("days", GameTextManager.GameTextType.game, "d") + " " + hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h");
        }
        else if (hours > 0)
        {
			return hours.ToString() + GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h") + " " + minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m");
        }
        else if (minutes > 0)
        {
			return minutes.ToString() + GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m") + " " + seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
        }
        else
        {
			return seconds.ToString() + GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s");
        }
    }

	public TimeSpan ULongToTimeSpan(ulong time)
	{
		time /= 1000;

		int days = (int)Mathf.Floor(time / (24.0f * 60.0f * 60.0f));
		time %= 24 * 60 * 60;
		int hours = (int)Mathf.Floor(time / (60.0f * 60.0f));
		time %= 60 * 60;
		int minutes = Mathf.FloorToInt(time / 60.0f);
		float seconds = Convert.ToSingle(time);
		int timeSeconds = (int)seconds % 60;

		return new TimeSpan(days, hours, minutes, timeSeconds);
	}

	public void PlaySound_Select()
    {
      AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
    }

    public void PlaySound_Click()
    {
      AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_EXTRA_02);
    }
    public void PlaySound_Click_Locked()
    {
        AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_LOCKED);
    }

    public void PlaySound_Toggle()
    {
      AudioManager.S.PlayUISound(AudioManager.UISoundType.OPTIONS_TOGGLE);
    }

    public void PlaySound_Close()
    {
      AudioManager.S.PlayUISound(AudioManager.UISoundType.CLOSE_BACK);
    }

    public void ButtonTapped(HFAnimUIObjectScript buttonAnimObject){
        buttonAnimObject.PlayTappedAnimation(()=>{},0.0f);
    }



    public void ButtonPop(RectTransform button)
    {
        if(!PopIsRunning){
           StartCoroutine(Pop(button));
        }
    }

    bool PopIsRunning = false;


    private IEnumerator Pop(RectTransform button){
       PopIsRunning = true;
       Vector3 scale = button.localScale;
       Vector3 upScale = scale * 1.1f;
       float increment = 0.25f;
       while(increment <= 1.0f){
          button.localScale = Vector3.Lerp(scale, upScale, increment);
          increment += 0.25f;
          yield return new WaitForSeconds(0.01f);
       }
       increment = 0.25f;
       while(increment <= 1.0f){
          button.localScale = Vector3.Lerp(upScale, scale, increment);
          increment += 0.25f;
          yield return new WaitForSeconds(0.01f);
       }

       PopIsRunning = false;
       
       yield return null;
    }

    /*
      animation events
    */

   static HFAnimUIObjectScript.AnimationEventCallback OpenOptionsMenu_BlackBoardAppear_BlockButton;
   static HFAnimUIObjectScript.AnimationEventCallback OpenOptionsMenu_BlackBoardAppear_Unblock;
   static System.Action OpenOptionsMenu_Unblock;
   static Dictionary<string, int> PopupStateTable = new Dictionary<string, int>();
   public bool LoadingScene
   {
     get { return inGameLoadingScreen.activeInHierarchy; }
   }

   public void TakeScreenshot()
   {
   }

    public void CurrencyUISetup()
    {
        if(currencyUIScript == null){
            Start();
        }
        currencyUIScript.Setup();
    }

   public void SetDisplayBlood(int amount, bool animate = true)
   {
       if (currencyUIScript == null)
       {
           Start();
       }
       currencyUIScript.SetBlood(amount, animate);
   }

   public void SetDisplaySoftMax(int amount)
   {
       currencyUIScript.SetSoftMax(amount);
   }

   public void SetDisplaySweat(int amount, bool animate = true)
   {
       currencyUIScript.SetSweat(amount, animate);
   }

    public void SetDisplayTears(int amount)
    {
        currencyUIScript.SetTears(amount);
    }

    public void PlayNoWorkers()
    {
        currencyUIScript.PlayNoWorkers();
    }

    public void ShowGetSweatAnimation(Vector3 housePosition)
    {
        GameObject sweatAnimation = (GameObject)Instantiate(Resources.Load("UI/FlyingFriendOpenHouseIcon"), new Vector3(), Quaternion.identity);
        sweatAnimation.GetComponent<FlyingIconUIScript>().SetPosition(housePosition, false);
    }

    public void ShowGetTearAnimation(Vector3 housePosition)
    {
        GameObject sweatAnimation = (GameObject)Instantiate(Resources.Load("UI/FlyingFriendRenovationIcon"), new Vector3(), Quaternion.identity);
        sweatAnimation.GetComponent<FlyingIconUIScript>().SetPosition(housePosition, true);
    }

    public void UpdateDisplayWorkers(){
        currencyUIScript.UpdateWorkers();
    }

    public Sprite GetCapitalCurrencyIcon(string spriteName)
    {
        return currencyUIScript.capitalProgressionIcons.Find(x => x.name == spriteName);
    }

    public void SetDisplayCapital(int amount, bool animate = true){
        currencyUIScript.SetCapital(amount, animate);   
    }

    public void UpdateCapitalProgression(bool showFanfare=true)
    {
        currencyUIScript.UpdateCapitalProgression(showFanfare); 
    }

    public void HideAchievementButton(bool hide){
        achievementsNotification.SetActive(!hide);
    }

    public void HideNotificationIcon(bool isHide)
	{
	}

	public void ConnectedToFacebook(bool connected)
	{
		isConnectedToFacebook = connected;
		facebookConnectIcon.GetComponent<HFAnimUIObjectScript>().gameObject.SetActive(!connected);
	}

    public void OptionsMenuReset()
    {
		optionsMenuUIScript.WaitingToReset = false;
    }

    public void OptionsMenuStartReset()
    {
		optionsMenuUIScript.StartReset();
    }

    public void OptionsMenuResetAchievements()
    {
      optionsMenuUIScript.AchievementSetup(true);
    }

    public void RefreshCurrentConsultation(){
        if(friendsListUIScript.gameObject.activeSelf){
           friendsListUIScript.SetupCurrentConsultation();
        }
    }

    public void RefreshFriendsList(bool forced = false)
    {
      
        if(forced){
          friendsListUIScript.Setup();
        }else if(friendsListUIScript.gameObject.activeSelf){
          friendsListUIScript.Setup();
        }
    }

    public void StopLoadFriendHouse()
    {
    	friendsListUIScript.StopLoadFriendHouse();
    }

    public void RefreshStoreUI()
    {
       storeUIScript.RefreshBlood();
       storeUIScript.RefreshSoftCurrency();
       storeUIScript.RefreshWorker();
    }

    public void ShowStoreAlert(string alertString)
    {

    }

    public void ToggleListHouseUI(){
        if(GameUIScript.S!=null){
           HideCheckListMenu(true, ()=>{GameUIScript.S.ToggleListHouseUI();});
        }
    }

    public bool StoreUIOpen()
    {
        return storeUIScript.gameObject.activeSelf;
    }

    public void MultiFunctionButtonClicked()
    {
        if(buttonPushed){return;}
        buttonPushed=true;
        SaveState saveState =ManagerScript.S.SaveState; 

        switch(SceneManager.GetActiveScene().name)
        {
            //neighborhood state
            case "Neighborhood":
                if(saveState.HouseOwned.x <= -1)
                {
                    if(!CameraManagerScript.S.IsAutoMove)
                    {
                        if(showOpenHouseIndex >= NeighborhoodManagerScript.S.CurrentOpenHousePos.Count)
                        {
                            showOpenHouseIndex = 0;
                        }

                        Vector3 housePosition = NeighborhoodManagerScript.S.CurrentOpenHousePos[showOpenHouseIndex];

                        showOpenHouseIndex += 1;

                        NeighborhoodManagerScript.S.FlyToHouse(housePosition);
                    }
                    buttonPushed=false;       
                    return;
                }

                break;
            //overworld state
            case "Overworld":
                if(saveState.HouseOwned.x > -1)
                {
                    ManagerScript.S.VisitingFriend = false;
                    ManagerScript.S.Owned = true;
                    QuickGoto((int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y, false);
                    if(!saveState.IsSelling){
                        StartCoroutine(DoToggleCheckList());
                    }else{
                        GameUIScript.S.ShowOfferUI();
                    }
                }
                break;
            //house and houseRush
            case "House":
                if(!ManagerScript.S.VisitingFriend && saveState.HouseOwned.x <= -1)
                {
                    GameUIScript.S.ToggleBuyHouseUI();
                }
                else if(!ManagerScript.S.VisitingFriend && saveState.HouseOwned.x > -1 
                        && (int)saveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID 
                        && (int)saveState.HouseOwned.y == ManagerScript.S.CurrentHouseID)
                    {
                        if(!saveState.IsSelling){
                            ToggleCheckList();
                        }else{
                            GameUIScript.S.ShowOfferUI();
                        }
                    }
                else if(!ManagerScript.S.VisitingFriend && saveState.HouseOwned.x > -1 
                        && ((int)saveState.HouseOwned.x != ManagerScript.S.CurrentNeighborhoodID 
                        || (int)saveState.HouseOwned.y != ManagerScript.S.CurrentHouseID))
                    {
                        ManagerScript.S.Owned=true;
                        QuickGoto((int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y);
                    }                
                break;
                case "HouseRush":
                     Debug.Log(DebugInfo.ColorString("HousRush load house!!!!!!", Color.green));
                     ManagerScript.S.VisitingFriend = false;
                     ManagerScript.S.Owned = true;
                     QuickGoto((int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y, true);
                     StartCoroutine(DoToggleCheckList());
                    break; 
            default: break;
        }

        if(saveState.HouseOwned.x > -1 && !saveState.IsSelling  && (SceneManager.GetActiveScene().name=="Neighborhood" || ManagerScript.S.VisitingFriend) )
        {
            ManagerScript.S.VisitingFriend = false;
            ManagerScript.S.Owned = true;
            QuickGoto((int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y, true);
            StartCoroutine(DoToggleCheckList());
        }

        if(saveState.HouseOwned.x > -1 && saveState.IsSelling && (SceneManager.GetActiveScene().name=="Neighborhood" || ManagerScript.S.VisitingFriend) )
        {
            ManagerScript.S.VisitingFriend = false;
            ManagerScript.S.Owned = true;
            QuickGoto((int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y, true);
        }

        buttonPushed=false;

    }

   public void HouseRushToRoom(int index)
   {
       SaveState saveState = ManagerScript.S.SaveState;
       Debug.Log(DebugInfo.ColorString("HousRush load house!!!!!!", Color.green));
       ManagerScript.S.VisitingFriend = false;
       ManagerScript.S.Owned = true;
       QuickGotoRoom(ManagerScript.S.Renovations[index].Neighborhood, ManagerScript.S.Renovations[index].House, ManagerScript.S.Renovations[index].Room);
   }

   public Button FanfareContinueButton
   {
     get { return fanfare.continueButton; }
   }

   public Button FanfareCloseButton
   {
     get { return fanfare.closeButton; }
   }

   public bool IsLogin
   {
    get { return isLogin; }
    set { isLogin = value; }
   }

   public bool IsMarketIndexLoaded
   {
    get { return isMarketIndexLoaded; }
    set { isMarketIndexLoaded = value; }
   }

   public bool IsProfileLoaded
   {
    get { return isProfileLoaded; }
    set { isProfileLoaded = value; }
   }

   public bool IsFriendsLoaded
   {
    get { return isFriendsLoaded; }
    set { isFriendsLoaded = value; }
   }

   public bool IsTimeLoaded
   {
    get { return isTimeLoaded; }
    set { isTimeLoaded = value; }
   }

	//Friend
	public bool IsConnectedToFacebook {
	get { return isConnectedToFacebook; }
	set { isConnectedToFacebook = value; }
	}

	//Property
	public GameObject[] Stars
	{
		get{return stars;}
	}

   //flag

   public bool ShowingFanfare
   {
      get{return showingFanfare;}
      set{
         showingFanfare = value;
         HideUI(value);
      }
   }

   //fanfare data queue

   struct FanfareData
   {
      public enum FanfareType
      {
         NORMAL = 0,
         VIDEO = 1,
         CAPITAL = 2
      }

      public FanfareType type;
      public Sprite fanfareSprite;           
      public Sprite fanfareSprite2;           
      public Sprite fanfareSprite3;           
      public string fanfareBodyText;
      public string fanfareTitleText;
      public bool fanfareShowChipJo;
      public bool fanfareShowClose;
      public ulong value;
      public ulong value2;
      public Action fanfareCallback;
      public AudioManager.UISoundType fanfareSound;
   }

}
