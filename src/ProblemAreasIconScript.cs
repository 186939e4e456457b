using UnityEngine;
using UnityEngine.UI;

/***********************************************************
 * This script manages the individual checklist cells in
 * the renovation manager ui
 ***********************************************************/

public class ProblemAreasIconScript : MonoBehaviour {
    public HFTextUIHelper roomText; //The text of the room
    public HFTextUIHelper statusText; //Completed, incomplete or time left
    public HFTextUIHelper rushAmount; //How much it will cost to rush this renovation

    //The different buttons on the cell
    public GameObject gotoButton;   
    public GameObject finishButton;
    public GameObject finishButtonAnimationObject;
    public GameObject rushButton;

    //The colored backgrounds
    public GameObject incompleteBackground;
    public GameObject doneBackground;
    public GameObject collectBackground;
    public Image icon; //The icon of the renovation

    private bool settingUp = true; //Checks if we are setting this module up and don't want to trigger anything
    private bool isStaging = false; //Whether this renovation is a staging renovation
    private bool complete = false; //Checks if this renovation is done
    /// <summary>
    /// Set by the rush button and cleared only in UpdateRenovation, so finish stays blocked until
    /// the cell is configured again.
    /// </summary>
    private bool waitingForRush = false; //Doesn't let you hit finish until we receive confirmation from the server
    private ulong deadline = 0; //When is this renovation supposed to be done       
    private ulong time = 0; //Shows how much time is left on a timer

    //Ids of the various different assets this renovation is attached to
    private int neighborhoodID = -1;
    private int houseID = -1;
    private int room = -1;
    private int type = -1;
    private int set = -1;
    private int index = -1;

    public GameObject incompleteIcon;   //An icon of a wrench
    public GameObject completeIcon;     //An icon of a check

    public HFAnimUIObjectScript rushButtonAnimator;
    public HFAnimUIObjectScript finishButtonAnimator;

    void Update() {
        if (index > -2 && !complete && !settingUp) { //If we didn't find the renovation, and we don't have it marked as complete yet, and we're not setting up 
            // Both values are ulong, so this wraps to a huge number once the deadline has passed.
            // In that case every branch below either overwrites time or returns before it is
            // shown.
            time = deadline - ManagerScript.S.CurrentTime; //Time left until the deadline

            //Calculate how much time we have left differently depending on our type of renovation. Happy hour and flipped renos go faster
            if (index > -1 && ManagerScript.S.HadEvents[index] == 1) { //If we have pressed the happy hour button (We know by checking if the whole house has that happy hour
                rushButton.SetActive(false); //Grey out the rush button
                // This value does not depend on CurrentTime, so the shown time stays the same
                // every frame. This branch never marks the cell complete.
                time = (ulong)Mathf.CeilToInt(ManagerScript.S.RenovationTime[index] * (1 - RenovationManager.MID_RENOVATION_EVENT_TIME)) + 2; //Gives us our new deadline
            } else if (index == -1 && ManagerScript.S.ConsultedHadEvent == 1){ //Otherwise if we are flipping and we already pressed happy hour
                rushButton.SetActive(false); //Grey out the rush button
                time = (ulong)Mathf.CeilToInt(ManagerScript.S.ConsultedRenovationTime * (1 - RenovationManager.MID_RENOVATION_EVENT_TIME)) + 2; //Give us our new deadline
            } else { //Otherwise if we reach our deadline
                // The comparison is strict, so when the deadline equals CurrentTime the row still
                // shows a zero timer for that frame.
                if (deadline < ManagerScript.S.CurrentTime) {
                    rushButton.SetActive(true); //Show the rush button
                    finishButton.SetActive(false); //Hide the finish button

                    statusText.text = GameTextManager._instance.GetText("collect", GameTextManager.GameTextType.game, "Collect"); //Show the collect text

                    rushButtonAnimator.PlayObjectDisappearAnim(() => {
                        // These child paths must match the prefab hierarchy; otherwise Find
                        // returns null and the callback throws.
                        finishButtonAnimationObject.transform.Find("Base/FinishButton").gameObject.SetActive(true);
                        finishButtonAnimationObject.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(() => { }, 0f);
                        rushButtonAnimator.transform.Find("Base/RushButton").gameObject.SetActive(false);
                    }, 2f);

                    // Setting complete stops Update from reaching this branch, and starting the
                    // animation again, on later frames.
                    complete = true;

                    //Hide the normal backgrounds and show the collect background
                    incompleteBackground.SetActive(false);
                    doneBackground.SetActive(false);
                    collectBackground.SetActive(true);

                    //Hide the normal icons
                    completeIcon.SetActive(false);
                    incompleteIcon.SetActive(false);
                    return;
                }
            }     

            //Get our amount to rush
            if (index > -1) {
                // Slot renovations scale the rush cost by their Multiplier; the consulted
                // renovation below uses the unscaled cost.
                rushAmount.text = (ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.Deadlines[index]) * ManagerScript.S.Renovations[index].Multiplier).ToString();
            } else {
                rushAmount.text = ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.ConsultedDeadline).ToString();
            }

