/*
 * Runs the options screen. Awake shows the stored music and sfx states on paired on/off objects
 * and adds sound events to the PopIn and RollCredits clips. Setup fills in the player ID, binds
 * the Facebook button to log-in or log-out, rebuilds the achievement list and clicks the requested
 * tab. The Facebook button runs whichever handler the FacebookButtonFunction delegate holds, and
 * Setup and RefreshPlayerAccountInfo reassign it. A successful login, link, log-off or language
 * change ends in ManagerScript.S.ChangeScene(string.Empty). Reset paths first wait in
 * PreparingToReset until StartReset or the WaitingToReset setter clears waitingToReset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System;
using Facebook.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

public class OptionMenuUIScript : MonoBehaviour {

	public Button facebookLink;
	public Button back;

	public GameObject musicOnState, musicOffState;
	public GameObject sfxOnState, sfxOffState;
	public GameObject notificationButton;

	public GameObject creditsPanel;
	public GameObject blockerPanel;

	public HFTextUIHelper playfabIDText;

	/// <summary>
	/// Parameterless callback type for the Facebook button, so the handler can be swapped without
	/// re-registering the click listener.
	/// </summary>
	delegate void TwoWayFunction ();
	TwoWayFunction FacebookButtonFunction;

	public GameObject languageFanfare;

	/// <summary>
	/// Holds PreparingToReset in its wait loop; it is set when login reports FacebookNotLoggedIn
	/// and cleared by StartReset or the WaitingToReset setter.
	/// </summary>
	bool waitingToReset;
	/// <summary>
	/// While true, Update asks for a scene change every frame; only the WaitingToReset setter
	/// raises it and Setup lowers it.
	/// </summary>
	bool forceRestart;
	/// <summary>
	/// Makes repeated login presses return early until either login callback runs.
	/// </summary>
	bool loggingIn;

	int siblingIndex;

	Animator anim;

	public RectTransform achievementlist;

	public HFTextUIHelper numCompleted;
	public HFTextUIHelper languageButtonText;

	public HFAnimUIObjectScript SocialTab, AchievementTab, SettingTab, VideoArchiveTab, AchievementCompleted;

	public LanguageSelectionUI languageSelectionUI;

	public Button settingsButton, socialButton, achievementButton;

	void Awake () {
		anim = GetComponent<Animator> ();

        // A missing key counts as music on; only a stored 0 shows the off state, and the sfx block
        // below follows the same rule.
        if (PlayerPrefs.HasKey("music"))
        {
            if (PlayerPrefs.GetInt("music") == 0)
            {
                musicOffState.SetActive(true);
                musicOnState.SetActive(false);
            }
            else
            {
                musicOffState.SetActive(false);
                musicOnState.SetActive(true);
            }
        }
        else
        {
            musicOffState.SetActive(false);
            musicOnState.SetActive(true);

        }

		if (PlayerPrefs.HasKey ("sfx")) {
			if (PlayerPrefs.GetInt ("sfx") == 0) {
				sfxOffState.SetActive (true);
				sfxOnState.SetActive (false);
			} else {
				sfxOffState.SetActive (false);
				sfxOnState.SetActive (true);
			}
		} else {
			sfxOffState.SetActive (false);
			sfxOnState.SetActive (true);

		}

				
		// The notification click listener is added only when the stored flag is exactly 0; any
		// other value or a missing key adds no listener here.
		if (PlayerPrefs.HasKey ("notifications")) {
			if (PlayerPrefs.GetInt ("notifications") == 0) {
				notificationButton.GetComponent<Button> ().onClick.AddListener (delegate {
					ToggleNotifications ();
				});
			} else {
				
			}

		} else {
			
		}

		// Adds a PlayAnimationWithSound event at time 0 with int parameter 9 to PopIn; the Any
		// check stops repeated Awake calls, such as the one from AchievementSetup, from adding
		// duplicate events to the clip.
		foreach (AnimationClip animClip in anim.runtimeAnimatorController.animationClips) {
			if (animClip.name == "PopIn" && !animClip.events.Any (e => e.functionName == "PlayAnimationWithSound")) {
				AnimationEvent animEvent = new AnimationEvent ();
				animEvent.functionName = "PlayAnimationWithSound";
				animEvent.intParameter = 9;
				animEvent.time = 0.0f;
				animClip.AddEvent (animEvent);
			}

		}
		// Same step for the credits panel's RollCredits clip, with int parameter 3.
		Animator creditAnim = creditsPanel.GetComponent<Animator> (); 
		foreach (AnimationClip animClip in creditAnim.runtimeAnimatorController.animationClips) {
			if (animClip.name == "RollCredits" && !animClip.events.Any (e => e.functionName == "PlayAnimationWithSound")) {
				AnimationEvent animEvent = new AnimationEvent ();
				animEvent.functionName = "PlayAnimationWithSound";
				animEvent.intParameter = 3;
				animEvent.time = 0.0f;
				animClip.AddEvent (animEvent);
			}

		}

	}



	void Start () {
		// Runs whatever FacebookButtonFunction holds when the click happens; while the field is
		// null the click does nothing.
		facebookLink.onClick.AddListener(() => {
			if (FacebookButtonFunction != null) {
				FacebookButtonFunction();
			}
		});
	}

	void Update () {
		if(forceRestart){
			ManagerScript.S.ChangeScene(string.Empty);
		}

		// Comparing in lower case stops the label being rewritten every frame. On a change,
		// underscores become spaces and en-US title case is applied, so "brazilian_portuguese"
		// becomes "Brazilian Portuguese".
		if (languageButtonText.text.ToLower() != GameTextManager._instance.CurrentLanguage.ToLower()) {
			TextInfo textInfo = new CultureInfo("en-US",false).TextInfo;
			languageButtonText.text = textInfo.ToTitleCase(GameTextManager._instance.CurrentLanguage.Replace("_"," "));
		}

	}

	/// <summary>
	/// Rebuilds the achievement list and shows at most one tab per five-character ID prefix. Only
	/// finished entries get a tab. The first finished or u-marked entry of a prefix blocks later
	/// entries with that prefix. IDs need at least five characters, and matched stored strings need
	/// at least eight.
	/// </summary>
	public void AchievementSetup(bool inMenu=false){
		if (achievementlist == null) {
			Awake ();
		}
		// Starts at 1, and each matched stored string adds the number in its characters 5 to 7;
		// "003" there adds 3. The total is shown in numCompleted.
		int num_completed = 1;
		int total_completed = 0;

		
		Dictionary<string,Achievement> TableAchievement = ManagerScript.S.TableAchievement;
		string[] keys = new string[0];

		keys = new string[TableAchievement.Keys.Count];
		TableAchievement.Keys.CopyTo (keys, 0);

		// Delete old achievemnts;
		for(int i = 0;i<achievementlist.transform.childCount; i++){
			// Destroy takes effect at frame end, so childCount stays the same during this loop and
			// every old child is removed.
			Destroy (achievementlist.transform.GetChild (i).gameObject);

		}

		List<string> grouper = new List<string> ();

		for (int i = 0; i < keys.Length; ++i) {
			bool bFinished = false;
			bool bUser = false;
			ulong userVal = 0;
			Achievement achievement = TableAchievement [keys [i]];
            if (grouper.FindIndex(x => x == achievement.ID.Substring(0,5)) > -1)
            {
                continue;
            }
				
			// This is a Contains match, so the first stored string that includes the ID anywhere
			// is used; -1 means none matched.
			int achievement_num = ManagerScript.S.Achievements.FindIndex(x=>x.Contains(achievement.ID));
			if (achievement_num > -1) {
				string achieved_level = ManagerScript.S.Achievements [achievement_num];

				// A stored string whose last character is u sets bUser.
				bUser = achieved_level.Substring (achieved_level.Length - 1, 1) == "u";
				num_completed += int.Parse (achieved_level.Substring (5, 3));

			}
			
			// Returns whether the achievement is finished and writes its progress into userVal for
			// the tab.
			bFinished = ManagerScript.S.AchievementManagerProgressTowardsAchievement (achievement, out userVal);


			if (bFinished || bUser)
			{
	            grouper.Add(achievement.ID.Substring(0,5));    
			}

			if (bFinished) {
				++total_completed;
				GameObject goAchievementSlide = (GameObject)GameObject.Instantiate (Resources.Load ("UI/AchievementTab"), Vector3.zero, Quaternion.identity);
				goAchievementSlide.GetComponent<AchievementButtonScript> ().Setup (achievement, userVal,bUser,achievement_num);
				goAchievementSlide.transform.SetParent (achievementlist.transform, false);
			}
		}

		this.numCompleted.text = num_completed.ToString ();

		// Content height is 150 per finished tab; 4 tabs give 600.
		achievementlist.sizeDelta = new Vector2 (1, total_completed * 150);

		// When inMenu is false, the scroll is pinned to the top and the AchievementCompleted
		// appear animation plays with 3f.
		if(!inMenu){
			StartCoroutine (ForceAchievementScrollUp (.25f));
			AchievementCompleted.PlayObjectAppearAnim (() => {}, 3f);
		}
	}

	/// <summary>
	/// Writes 1 to the slider at each end of frame until at least time seconds have passed and it
	/// reads 1. It needs a child named Slider under the list's great-grandparent.
	/// </summary>
	IEnumerator ForceAchievementScrollUp(float time){
		float timer = 0f;
		Slider slider  = achievementlist.parent.parent.parent.Find("Slider").GetComponent<Slider>();
		while (timer < time || slider.value != 1f) {
			slider.value = 1f;
			yield return new WaitForEndOfFrame ();
			timer += Time.deltaTime;
		}
	}

	/// <summary>
	/// Opens the screen. "Options", "Social" or "Achievements" invokes that tab button's listeners;
	/// any other string leaves the tabs as they are.
	/// </summary>
	public void Setup(string panel){
		// Clears a forced restart left pending by the WaitingToReset setter.
		forceRestart = false;
		playfabIDText.text = "Player ID: " + ManagerScript.S.PlayerPlayfabID;
		
		if(FB.IsLoggedIn){
			FacebookButtonFunction = DoLogOffFacebook;
		}  else {
			FacebookButtonFunction = FacebookLoginButtonPressed;
		}

		// Settings	  Social   Video Cutscenes  Achievements

		ManagerUIScript.S.RefreshFriendsList(true);

		AchievementSetup();

		switch(panel){
			
			case("Options"):
				
				settingsButton.onClick.Invoke();
				break;
			
			case("Social"):
				
				socialButton.onClick.Invoke();
				break;
			
			
			case("Achievements"):
				
				achievementButton.onClick.Invoke();
				break;
		}
	}

	

	
	void OnEnable(){
		
	}

	void OnDisable(){
		
	}

	/// <summary>
	/// Requests the user_friends permission and links Facebook to the current account. Success
	/// reloads the scene; failure ignores the code and only refreshes account info.
	/// </summary>
	void LinkFacebook(){

		// Populate with permissions we need from a user
		List<string> permissions = new List<string>();
		permissions.Add("user_friends");
		
		// Attempt to link facebook to current device ID
        CloudStorageDataManager.LinkFacebook(permissions,
            delegate
            {
                // Success callback
				ManagerScript.S.ChangeScene(string.Empty);
            },
            delegate(string errorCode){

				// Refresh account info
                RefreshPlayerAccountInfo();
				
            }
        );
	}

	/// <summary>
	/// The friends-list Facebook button is disabled before the loggingIn check, so a repeat press
	/// keeps it disabled. Only the failure callback in DoFacebookLogin enables it again, while
	/// success changes the scene.
	/// </summary>
	public void FacebookLoginButtonPressed(){

		ManagerUIScript.S.FriendsListUI.facebookButton.interactable = false;
		Debug.Log(DebugInfo.ColorString("FacebookLoginButtonPressed", Color.cyan));
		if (loggingIn) {
			return;
		}

		loggingIn = true;
		blockerPanel.SetActive (true);

		Debug.Log ("Facebook button pressed");

		/// This key is used to check if the user want to login to Facebook.
		/// 0 = NOT login with Facebook
		///	1 = Login with Facebook
		/// no key = hasn't seen the first purchase tutorial popup yet
		PlayerPrefs.SetInt("FacebookLogin", 1);
        // A stored 0 for ConsultationTutorialDone becomes -1; other values and a missing key are
        // left alone.
        if (PlayerPrefs.HasKey("ConsultationTutorialDone") && PlayerPrefs.GetInt("ConsultationTutorialDone") == 0)
        {
            PlayerPrefs.SetInt("ConsultationTutorialDone", -1);
        }

		ManagerScript.S.CheckUpdateUserData(true);
		ManagerScript.S.Starting = false;
		StopCoroutine ("DoFacebookLogin");

		Debug.Log(DebugInfo.ColorString("StartCoroutine DoFacebookLogin", Color.cyan));
		StartCoroutine(DoFacebookLogin());


	}
	
	/// <summary>
	/// Waits for ServerOutOfDate to clear, forces the server call queue and waits for
	/// DoneForcingQueueCounter to reach 0. Only then does it clear PlayerPlayfabID and log in, so
	/// queued calls finish before the ID is cleared.
	/// </summary>
	IEnumerator DoFacebookLogin(){

		while (ManagerScript.S.ServerOutOfDate) {
			yield return new WaitForEndOfFrame ();
		}
		HFServerClient.Instance.ForceProcessServerCalls();

		while (HFServerClient.Instance.DoneForcingQueueCounter > 0) {
			yield return new WaitForEndOfFrame ();
		}

		ManagerScript.S.PlayerPlayfabID = string.Empty;


		// LoginWithFacebook registers a new user if IDs don't match
		Debug.Log(DebugInfo.ColorString("CloudStorageDataManager.LoginWithFacebook", Color.cyan));
        CloudStorageDataManager.LoginWithFacebook(
            delegate
            {
				loggingIn = false;
				AnalyticsManager.S.RegisterFacebookConnected();	
				Debug.Log(DebugInfo.ColorString("LoginWithFacebook return Ok", Color.cyan));
				ManagerScript.S.ChangeScene(string.Empty);
            },
            delegate(string errorCode)
            {
                Debug.Log("FacebookLoginFailed:" + errorCode);
				Debug.Log(DebugInfo.ColorString("!!!! FacebookLoginFailed " + errorCode, Color.cyan));
				loggingIn = false;

                // Existing user not found with device ID and Facebook ID
                // RegisterWithFacebook requires a player to first be not logged in to Facebook
				if((errorCode).ToString() == "UserNoFound"){
					LinkFacebook();

				// Player is logged into Facebook: Shutdown Facebook login and resend request
				}else if((errorCode).ToString() == "FacebookNotLoggedIn"){
					waitingToReset = true;
					StartCoroutine(PreparingToReset());
				} else {
					ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "27");
					ManagerScript.S.Starting = false;
				}
				// Runs after every failure branch, including the link fallback, so the blocker
				// drops while LinkFacebook's request may still be pending.
				blockerPanel.SetActive (false);
				ManagerUIScript.S.FriendsListUI.facebookButton.interactable = true;
            }, true
        );
        
	}

	
	/// <summary>
	/// Both outcomes refresh account info, so the button handler and player ID match the state that
	/// follows.
	/// </summary>
	void UnlinkFacebook(){
        CloudStorageDataManager.UnlinkFacebook(
            delegate
            {
                // Refresh account info
                RefreshPlayerAccountInfo();
            },
            delegate(CloudStorageRequestResult errorCode)
            {
                // Refresh account info
                RefreshPlayerAccountInfo();
            }
        );
	}

	/// <summary>
	/// Shows the blocker and stores 0 under IgnoreFacebook before the logout coroutine starts.
	/// </summary>
	void DoLogOffFacebook(){
		blockerPanel.SetActive (true);
		PlayerPrefs.SetInt("IgnoreFacebook",0);

		StartCoroutine (LogOffFacebook());
	}
	
	/// <summary>
	/// Logs out, polls until FB.IsLoggedIn is false, then deletes PlayerID and stores 0 for
	/// IsConnectedToFacebook. This path never sets waitingToReset, so the scene changes at once
	/// unless an earlier reset is still pending.
	/// </summary>
	IEnumerator LogOffFacebook(){
		
		Facebook.Unity.FB.LogOut();
		
		while (Facebook.Unity.FB.IsLoggedIn) {
			yield return new WaitForEndOfFrame ();
		}

		PlayerPrefs.DeleteKey("PlayerID");

		PlayerPrefs.SetInt("IsConnectedToFacebook", 0);

		StartCoroutine(PreparingToReset ());
	}
	
	/// <summary>
	/// Polls every frame until StartReset or the WaitingToReset setter clears the flag.
	/// </summary>
	IEnumerator PreparingToReset(){
		
		while ( waitingToReset ) {
			yield return null;
		}
		
		ManagerScript.S.ChangeScene(string.Empty);
	}
	
	/// <summary>
	/// On success, it rebinds the Facebook handler to match FB.IsLoggedIn and updates the stored
	/// and shown player ID. Both outcomes enable back again.
	/// </summary>
	void RefreshPlayerAccountInfo(){

        CloudStorageDataManager.GetAccountInfomation(true,
            delegate (CloudStorageUserAccountInfo accountInfo)
            {
                if (FB.IsLoggedIn)
                {
                    FacebookButtonFunction = DoLogOffFacebook;
                }
                else
                {
                    FacebookButtonFunction = FacebookLoginButtonPressed;
                }

                back.interactable = true;
				ManagerScript.S.PlayerPlayfabID = accountInfo.PlayfabId;
				playfabIDText.text = "Player ID: " + accountInfo.PlayfabId;
            },
            delegate(string errorCode)
            {
                Debug.LogError("Failed to retrieve player ID: " + errorCode);
                back.interactable = true;
            }
            );
	}

	/// <summary>
	/// Drops the blocker and releases PreparingToReset without raising forceRestart, unlike setting
	/// WaitingToReset to false.
	/// </summary>
	public void StartReset(){
		blockerPanel.SetActive (false);
		waitingToReset = false;
	}

	/// <summary>
	/// The display follows AudioManager's MusicMuted after the toggle, not the PlayerPrefs value
	/// read in Awake; ToggleSFX works the same way.
	/// </summary>
	public void ToggleMusic()
	{

		AudioManager.S.ToggleMusic();
		
		musicOffState.SetActive (AudioManager.S.MusicMuted);
		musicOnState.SetActive (!AudioManager.S.MusicMuted);
	}
	
	public void ToggleSFX()
	{
		AudioManager.S.ToggleSFX();

		sfxOffState.SetActive (AudioManager.S.SFXMuted);
		sfxOnState.SetActive (!AudioManager.S.SFXMuted);
	}
	
	public void ToggleNotifications()
	{
		NotificationScript.S.RegisterForNotification (true);
		Debug.Log ("Notifications status: " + NotificationScript.S.PermissionsGranted);

	}
	
	/// <summary>
	/// Scales the settings tab up and the other three down with no delay, then plays the sidebar
	/// sound; the other Enlarge methods do the same for their own tab.
	/// </summary>
	public void EnlargeSettingButton()
	{
		SocialTab.PlayScaleDownAnimation (()=>{}, .0f);
		AchievementTab.PlayScaleDownAnimation (()=>{}, .0f);
		VideoArchiveTab.PlayScaleDownAnimation (()=>{}, .0f);
		SettingTab.PlayScaleUpAnimation (()=>{}, .0f);
		
		AudioManager.S.PlayUISound (AudioManager.UISoundType.SIDEBAR_OFFER_ADDED);
	}

	public void EnlargeSocialButton()
	{
		SettingTab.PlayScaleDownAnimation (()=>{}, .0f);
		AchievementTab.PlayScaleDownAnimation (()=>{}, .0f);
		VideoArchiveTab.PlayScaleDownAnimation (()=>{}, .0f);
		SocialTab.PlayScaleUpAnimation (()=>{}, .0f);

		AudioManager.S.PlayUISound (AudioManager.UISoundType.SIDEBAR_OFFER_ADDED);
	}

	public void EnlargeAchievementButton()
	{
		SettingTab.PlayScaleDownAnimation (()=>{}, .0f);
		SocialTab.PlayScaleDownAnimation (()=>{}, .0f);
		VideoArchiveTab.PlayScaleDownAnimation (()=>{}, .0f);
		AchievementTab.PlayScaleUpAnimation (()=>{}, .0f);

		// Pins the scroll to the top, as AchievementSetup does outside the menu.
		StartCoroutine (ForceAchievementScrollUp (.25f));	    
		AudioManager.S.PlayUISound (AudioManager.UISoundType.SIDEBAR_OFFER_ADDED);
	}

	public void EnlargeVideoArchiveButton()
	{
		SettingTab.PlayScaleDownAnimation (()=>{}, .0f);
		SocialTab.PlayScaleDownAnimation (()=>{}, .0f);
		AchievementTab.PlayScaleDownAnimation (()=>{}, .0f);
		VideoArchiveTab.PlayScaleUpAnimation (()=>{}, .0f);

		AudioManager.S.PlayUISound (AudioManager.UISoundType.SIDEBAR_OFFER_ADDED);
	}

	public void ShowLanguageOptions(){
		ManagerScript.S.GetSupportedLanguages ();
		// Back stays disabled while the language picker is open; HideLanguageOptions enables it
		// again.
		back.interactable = false;
		languageFanfare.SetActive (true);
	}

	/// <summary>
	/// With changeLanguage, applies the picked language, stores it in lower case and reloads the
	/// scene; otherwise the picker goes back to its previous choice.
	/// </summary>
	public void HideLanguageOptions(bool changeLanguage = false){
		back.interactable = true;
		languageFanfare.SetActive (false);
		if (changeLanguage) {
			Debug.Log(DebugInfo.ColorString("Language: " + languageSelectionUI.CurrentLanguage + " " + languageSelectionUI.PreviousLanguage, DebugInfo.CornflowerBlue));
			GameTextManager._instance.CurrentLanguage = languageSelectionUI.CurrentLanguage;
			GameTextManager._instance.SetPreferredLanguage(GameTextManager._instance.CurrentLanguage.ToLower());
			ManagerScript.S.ChangeScene(string.Empty);

		} else {
			languageSelectionUI.CurrentLanguage =  languageSelectionUI.PreviousLanguage;
			languageSelectionUI.UpdateButtons ();
		}
	}

	public void ToggleCredits(){
		// Uses activeInHierarchy, so a panel under an inactive parent counts as off and is set
		// active.
		creditsPanel.SetActive (!creditsPanel.activeInHierarchy);
	}

	public void GotoTermsOfService(){
		Application.OpenURL ("http://www.studio-site.example/#/terms");
	}

	public void GotoPrivacyPolicy(){
		Application.OpenURL ("http://www.studio-site.example/#/privacy");
	}

	public void GotoHelp(){
		Application.OpenURL ("https://www.facebook.com/examplestudiopage?_rdr");
	}
	
	
	/// <summary>
	/// Setting false releases PreparingToReset and also raises forceRestart, so Update keeps asking
	/// for a scene change until Setup clears it. Setting true only holds the wait.
	/// </summary>
	public bool WaitingToReset{
		get{
			return waitingToReset;
		}
		set{
			waitingToReset = value;
			if(!value)
			{
				forceRestart = true;
			}
		}
	}
}
