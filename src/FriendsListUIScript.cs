/*
 * Drives a friends panel that shows the player's own consultation request, a list of friends' open
 * consultations with live countdowns, a full friend list and a friend profile view. Setup resets
 * the panel and starts LoadFriendConsultation, which builds the friend list once, fetches each
 * friend's consultation data from cloud storage and turns each valid entry into a button through
 * CheckAndGenerateFriendConsultation and RetrieveCollectionInfo. Update then refreshes countdowns
 * every frame, both for the player's consultation and for the buttons, whose transforms and
 * deadlines are kept in two lists in step. Clicking an affordable button stores that friend's data
 * on ManagerScript, and LoadFriendHouse waits for the friend's profile before visiting the home.
 * ShowFriendProfile fills the profile panel after polling in the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Relies on the singletons ManagerScript.S and ManagerUIScript.S for friends, current time and
/// consultation state. Every deadline compared here is treated as milliseconds, as the
/// TimeSpan.FromMilliseconds conversions show.
/// </summary>
public class FriendsListUIScript : MonoBehaviour {
    #region variables
    //Gameobjects
    public GameObject friendListPanel;

    public GameObject allFriendsPanel;
    public Button allFriendsPanelButton;
    public Transform allFriendsListPanel;
    public ScrollRect friendConsultationListScrollRect;
    public ScrollRect allFriendsListScrollRect;

    public Button facebookButton;
    public GameObject requestConsultationPanel;
    public GameObject canAskConsultationPanel;
    public GameObject currentConsultationPanel;
    public GameObject currentConsultationTimerPanel;
    public GameObject currentConsultationRushButton;
    public GameObject currentConsultationFinishButton;
    public Image consultationTechTreeIcon;
    /// <summary>
    /// Template that is copied once into the consultation list content; the copy is kept as the
    /// last child so it sits below every friend button.
    /// </summary>
    public RectTransform dummyButton;
    private Transform dummy;
    /// <summary>
    /// Paging index: Update starts another load only while this is below the friend count, and a
    /// finished load sets it to the full count.
    /// </summary>
    private int currentFriendIndexDisplayed;

    public GameObject profilePanel;
    public ScrollRect profilePanelScrollRect;
    public Image profilePicture;
    public Text username;
    public Text netWorth;
    public Text numHousesFlipped;
    public Text largestProfit;
    public Text highestSale;
    public RectTransform renovationGroup;
    public RectTransform renovationDisplayPanel;
    public RectTransform stagingGroup;
    public RectTransform stagingDisplayPanel;
    public GameObject error;
    public GameObject noRequests;
    public GameObject loading;

    //Vars
    List<Transform> friendConsultationList = new List<Transform>();
    List<ulong> friendConsultationDeadlines = new List<ulong>();
    /// <summary>
    /// Set when at least one friend consultation produced a button during the current load; it
    /// decides whether the no-requests notice is shown.
    /// </summary>
    bool hasConsultationRequest = false;
    /// <summary>
    /// True while a load is running or pending; while it is set, Update neither refreshes friend
    /// timers nor starts paging.
    /// </summary>
    bool loadingFriendConsultations = false;
    /// <summary>
    /// At most one of these two flags is true after SetupCurrentConsultation. Waiting counts down
    /// to ConsultationDeadlines[0]; in progress shows the rush cost or the finish button for
    /// ConsultedDeadline.
    /// </summary>
    bool waitingForConsultation = false;
    bool consultationRenovationInProgress = false;
    /// <summary>
    /// Set by Setup once the list is built; until then OnEnable does not reset any scroll position
    /// or panel.
    /// </summary>
    bool setupComplete = false;
    /// <summary>
    /// Raised by StopLoadFriendHouse to end a pending LoadFriendHouse wait; the coroutine clears it
    /// when it exits because of it.
    /// </summary>
    bool forceStopLoadFriendHouse = false;
    Vector2 originalSize = Vector2.zero;

    /// <summary>
    /// Maps a friend ID to that friend's consultation data for buttons created in the current load;
    /// VisitHome reads it by the button's name.
    /// </summary>
    Dictionary<string, ConsultationData> friendConsultationData = new Dictionary<string, ConsultationData> ();
    #endregion

    #region core functions
    private void Awake() {
        // Records the profile scroll content size before any profile is shown, so each profile
        // layout adds its panel height to this base and not to the previous profile's size.
        originalSize = profilePanelScrollRect.content.sizeDelta;
    }

    void OnEnable() {
        // With no friends there is nothing to list, so both panels are hidden. The notice depends
        // on the Facebook connection: no-requests when connected, the error object otherwise.
        if(ManagerScript.S.Friends.Count == 0) {
            friendListPanel.SetActive(false);
            profilePanel.SetActive(false);
            if(ManagerUIScript.S.IsConnectedToFacebook) {
                error.SetActive(false);
                noRequests.SetActive(true);
            }
            else {
                error.SetActive(true);
                noRequests.SetActive(false);
            }
        }
        else {
            // Once Setup has run, reopening scrolls both lists to the top and returns from any
            // profile view to the friend list.
            if(setupComplete) {
                friendConsultationListScrollRect.verticalNormalizedPosition = 1f;
                allFriendsListScrollRect.verticalNormalizedPosition = 1f;
                profilePanel.SetActive(false);
                error.gameObject.SetActive(false);
                noRequests.gameObject.SetActive(false);
                loading.gameObject.SetActive(false);
                friendListPanel.SetActive(true);
            }
        }
    }

    void OnDisable() {
        // Closes the all-friends panel at once, without its disappear animation, so it starts
        // closed the next time the panel opens.
        allFriendsPanel.SetActive(false);
    }

    void Update() {
        if(waitingForConsultation) {
            if(ManagerScript.S.ConsultationDeadlines[0] > ManagerScript.S.CurrentTime) {
                // Example: 125000 ms remaining gives a TimeSpan of 2 minutes 5 seconds, which
                // FormatTime shows as "2m  5s".
                TimeSpan ts = 
                    TimeSpan.FromMilliseconds((double)(ManagerScript.S.ConsultationDeadlines[0] - ManagerScript.S.CurrentTime));
                string textToDisplay = FormatTime(ts);
                currentConsultationTimerPanel.transform.Find("Time").GetComponent<HFTextUIHelper>().text = textToDisplay;
            }
            else {
                // The deadline has passed, so the rush button disabled by RushButtonPressed is
                // enabled again and the timer is fixed at 0s.
                currentConsultationRushButton.GetComponent<Button>().interactable = true;
                currentConsultationTimerPanel.transform.Find("Time").GetComponent<HFTextUIHelper>().text = "0s";
            }
        }
        else if(consultationRenovationInProgress) {
            // Work has started on the consulted renovation. While its deadline is ahead, the rush
            // button shows the AppraiseManagerGetRenoBlood value for that deadline; afterwards the
            // finish button replaces it.
            if(ManagerScript.S.ConsultedDeadline > ManagerScript.S.CurrentTime) {
                currentConsultationRushButton.transform.Find("Text").GetComponent<HFTextUIHelper>().text = 
                    ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.ConsultedDeadline).ToString();
                currentConsultationRushButton.SetActive(true);
                currentConsultationFinishButton.SetActive(false);
            }
            else {
                // Re-enables the button that RushButtonPressed disabled, so it works the next time
                // it is shown.
                currentConsultationRushButton.GetComponent<Button>().interactable = true;
                currentConsultationRushButton.SetActive(false);
                currentConsultationFinishButton.SetActive(true);
            }
        }

        // Friend timers are refreshed only when no load is running. A button whose deadline has
        // passed keeps the last text it showed.
        if(!loadingFriendConsultations) {
            for(int i = 0; i < friendConsultationList.Count; i++) {
                // Deadlines are ulong, so checking before subtracting is what keeps the difference
                // from wrapping around to a huge value.
                if(friendConsultationDeadlines[i] > ManagerScript.S.CurrentTime) {
                    TimeSpan ts =
                        TimeSpan.FromMilliseconds((double)(friendConsultationDeadlines[i] - ManagerScript.S.CurrentTime));
                    string textToDisplay = FormatTime(ts);
                    friendConsultationList[i].Find("Timer").GetComponent<HFTextUIHelper>().text = textToDisplay;
                }
            }
        }

        // Paging: when the consultation list is scrolled to its bottom (normalized position 0) and
        // not every friend has been requested, another load starts. A completed load sets the
        // index to the friend count, which stops this.
        if(!loadingFriendConsultations && currentFriendIndexDisplayed < ManagerScript.S.Friends.Count) {
            if(friendConsultationListScrollRect.verticalNormalizedPosition == 0) {
                StartCoroutine(LoadFriendConsultation());
            }
        }
    }
    #endregion

    #region setup functions
    public void Setup() {
        // Cleared before the rebuild. When friends are loaded, SetupCurrentConsultation also
        // raises loadingFriendConsultations and zeroes the paging index, so Update leaves the
        // lists alone while old buttons are torn down.
        hasConsultationRequest = false;
        SetupCurrentConsultation();

        // Shown by default; the check below hides it again when there are no friends.
        allFriendsPanelButton.gameObject.SetActive(true);

        if(ManagerScript.S.Friends.Count == 0) {
            allFriendsPanelButton.gameObject.SetActive(false);
        } else {
            // Old buttons are destroyed before the lists are cleared. Destroy takes effect at the
            // end of the frame, but nothing in the lists refers to them after the Clear calls
            // below.
            foreach(Transform consultationButton in friendConsultationList) {
                Destroy(consultationButton.gameObject);
            }

            // The dummy is created once and reused across setups. It is never added to
            // friendConsultationList, so the destroy loop above leaves it in place.
            if(dummy == null) {
                dummy = Instantiate(dummyButton);
                dummy.SetParent(friendConsultationListScrollRect.content);
            }

            profilePanel.SetActive(false);
            error.gameObject.SetActive(false);
            noRequests.gameObject.SetActive(false);
            loading.gameObject.SetActive(false);
            friendListPanel.SetActive(true);
            allFriendsPanel.SetActive(false);
            gameObject.SetActive(true);
            // Clearing both parallel lists together keeps their indices aligned for Update.
            friendConsultationList.Clear();
            friendConsultationDeadlines.Clear();

            setupComplete = true;

            // The coroutine clears friendConsultationData itself and then builds the new buttons.
            StartCoroutine(LoadFriendConsultation());
        }
    }

    /// <summary>
    /// Rebuilds the panel for the player's own consultation. It does nothing until friends are
    /// loaded; it then resets both consultation flags and sets one of them, or neither when there
    /// is no consultation or no Facebook connection.
    /// </summary>
    public void SetupCurrentConsultation() {
        if(ManagerUIScript.S.IsFriendsLoaded) {
            waitingForConsultation = false;
            consultationRenovationInProgress = false;
            loadingFriendConsultations = true;
            currentFriendIndexDisplayed = 0;
            facebookButton.interactable = true;

            if(ManagerUIScript.S.IsConnectedToFacebook) {
                facebookButton.transform.Find("Text").GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("inviteButton", GameTextManager.GameTextType.game, "Invite Friends");
                requestConsultationPanel.SetActive(true);
                // No pending request and no consulted renovation (neighborhood -1 marks none), so
                // the can-ask panel is shown with the first of two background colors.
                if(ManagerScript.S.Consultations.Count == 0 && ManagerScript.S.ConsultedRenovation.Neighborhood == -1) {
                    consultationTechTreeIcon.sprite = null;
                    canAskConsultationPanel.SetActive(true);
                    currentConsultationPanel.SetActive(false);
                    requestConsultationPanel.GetComponent<Image>().color = new Color32(135, 204, 158, 255);
                }
                else {
                    Sprite techTreeIcon = null;
                    RenovationInProgress reno = null;
                    string templateName = string.Empty;
                    // Exactly one pending consultation is the player's own request; any other
                    // count uses the consulted renovation and its template.
                    if(ManagerScript.S.Consultations.Count == 1) {
                        reno = ManagerScript.S.Consultations[0];
                        templateName = ManagerScript.S.ConsultationTemplates[0];
                    }
                    else {
                        reno = ManagerScript.S.ConsultedRenovation;
                        templateName = ManagerScript.S.ConsultedTemplate;
                    }

                    // Collection packs two indices into decimal digits: collectionID is the value
                    // divided by 10000, and materialID is the hundreds that remain. Example: 20305
                    // / 10000 = 2.0305, floored to 2, then (20305 - 20000) / 100 = 3.05, floored
                    // to 3.
                    int collectionID = Mathf.FloorToInt(reno.Collection / 10000f);
                    int materialID = Mathf.FloorToInt((reno.Collection - collectionID * 10000) / 100f);
                    int numPropsInSet = 0;
                    // Loads the template the renovation belongs to; its rooms index the prop, wall
                    // and floor collections used below.
                    Template template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, templateName, false);

                    MetaData tempMeta = new MetaData();
                    MetaDataType tempMetaType = new MetaDataType();

                    // Type selects where the item lives in the template: 1 is a prop set's
                    // collection, 2 a wall collection and 3 a floor collection. Each branch names
                    // the renovation through AppraiseManagerGetRenoPreferences and takes its icon
                    // from the first required ID.
                    if(reno.Type == 1) {
                        try {
                            // Any lookup failure, such as an out-of-range room, set or collection
                            // index, cancels the consultation and re-runs this method so the panel
                            // shows the state after cancelling; return stops the rest of this run.
                            ManagerScript.S.GetMetaData(template.Rooms[reno.Room].Props[reno.Set].Collections[collectionID].FurnitureIndex, out tempMeta);
                            ManagerScript.S.GetMetaDataType(tempMeta.metaTypeID, out tempMetaType, collectionID, tempMeta.size, ref numPropsInSet);
                        } catch {
                            Debug.LogError("Cancelling invalid consultation");
                            ManagerScript.S.CancelledConsultation();
                            SetupCurrentConsultation();
                            return;
                        }

                        // The first five characters of an ability ID name the ability, as they do
                        // elsewhere in this class.
                        ManagerScript.S.GetTechTreeIcons(tempMetaType.requiredIDs[0].Substring(0, 5), out techTreeIcon);
                        RCToBCRow renovationRow = ManagerScript.S.AppraiseManagerGetRenoPreferences(tempMeta.size, tempMeta.renovationCapability, tempMetaType.materialTypes[materialID]);
                        currentConsultationPanel.transform.Find("Consultation").GetComponent<HFTextUIHelper>().text = renovationRow.Name;
                    }
                    else if(reno.Type == 2) {
                        try {
                            ManagerScript.S.GetMetaData(template.Rooms[reno.Room].WallCollection[collectionID].StructureIndex, out tempMeta);
                            ManagerScript.S.GetMetaDataType(tempMeta.metaTypeID, out tempMetaType, numPropsInSet, tempMeta.size, ref numPropsInSet);
                        } catch {
                            Debug.LogError("Cancelling invalid consultation");
                            ManagerScript.S.CancelledConsultation();
                            SetupCurrentConsultation();
                            return;
                        }

                        ManagerScript.S.GetTechTreeIcons(tempMetaType.requiredIDs[0].Substring(0, 5), out techTreeIcon);
                        RCToBCRow renovationRow = ManagerScript.S.AppraiseManagerGetRenoPreferences(tempMeta.size, tempMeta.renovationCapability, tempMetaType.materialTypes[materialID]);
                        currentConsultationPanel.transform.Find("Consultation").GetComponent<HFTextUIHelper>().text = renovationRow.Name;
                    }
                    else if(reno.Type == 3) {
                        try {
                            ManagerScript.S.GetMetaData(template.Rooms[reno.Room].FloorCollection[collectionID].StructureIndex, out tempMeta);
                            ManagerScript.S.GetMetaDataType(tempMeta.metaTypeID, out tempMetaType, numPropsInSet, tempMeta.size, ref numPropsInSet);
                        } catch {
                            Debug.LogError("Canceling invalid consultation");
                            ManagerScript.S.CancelledConsultation();
                            SetupCurrentConsultation();
                            return;
                        }

                        ManagerScript.S.GetTechTreeIcons(tempMetaType.requiredIDs[0].Substring(0, 5), out techTreeIcon);
                        RCToBCRow renovationRow = ManagerScript.S.AppraiseManagerGetRenoPreferences(tempMeta.size, tempMeta.renovationCapability, tempMetaType.materialTypes[materialID]);
                        currentConsultationPanel.transform.Find("Consultation").GetComponent<HFTextUIHelper>().text = renovationRow.Name;
                    }

                    // Neighborhood -1 means there is no consulted renovation, so only the player's
                    // own request is pending and the countdown is shown.
                    if(ManagerScript.S.ConsultedRenovation.Neighborhood == -1) {
                        currentConsultationPanel.transform.Find("Donator")
                            .GetComponent<HFTextUIHelper>().text = "Your Request";
                        currentConsultationTimerPanel.SetActive(true);
                        currentConsultationRushButton.SetActive(false);
                        currentConsultationFinishButton.SetActive(false);
                        waitingForConsultation = true;
                    }
                    else {
                        currentConsultationTimerPanel.SetActive(false);
                        consultationRenovationInProgress = true;
                    }

                    // Donations override the state: if the first donator list has an entry, the
                    // request counts as in progress. A non-empty first donator is looked up in
                    // Friends for display, and an empty string shows "Finishing...".
                    if(ManagerScript.S.Donators.Count > 0 && ManagerScript.S.Donators[0].List.Count > 0) {
                        if(ManagerScript.S.Donators[0].List[0] != string.Empty) {
                            currentConsultationPanel.transform.Find("Donator")
                                .GetComponent<HFTextUIHelper>().text = ManagerScript.S.Friends
                                [ManagerScript.S.Donators[0].List[0]] + " started working on your...";
                        }
                        else {
                            currentConsultationPanel.transform.Find("Donator")
                                .GetComponent<HFTextUIHelper>().text = "Finishing...";
                        }
                        currentConsultationTimerPanel.SetActive(false);
                        waitingForConsultation = false;
                        consultationRenovationInProgress = true;
                    }

                    // Shared end of the active branch: icon, panel swap and the second background
                    // color.
                    consultationTechTreeIcon.sprite = techTreeIcon;
                    canAskConsultationPanel.SetActive(false);
                    currentConsultationPanel.SetActive(true);
                    requestConsultationPanel.GetComponent<Image>().color = new Color32(59, 89, 152, 255);
                }
            } else {
                // Without a Facebook connection, the button offers to connect and the request
                // panel is hidden entirely.
                facebookButton.transform.Find("Text").GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("connectToFacebook", GameTextManager.GameTextType.game, "Connect to Facebook");
                requestConsultationPanel.SetActive(false);
            }
        }
    }
    #endregion

    #region time format
    /// <summary>
    /// Shows only the two largest units, dropping smaller ones. Example: 90061000 ms is 1 day 1
    /// hour 1 minute 1 second and displays "1d  1h"; 45000 ms displays "45s".
    /// </summary>
    string FormatTime(TimeSpan ts) {
        if(ts.Days > 0) {
            return string.Format("{0}d  {1}h", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
        }
        else if(ts.Hours > 0) {
            return string.Format("{0}h  {1}m", ts.Hours, ts.Minutes, ts.Seconds);
        }
        else if(ts.Minutes > 0) {
            return string.Format("{0}m  {1}s", ts.Minutes, ts.Seconds);
        }
        else {
            return string.Format("{0}s", ts.Seconds);
        }
    }
    #endregion

    #region rush consultation
    public void RushButtonPressed() {
        // Disabled at once so the rush cannot be requested twice; Update enables it again once the
        // deadline passes.
        currentConsultationRushButton.GetComponent<Button>().interactable = false;
        ManagerScript.S.RenovationManagerRushRenovation(-1, false);
    }
    #endregion

    #region finish consultation
    /// <summary>
    /// Takes the player to the consulted renovation's location. When NeighborhoodManagerScript.S
    /// exists, the move goes through QuickGotoRoom with that neighborhood, house and room;
    /// otherwise the room and set are written to GameUIScript and the camera moves directly.
    /// </summary>
    public void FinishButtonPressed() {
        if(NeighborhoodManagerScript.S != null) {
            ManagerScript.S.Owned = true;
            ManagerUIScript.S.QuickGotoRoom(ManagerScript.S.ConsultedRenovation.Neighborhood, ManagerScript.S.ConsultedRenovation.House,
                ManagerScript.S.ConsultedRenovation.Room, -1, -1, false);
            ManagerUIScript.S.Cancel();
        }
        else {
            GameUIScript.S.CurrentRoom = ManagerScript.S.ConsultedRenovation.Room;
            GameUIScript.S.CurrentSetType = ManagerScript.S.ConsultedRenovation.Set;

            // A room above 0 goes straight to that room. Room 0 or below shows the exterior, with
            // the transition chosen from the current UI state; states not listed in the switch
            // make no transition.
            if(ManagerScript.S.ConsultedRenovation.Room > 0) {
                GameManagerScript.S.DirectToRoom();
            }
            else {
                GameManagerScript.S.HideRoof(false, false);
                switch(GameUIScript.S.CurrentUIState) {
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

            GameUIScript.S.Cancel();
            ManagerUIScript.S.Cancel();
        }
    }
    #endregion

    #region facebook button press
    public void FacebookButtonPressed() {
        // Does nothing until friends are loaded. Unconnected players start the login on the
        // OptionMenuUIScript three parents up, so this object must stay at that depth under it;
        // connected players get an external page opened.
        if(ManagerUIScript.S.IsFriendsLoaded) {
            if(!ManagerUIScript.S.IsConnectedToFacebook) {
                transform.parent.parent.parent.GetComponent<OptionMenuUIScript>().FacebookLoginButtonPressed();
            }
            else {
                Application.OpenURL("https://www.facebook.com/houseflipthegame/");
            }
        }
    }
    #endregion

    #region friend profile
    public void ShowFriendProfile(string playfabID, string playerProfileDisplayName, Sprite playerProfilePicture) {
        // Returns at once; the coroutine fills and shows the profile panel once the friend's
        // profile has loaded.
        StartCoroutine(LoadAndProcessProfile(playfabID, playerProfileDisplayName, playerProfilePicture));
    }
    #endregion

    #region consultation list
    /// <summary>
    /// Runs only when logged in to cloud storage. The fetch, and the clearing of the loading flag
    /// and notices, happen only for PlayFab storage.
    /// </summary>
    IEnumerator LoadFriendConsultation() {
        if(CloudStorageDataManager.IsLogin()) {
            // The array holds the keys of Friends, which are player IDs, since Friends[id] yields
            // the display name; these IDs are what is sent to cloud storage.
            string[] friendNames = new string[ManagerScript.S.Friends.Keys.Count];
            loading.SetActive(true);
            ManagerScript.S.Friends.Keys.CopyTo(friendNames, 0);
            int numButtonsCreated = 0;

            loadingFriendConsultations = true;

            friendConsultationData.Clear();

            #region load friendlist
            // The full friend list is built only when its container is empty, so later loads reuse
            // the buttons already there. Height is 125 units per friend; for example, 8 friends
            // give 1000.
            if(allFriendsListPanel.childCount == 0) {
                string debugString = "Friend names: ";

                for(int i = 0; i < friendNames.Length; i++) {
                    GameObject friendButton = Instantiate(Resources.Load<GameObject>("UI/FriendButton"), Vector3.zero, Quaternion.identity);
                    friendButton.transform.SetParent(allFriendsListPanel);
                    friendButton.GetComponent<FriendButtonScript>().Setup(ManagerScript.S.Friends[friendNames[i]], friendNames[i]);
                    debugString += "\n" + friendNames[i];
                }

                allFriendsListPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 125 * ManagerScript.S.Friends.Count);
                allFriendsListScrollRect.verticalNormalizedPosition = 1f;

                Debug.Log(debugString);
            }
            #endregion

            #region get friend consultation
            if(CloudStorageDataManager.usingCouldStorageType == CloudStorageType.PlayFab) {
                bool gotConsultation = false;
                // Both callbacks set gotConsultation, so the wait below ends whether the request
                // succeeds or fails; a failure adds no buttons.
                CloudStorageDataManager.HF_GetConsultationData(new List<string>(friendNames), "consultation",
                    (Dictionary<string, WyrmTale.JSON> result)=> {
                        List<string> friendIdList = new List<string>(result.Keys);
                        foreach(string friendId in friendIdList) {
                            // Each result's "data" string becomes ConsultationData through that
                            // type's explicit conversion.
                            ConsultationData friendConsultationIterator =
                                (ConsultationData)result[friendId].ToString("data");
                            string friendName = ManagerScript.S.Friends[friendId];
                            Debug.Log("Retrieved friend " + friendName + " with player ID " + friendId);
                            if(CheckAndGenerateFriendConsultation(friendConsultationIterator, friendName, friendId)) {
                                numButtonsCreated++;
                            }
                        }

                       gotConsultation = true;
                    },
                    (string error)=> {
                        Debug.LogError("Failed to get consultations");
                        gotConsultation = true;
                    });

                // Polls once per second, so the list can appear up to a second after the response
                // arrives.
                while(!gotConsultation) {
                    yield return new WaitForSeconds(1f);
                }

                // Marks every friend as requested, which stops Update from paging again.
                currentFriendIndexDisplayed = friendNames.Length;

                if(hasConsultationRequest) {
                    noRequests.SetActive(false);
                }
                else {
                    noRequests.SetActive(true);
                }
                loading.SetActive(false);
                loadingFriendConsultations = false;
            }
            #endregion
        }
    }

    /// <summary>
    /// Turns one friend's consultation data into a list button and returns true only when a button
    /// was made. A consultation qualifies when its first deadline is still ahead and either there
    /// are no donation lists or the first one is below MAX_DONATIONS. Only entry 0 of Deadlines,
    /// Donations, Consultations and Templates is used.
    /// </summary>
    bool CheckAndGenerateFriendConsultation(ConsultationData consultationData, string friendName, string friendId) {
        Debug.Log("Consultation deadline count: " + consultationData.Deadlines.Count);
        bool processing = false;
        bool created = false;
        if(consultationData.Donations.Count > 0) {
            Debug.Log("Consultation donations count: " + consultationData.Donations[0].List.Count);
        }
        else {
            Debug.Log("Consultation donations count: 0");
        }

        if(consultationData.Deadlines.Count > 0 &&
            consultationData.Deadlines[0] > ManagerScript.S.CurrentTime &&
            (consultationData.Donations.Count == 0 || consultationData.Donations[0].List.Count < ManagerScript.MAX_DONATIONS)) { //Room is under construction
            processing = true;
        }

        if(processing) { //Add to friendConsultationlist
            Debug.Log("Processing consultation from " + friendName);
            // The cost is later shown on the button and compared with the player's Sweat.
            int softCost = consultationData.Consultations[0].Cost;
            string collectionName = string.Empty;
            string collectionType = string.Empty;
            string requiredUnlockedID = string.Empty;
            Sprite techTreeIcon = null;
            bool unlocked = false;

            RetrieveCollectionInfo(consultationData.Templates[0], consultationData.Consultations[0], out collectionName,
                out collectionType, out techTreeIcon, out unlocked, out requiredUnlockedID);

            // An empty name is how RetrieveCollectionInfo signals a failed lookup or an unhandled
            // type, so no button is made.
            if(collectionName == string.Empty) {
                Debug.LogError("Friend has invalid consultation.");
            }
            else {
                hasConsultationRequest = true;
                created = true;

                // Keyed by friend ID; Dictionary.Add throws on a repeated key, and the dictionary
                // is cleared at the start of each load.
                friendConsultationData.Add(friendId, consultationData);

                // Create a button here
                Transform friendConsultationButton = Instantiate(Resources.Load<Transform>("UI/FriendConsultationButton"));
                friendConsultationButton.SetParent(friendConsultationListScrollRect.content);
                friendConsultationButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                friendConsultationList.Add(friendConsultationButton);
                // Content height is 170 units per button plus one extra row, with the dummy moved
                // to the end; for example, 3 buttons give 170 * 4 = 680.
                friendConsultationListScrollRect.content.sizeDelta = new Vector2(1, 170 * (friendConsultationList.Count + 1));
                friendConsultationListScrollRect.verticalNormalizedPosition = 1f;
                dummy.SetAsLastSibling();

                // Added in the same order as the button, so index i of both lists matches for
                // Update.
                friendConsultationDeadlines.Add(consultationData.Deadlines[0]);


                // The button's name carries the friend ID that the click handlers pass to
                // VisitHome.
                friendConsultationButton.name = friendId;
                friendConsultationButton.Find("FriendName").GetComponent<HFTextUIHelper>().text = friendName;
                friendConsultationButton.Find("Renovation").GetComponent<HFTextUIHelper>().text = collectionName;
                friendConsultationButton.Find("TechIcon").GetComponent<Image>().sprite = techTreeIcon;
                friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton").gameObject.SetActive(true);
                friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton/Text").GetComponent<HFTextUIHelper>().text = softCost.ToString();

                // Three exclusive states decide what a click does. Locked: both targets open the
                // skill guide for the required ability ID. Not enough Sweat: the go button is made
                // non-interactable, so only the background opens the Sweat guide. Affordable: both
                // targets visit the friend's home.
                if(!unlocked) { //Ability locked
                    friendConsultationButton.Find("Background/LockedIcon").gameObject.SetActive(true);
                    friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton/Icon").GetComponent<Image>().color = Color.grey;
                    friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton").GetComponent<Button>().onClick.AddListener(() => {
                        ManagerUIScript.S.ShowGuidePurchasePanel("Skill", requiredUnlockedID);
                    });
                    friendConsultationButton.Find("Background").GetComponent<Button>().onClick.AddListener(() => {
                        ManagerUIScript.S.ShowGuidePurchasePanel("Skill", requiredUnlockedID);
                    });
                }
                else if(softCost > ManagerScript.S.Sweat) { //Not enough sweat
                    friendConsultationButton.Find("Background/InvalidIcon").gameObject.SetActive(true);
                    friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton/Icon").GetComponent<Image>().color = Color.red;
                    friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton").GetComponent<Button>().interactable = false;
                    friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton").GetComponent<Button>().onClick.AddListener(() => {
                        // The shortfall is computed at click time from the current Sweat; for
                        // example, a cost of 50 with 20 Sweat asks for 30.
                        ManagerUIScript.S.ShowGuidePurchasePanel("Sweat", string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, softCost - ManagerScript.S.Sweat);
                    });
                    friendConsultationButton.Find("Background").GetComponent<Button>().onClick.AddListener(() => {
                        ManagerUIScript.S.ShowGuidePurchasePanel("Sweat", string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, softCost - ManagerScript.S.Sweat);
                    });
                }
                else {
                    friendConsultationButton.Find("Background/ValidIcon").gameObject.SetActive(true);
                    friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton/Icon").GetComponent<Image>().color = Color.white;

                    friendConsultationButton.Find("HFAnimUIObject/Base/GotoButton").GetComponent<Button>().onClick.AddListener(() => {
                        VisitHome(friendConsultationButton.name, consultationData.Consultations[0].Neighborhood, consultationData.Consultations[0].House,
                            consultationData.Consultations[0].Room);
                    });
                    friendConsultationButton.Find("Background").GetComponent<Button>().onClick.AddListener(() => {
                        VisitHome(friendConsultationButton.name, consultationData.Consultations[0].Neighborhood, consultationData.Consultations[0].House,
                            consultationData.Consultations[0].Room);
                    });
                }
            }
        }

        return created;
    }

    /// <summary>
    /// Starts loading the friend's profile and shows the name and picture at once. It then polls
    /// every quarter second until ManagerScript reports the profile loaded, and only then fills the
    /// stats and skill badges.
    /// </summary>
    IEnumerator LoadAndProcessProfile(string playfabID, string playerProfileDisplayName, Sprite playerProfilePicture) {
        ManagerScript.S.LoadFriendProfile(playfabID, true);
        username.gameObject.GetComponent<HFTextUIHelper>().text = playerProfileDisplayName;
        profilePicture.sprite = playerProfilePicture;

        while(!ManagerScript.S.FriendProfileLoaded) {
            yield return new WaitForSeconds(0.25f);
        }

        // "C0" formats the value as currency with no decimals in the current culture.
        netWorth.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.FriendProfile.LifeTimeEarnings.ToString("C0");
        numHousesFlipped.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.FriendProfile.NumHousesFlipped.ToString();
        largestProfit.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.FriendProfile.LargestProfit.ToString("C0");
        highestSale.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.FriendProfile.HighestHouseValue.ToString("C0");

        // Earlier badge panels are destroyed. The new layout sizes come from the panel counters
        // below, not from child counts, so destruction at the end of the frame does not affect
        // them.
        foreach(Transform child in renovationDisplayPanel) {
            Destroy(child.gameObject);
        }
        foreach(Transform child in stagingDisplayPanel) {
            Destroy(child.gameObject);
        }
        int numPanels = 0;
        // Show friend ability which sorted according to tech tree classification
        GameObject currentRenoPanel = null;
        int currentNumRenoPanels = 0;
        int currentRenoBadge = 0;
        int maxRenoBadges = 0;
        GameObject currentStagePanel = null;
        int currentNumStagePanels = 0;
        int currentStageBadge = 0;
        int maxStageBadges = 0;
        Sprite techTreeSprite = null;
        // Each ability ID holds a five-character name followed by a three-digit level.
        // FriendAbilitiesNext is read at the same index, so both lists must be in step.
        List<string> friendAbilities = new List<string>(ManagerScript.S.FriendUnlockedAbilities);
        for(int i = 0; i < friendAbilities.Count; i++) {
            string friendAbilityName = friendAbilities[i].Substring(0, 5);
            int level = Int32.Parse(friendAbilities[i].Substring(5, 3));
            int exp = ManagerScript.S.FriendAbilitiesNext[i];
            // Level 0 abilities are not shown. Names containing SCL or SCO go to the staging
            // panel, and all others go to the renovation panel.
            if(level != 0) {
                if(!friendAbilityName.Contains("SCL") && !friendAbilityName.Contains("SCO")) {
                    // The badge limit starts at 0, so the first ability always creates a panel,
                    // and a new panel is made each time the current one's children are used up.
                    // Example: panels with 4 children and 6 renovation abilities give 2 panels,
                    // the second holding 2 badges.
                    if(currentRenoBadge == maxRenoBadges) {
                        currentRenoBadge = 0;
                        numPanels++;
                        currentNumRenoPanels++;

                        currentRenoPanel = Instantiate(Resources.Load<GameObject>("UI/SkillDisplayPanel"), Vector3.zero, Quaternion.identity);
                        currentRenoPanel.transform.SetParent(renovationDisplayPanel, false);
                        maxRenoBadges = currentRenoPanel.transform.childCount;
                    }

                    int exptrack = 0;
                    Transform currentStat = currentRenoPanel.transform.GetChild(currentRenoBadge);
                    ManagerScript.S.GetTechTreeIcons(friendAbilityName, out techTreeSprite);
                    currentStat.GetChild(1).GetChild(0).GetComponent<Image>().sprite = techTreeSprite;

                    Ability ability = null;
                    bool found = ManagerScript.S.Abilities.TryGetValue(friendAbilities[i], out ability);

                    if(found) {
                        // The experience row is the level plus three per tier above the first,
                        // clamped to the last table row. Example: level 2 at tier 3 gives 2 + 3 *
                        // 2 = 8.
                        int tableRow = level + 3 * (ability.Tier - 1);
                        if(tableRow > ManagerScript.S.TableLevelExp.Keys.Count - 1) {
                            tableRow = ManagerScript.S.TableLevelExp.Keys.Count - 1; // Cap at max
                        }
                        exptrack = ManagerScript.S.TableLevelExp[tableRow].ExpNeeded;
                    }

                    // Fill is 1 minus exp divided by the row's ExpNeeded; for example, exp 30
                    // against 120 gives 0.75.
                    currentStat.GetChild(0).GetComponent<Image>().fillAmount = 1 - ((float)exp / (float)exptrack);
                    currentStat.gameObject.SetActive(true);
                    currentRenoBadge++;
                } else {
                    // Same panel-filling scheme as for renovation, with the staging panel's own
                    // counters.
                    if(currentStageBadge == maxStageBadges) {
                        currentStageBadge = 0;
                        numPanels++;
                        currentNumStagePanels++;
                        currentStagePanel = Instantiate(Resources.Load<GameObject>("UI/SkillDisplayPanel"), Vector3.zero, Quaternion.identity);
                        currentStagePanel.transform.SetParent(stagingDisplayPanel, false);
                        maxStageBadges = currentStagePanel.transform.childCount;
                    }

                    int exptrack = 0;
                    Transform currentStat = currentStagePanel.transform.GetChild(currentStageBadge);
                    ManagerScript.S.GetTechTreeIcons(friendAbilityName, out techTreeSprite);
                    currentStat.GetChild(1).GetChild(0).GetComponent<Image>().sprite = techTreeSprite;

                    Ability ability = null;
                    bool found = ManagerScript.S.Abilities.TryGetValue(friendAbilities[i], out ability);

                    if(found) {
                        int tableRow = level + 3 * (ability.Tier - 1);
                        if(tableRow > ManagerScript.S.TableLevelExp.Keys.Count - 1) {
                            tableRow = ManagerScript.S.TableLevelExp.Keys.Count - 1; // Cap at max
                        }
                        exptrack = ManagerScript.S.TableLevelExp[tableRow].ExpNeeded;
                    }

                    currentStat.GetChild(0).GetComponent<Image>().fillAmount = 1 - ((float)exp / (float)exptrack);
                    currentStat.gameObject.SetActive(true);
                    currentStageBadge++;
                }
            }
        }

        // Each panel row is 80 units tall; both display panels are resized and reset to their
        // anchors.
        renovationDisplayPanel.sizeDelta = new Vector2(renovationDisplayPanel.sizeDelta.x, 80 * currentNumRenoPanels);
        renovationDisplayPanel.anchoredPosition = Vector2.zero;

        stagingDisplayPanel.sizeDelta = new Vector2(stagingDisplayPanel.sizeDelta.x, 80 * currentNumStagePanels);
        stagingDisplayPanel.anchoredPosition = Vector2.zero;

        // The staging group sits directly below the renovation rows; for example, a renovation
        // group at y = -100 with 2 panels puts it at -260.
        stagingGroup.anchoredPosition = new Vector2(0, renovationGroup.anchoredPosition.y - (80 * currentNumRenoPanels));

        // Scroll height grows from the size recorded in Awake by 80 units per panel of either
        // kind.
        profilePanelScrollRect.content.sizeDelta = new Vector2(originalSize.x, originalSize.y + 80 * (currentNumRenoPanels + currentNumStagePanels));
        profilePanelScrollRect.verticalNormalizedPosition = 1f;

        // The profile panel is activated before its HouseListUIScript is looked up, because
        // GetComponentInChildren skips inactive objects by default.
        profilePanel.SetActive(true);
        profilePanel.GetComponentInChildren<HouseListUIScript>().Setup(ManagerScript.S.FriendSaveStates, playerProfileDisplayName);
        friendListPanel.SetActive(false);
    }
    #endregion

    #region visit home
    public void VisitHome(int id, int roomID = -1) {
        // Closes the menu before asking ManagerScript for the visit; roomID is -1 when no room is
        // given.
        ManagerUIScript.S.ToggleMenu();
        ManagerScript.S.VisitFriendHome(id, roomID);
    }

    public void VisitHome(string id, int neighborhoodID, int houseID, int roomID) {
        // Stores the chosen friend's consultation data on ManagerScript and starts loading that
        // friend's profile; LoadFriendHouse completes the visit once it arrives. The id must be a
        // key of friendConsultationData, which holds every friend with a button.
        ManagerScript.S.FriendConsultationData = friendConsultationData[id];
        ManagerScript.S.LoadFriendProfile(id, true);
        StartCoroutine(LoadFriendHouse(neighborhoodID, houseID, roomID));
    }

    IEnumerator LoadFriendHouse(int neighborhoodID, int houseID, int roomID) {
        // Checks once per frame; StopLoadFriendHouse ends the wait early.
        while(!ManagerScript.S.FriendProfileLoaded && !forceStopLoadFriendHouse) {
            yield return new WaitForEndOfFrame();
        }

        if(forceStopLoadFriendHouse) {
            forceStopLoadFriendHouse = false;
            yield break;
        }
        else if(ManagerScript.S.FriendProfile != null) {
            // Visits only when the friend's first save state owns the consultation's house, with
            // HouseOwned x compared to the neighborhood and y to the house; otherwise nothing
            // happens.
            if((int)ManagerScript.S.FriendSaveStates[0].HouseOwned.x == neighborhoodID &&
                (int)ManagerScript.S.FriendSaveStates[0].HouseOwned.y == houseID) {
                VisitHome(0, roomID);
            }
        }
    }

    public void StopLoadFriendHouse() {
        forceStopLoadFriendHouse = true;
    }

    /// <summary>
    /// Resolves a renovation into a display name, a tech tree icon and a lock state. All outputs
    /// start empty or false, so any early return leaves collectionName empty, which the caller
    /// treats as invalid.
    /// </summary>
    void RetrieveCollectionInfo(string template, RenovationInProgress renovation, out string collectionName,
        out string collectionType, out Sprite techTreeSprite, out bool unlocked, out string requiredUnlockedID) {
        collectionName = string.Empty;
        collectionType = string.Empty;
        requiredUnlockedID = string.Empty;
        unlocked = false;
        int collectionID = renovation.Collection;
        int materialID = 0;
        Template temp = ManagerScript.S.Load(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, template, false);

        Debug.LogError("Retrieving collection ID: " + renovation.Collection);

        techTreeSprite = null;
        string abilityID = string.Empty;

        // Three encodings: 10000 and above hold both a collection and a material, 100 to 9999 hold
        // only a material, and below 100 both are 0. Example: 305 gives collection 0 and material
        // 3; 57 gives 0 and 0.
        if(renovation.Collection >= 10000) {
            collectionID = Mathf.FloorToInt(renovation.Collection / 10000f);
            materialID = Mathf.FloorToInt((renovation.Collection - collectionID * 10000) / 100f);
        }
        else if(renovation.Collection >= 100) {
            collectionID = 0;
            materialID = Mathf.FloorToInt(renovation.Collection / 100f);
        }
        else {
            materialID = 0;
            collectionID = 0;
        }

        Debug.LogError("Parsed collection ID: " + collectionID);
        Debug.LogError("Parsed material ID: " + materialID);

        int numPropsInSet = 0;
        MetaData tempMeta = new MetaData();
        MetaDataType tempMetaType = new MetaDataType();
        // Types 1 to 3 look up the item as SetupCurrentConsultation does, but both the name and
        // the required ID come from the material's entry. Type 1 converts the name through
        // AppraiseManagerGetRenoPreferences only when an ability is required; types 2 and 3 always
        // convert it.
        if(renovation.Type == 1) {
            try {
                ManagerScript.S.GetMetaData(temp.Rooms[renovation.Room].Props[renovation.Set].Collections[collectionID].FurnitureIndex, out tempMeta);
                ManagerScript.S.GetMetaDataType(tempMeta.metaTypeID, out tempMetaType, collectionID, tempMeta.size, ref numPropsInSet);
            } catch {
                return;
            }

            collectionName = tempMetaType.materialTypes[materialID];
            collectionType = tempMeta.renovationCapability;
            abilityID = tempMetaType.requiredIDs[materialID];

            if(abilityID != string.Empty) {
                RCToBCRow renovationRow = ManagerScript.S.AppraiseManagerGetRenoPreferences(tempMeta.size, collectionType, collectionName);
                collectionName = renovationRow.Name;
                collectionType = string.Empty;
            }
        }
        else if(renovation.Type == 2) {
            try {
                ManagerScript.S.GetMetaData(temp.Rooms[renovation.Room].WallCollection[collectionID].StructureIndex, out tempMeta);
                ManagerScript.S.GetMetaDataType(tempMeta.metaTypeID, out tempMetaType, collectionID, tempMeta.size, ref numPropsInSet);
            } catch {
                return;
            }

            collectionName = tempMetaType.materialTypes[materialID];
            collectionType = tempMeta.renovationCapability;
            abilityID = tempMetaType.requiredIDs[materialID];

            RCToBCRow renovationRow = ManagerScript.S.AppraiseManagerGetRenoPreferences(tempMeta.size, collectionType, collectionName);
            collectionName = renovationRow.Name;
            collectionType = string.Empty;
        }
        else if(renovation.Type == 3) {
            try {
                ManagerScript.S.GetMetaData(temp.Rooms[renovation.Room].FloorCollection[collectionID].StructureIndex, out tempMeta);
                ManagerScript.S.GetMetaDataType(tempMeta.metaTypeID, out tempMetaType, collectionID, tempMeta.size, ref numPropsInSet);
            } catch {
                return;
            }

            collectionName = tempMetaType.materialTypes[materialID];
            collectionType = tempMeta.renovationCapability;
            abilityID = tempMetaType.requiredIDs[materialID];

            RCToBCRow renovationRow = ManagerScript.S.AppraiseManagerGetRenoPreferences(tempMeta.size, collectionType, collectionName);
            collectionName = renovationRow.Name;
            collectionType = string.Empty;
        }
        else if(renovation.Type == 4) {
            // Type 4 has a fixed name and required ID; any other type leaves the name empty.
            collectionName = "Wall demolition";
            abilityID = "SPE03001";
        }
        requiredUnlockedID = abilityID;
        // With no required ability, the renovation counts as unlocked and has no icon.
        if(abilityID == string.Empty) {
            unlocked = true;
            return;
        }
        ManagerScript.S.GetTechTreeIcons(abilityID.Substring(0, 5), out techTreeSprite);
        // Unlocked when some player ability has the same five-character prefix at a level at least
        // the required one; for example, a required level of 1 is met by owned level 2 of the same
        // ability.
        unlocked = ManagerScript.S.UnlockedAbilities.FindIndex(x => (x.Substring(0, 5) == abilityID.Substring(0, 5) &&
            Int32.Parse(x.Substring(5, 3)) >= Int32.Parse(abilityID.Substring(5, 3)))) > -1;
    }
    #endregion

    #region all friends list
    public void ShowAllFriendsList() {
        // Opening activates the panel first so the appear animation can play, then scrolls to the
        // top when it ends. Closing deactivates the panel only after the disappear animation
        // finishes.
        if(!allFriendsPanel.activeSelf) {
            allFriendsPanel.SetActive(true);
            allFriendsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(() => {
                allFriendsListScrollRect.verticalNormalizedPosition = 1f;
            });
        } else {
            allFriendsPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(() => {
                allFriendsPanel.SetActive(false);
            });
        }
    }
    #endregion
}