            //Update our amount of time left
            statusText.text = ManagerUIScript.S.FormatTime (time);

        }
    }

    //Called to setup this cell
    public void Setup(int room, int set, int type = -1, int neighborhoodID = -1, int houseID = -1, string roomName = "", bool complete = false, int index = -1, bool isStaging = false) {
        settingUp = true;
        roomText.text = roomName; 
        this.neighborhoodID = neighborhoodID;
        this.houseID = houseID;
        this.room = room;
        this.set = set;
        this.type = type;
        this.isStaging = isStaging;

        UpdateRenovation(index, complete);
    }

    //Called to configure the cell appropriately depending on the type and it's completion status
    public void UpdateRenovation(int index, bool complete) {
        this.index = index;
        this.complete = complete;
        waitingForRush = false;
        settingUp = true;

        //If this renovation is complete show the complete icon, otherwise
        if (complete) {
            //Show the complete text
            roomText.SetTextColor(HFTextUIHelper.ColorType.CheckListCompleted);
            statusText.text = string.Empty;

            //Hide the finish and the rush buttons
            finishButton.SetActive(false);
            rushButton.SetActive(false);

            //Make the icon reflect the state accordingly
            icon.color = new Color(1f, 1f, 1f, 0.5f);
            statusText.gameObject.GetComponent<Text>().color = new Color(0f, 0f, 0f, 0.5f);

            //Show the done background, hide all else
            incompleteBackground.SetActive(false);
            doneBackground.SetActive(true);
            collectBackground.SetActive(false);

            //Show the complete icon
            completeIcon.SetActive(true);
            incompleteIcon.SetActive(false);
        } else if (index == -2) {//If we're flipping and we haven't completed a complete process and we're on the tour, show the incomplete icon
            //Show normal text styling
            roomText.SetTextColor(HFTextUIHelper.ColorType.StandardText);
            statusText.text = string.Empty;

            //Hide all our buttons
            finishButton.SetActive(false);
            rushButton.SetActive(false);

            //Show the incomplete background, hide all else
            incompleteBackground.SetActive(true);
            doneBackground.SetActive(false);
            collectBackground.SetActive(false);

            //Show the incomplete icon
            completeIcon.SetActive(false);
            incompleteIcon.SetActive(true);
        } else {
            //Grab our deadline differently depending on if we're flipping or not
            if (index > -1) {
                deadline = ManagerScript.S.Deadlines[index];
            } else {
                deadline = ManagerScript.S.ConsultedDeadline;
            }

            //If we have a deadline
            if (deadline > 1) {
                roomText.SetTextColor(HFTextUIHelper.ColorType.StandardText); //Show normal text styling
                finishButton.SetActive(false); //Hide the finish button
                rushButton.SetActive(true); //Show the rush button

                rushButtonAnimator.PlayObjectAppearAnim(() => { }, 3f);

                //Show orange background, hide all else
                incompleteBackground.SetActive(true);
                doneBackground.SetActive(false);
                collectBackground.SetActive(false);

                //Hide all icons
                completeIcon.SetActive(false);
                incompleteIcon.SetActive(false);
            } else {
                roomText.SetTextColor(HFTextUIHelper.ColorType.StandardText); //Show normal text styling
                finishButton.SetActive(true); //Show the finish button
                finishButtonAnimator.PlayObjectAppearAnim(() => { }, 3f);
                rushButton.SetActive(false); //Hide the rush button
                this.complete = true; //Set this as complete

                statusText.text = GameTextManager._instance.GetText("collect", GameTextManager.GameTextType.game, "Collect"); //Show the collect text

                //Hide the normal backgrounds and show the collect background
                incompleteBackground.SetActive(false);
                doneBackground.SetActive(false);
                collectBackground.SetActive(true);

                //Hide all icons
                completeIcon.SetActive(false);
                incompleteIcon.SetActive(false);
            }
        }

        //Link the buttons to their functions
        gotoButton.GetComponent<Button>().onClick.RemoveAllListeners();
        finishButton.GetComponent<Button>().onClick.RemoveAllListeners();
        rushButton.GetComponent<Button>().onClick.RemoveAllListeners();

        // The delegates read this cell's fields when clicked, so they use whatever room, set, type
        // and index the cell holds at that moment.
        gotoButton.GetComponent<Button>().onClick.AddListener(
            delegate {
                //If we're in the neighborhood aka in the exterior
                if (NeighborhoodManagerScript.S != null) {
                    ManagerScript.S.Owned = true;
                    ManagerUIScript.S.QuickGotoRoom(neighborhoodID, houseID, room, type, set, isStaging);
                    ManagerUIScript.S.ToggleCheckList();
                } else {
                    //Otherwise setup our ids in the game
                    GameUIScript.S.CurrentRoom = room;
                    GameUIScript.S.CurrentSetType = set;

                    //If it's an interior renovation
                    if (room > 0) {
                        StartCoroutine(ManagerUIScript.S.DoQuickGotoRoom(room, type, set, isStaging));
                    } else {
                        //it's an exterior renovation, so go out into the neighborhood
                        GameManagerScript.S.HideRoof(false);
                        // UI states not listed here cause no camera transition.
                        switch (GameUIScript.S.CurrentUIState) {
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

                        // The coroutine runs on this cell, so it stops if this object is destroyed
                        // or deactivated.
                        StartCoroutine(ManagerUIScript.S.DoShowRenovationUIAfterGoto(type, isStaging));
                    }

                    //Hide the renovation UI
                    ManagerUIScript.S.ToggleCheckList();
                }
            });

        finishButton.GetComponent<Button>().onClick.AddListener(
            delegate {
                //Play our hide animation anim
                finishButtonAnimator.PlayObjectDisappearAnim(() => { }, 0);

                //If we're waiting for a rush confirmation from the server then don't allow them to finish it, otherwise
                if (waitingForRush) { return; }

                //If we're in the neighborhood aka we're in the exterior
                if (NeighborhoodManagerScript.S != null) {
                    ManagerScript.S.Owned = true;
                    // Type and set are passed as -1 and staging as false here, unlike the goto
                    // button, so only the room is given.
                    ManagerUIScript.S.QuickGotoRoom(neighborhoodID, houseID, room, -1, -1, false); //Go to the room
                    ManagerUIScript.S.ToggleCheckList(); //Hide the UI
                } else {//Otherwise we're in the actual game
                    //Setup which rooms we are in
                    GameUIScript.S.CurrentRoom = room;
                    GameUIScript.S.CurrentSetType = set;

                    //If it's an interior
                    if (room > 0) {
                        // Interior finish calls DirectToRoom instead of the DoQuickGotoRoom
                        // coroutine that goto uses.
                        GameManagerScript.S.DirectToRoom(); //Go to it
                    } else { //otherwise it's an exterior, so
                        GameManagerScript.S.HideRoof(false); //Hide this houses roof

                        //Go out of whatever room we are currently in
                        switch (GameUIScript.S.CurrentUIState) {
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

                        StartCoroutine(ManagerUIScript.S.DoShowRenovationUIAfterGoto(type, isStaging));
                    }

                    GameUIScript.S.Cancel(); //Cancel the UI
                    ManagerUIScript.S.ToggleCheckList(); //Hide the checklist
                }

            });

        rushButton.GetComponent<Button>().onClick.AddListener(
            delegate {
                //Set waitingForRush to true so they can't press finish until the server responds
                waitingForRush = true;

                //Request a rush from the server
                ManagerScript.S.RenovationManagerRushRenovation(index, true);
            });

        // Update starts working on this cell only once the listeners are in place.
        settingUp = false;
    }
}
