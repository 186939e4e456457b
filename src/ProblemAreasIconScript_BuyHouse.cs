/*
 * Drives one checklist row for a renovation listed while buying a house. Setup stores the row's
 * ids and hands off to UpdateRenovation, which picks one of three looks from the complete flag and
 * the index (done, not started when index is -1, running otherwise) and rewires the three buttons.
 * Update then counts a running row down each frame against ManagerScript.S.CurrentTime and turns
 * it into a collect row once the deadline passes. Pressing rush sets waitingForRush, which makes
 * finish ignore clicks until UpdateRenovation runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProblemAreasIconScript_BuyHouse : MonoBehaviour {
    public HFTextUIHelper roomText;
    public HFTextUIHelper statusText;
    public HFTextUIHelper rushAmount;

    public GameObject gotoButton;
    public GameObject finishButton;
    public GameObject rushButton;

    public GameObject incompleteBackground;
    public GameObject doneBackground;
    public Image icon;

    private bool isStaging = false;
    private bool complete = false;
    private bool waitingForRush = false;
    /// <summary>
    /// Only set in the running branch of UpdateRenovation; Update reads it only when index is 0 or
    /// more.
    /// </summary>
    private ulong deadline = 0;
    private ulong time = 0;

    private int neighborhoodID = -1;
    private int houseID = -1;
    private int room = -1;
    private int type = -1;
    private int set = -1;
    /// <summary>
    /// -1 marks a renovation that is not running; values of 0 or more index the parallel
    /// ManagerScript.S lists Deadlines, HadEvents, RenovationTime and Renovations.
    /// </summary>
    private int index = -1;

    public GameObject incompleteIcon;
    public GameObject completeIcon;
    public GameObject timerIcon;
    public GameObject warningIcon;

    void Update() {
        // Done rows and rows with index -1 do no per-frame work; setting complete below ends the
        // countdown for good.
        if (index > -1 && !complete) {
            // Both values are ulong, so a passed deadline wraps to a huge number; that value is
            // never shown, because the branch below either replaces it or returns first.
            time = deadline - ManagerScript.S.CurrentTime;
            if (ManagerScript.S.HadEvents[index] == 1) {
                rushButton.SetActive(false);
                gotoButton.SetActive(true);

                // With the event flag set, the countdown is no longer taken from the clock: it is
                // the full renovation time scaled by (1 - MID_RENOVATION_EVENT_TIME), rounded up,
                // plus 2, so the shown time stays fixed.
                time = (ulong)Mathf.CeilToInt(ManagerScript.S.RenovationTime[index] * (1 - RenovationManager.MID_RENOVATION_EVENT_TIME)) + 2;
            } else {
                // Strictly past the deadline the row becomes collectable; returning skips the rush
                // price and time text, so "Collect" stays on screen.
                if (deadline < ManagerScript.S.CurrentTime) {
                    gotoButton.SetActive(false);
                    rushButton.SetActive(false);
                    finishButton.SetActive(true);

                    statusText.text = "Collect";

                    complete = true;

                    incompleteBackground.SetActive(false);
                    doneBackground.SetActive(false);
                    completeIcon.SetActive(true);
                    incompleteIcon.SetActive(false);
                    timerIcon.SetActive(false);
                    return;
                }
            }

            // The rush cost is recomputed every frame from the remaining deadline, times the
            // renovation's Multiplier.
            rushAmount.text = (ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.Deadlines[index]) * ManagerScript.S.Renovations[index].Multiplier).ToString();
            statusText.text = ManagerUIScript.S.FormatTime(time);
        }
    }

    public void Setup(int room, int set, int type = -1, int neighborhoodID = -1, int houseID = -1, string roomName = "", bool complete = false, int index = -1, bool isStaging = false) {
        roomText.text = roomName;
        this.neighborhoodID = neighborhoodID;
        this.houseID = houseID;
        this.room = room;
        this.set = set;
        this.type = type;
        this.isStaging = isStaging;

        UpdateRenovation(index, complete);
    }

    /// <summary>
    /// Touches only the warning icon, so it can be called before or after UpdateRenovation without
    /// disturbing the other state.
    /// </summary>
    public void SetIncompletable(bool incompletable) {
        warningIcon.SetActive(incompletable);
    }

    /// <summary>
    /// Can be called again when the renovation changes; a done flag wins over any index, and
    /// waitingForRush is cleared so finish works again after a rush reply.
    /// </summary>
    public void UpdateRenovation(int index, bool complete) {
        this.index = index;
        this.complete = complete;
        waitingForRush = false;

        if (complete) {
            statusText.text = "Complete";
            gotoButton.SetActive(false);
            finishButton.SetActive(false);
            rushButton.SetActive(false);
            icon.color = new Color(1f, 1f, 1f, 0.2f);
            incompleteBackground.SetActive(false);
            doneBackground.SetActive(true);
            completeIcon.SetActive(true);
            incompleteIcon.SetActive(false);
            timerIcon.SetActive(false);
        } else if (index == -1) {
            statusText.text = "Incomplete";
            gotoButton.SetActive(true);
            finishButton.SetActive(false);
            rushButton.SetActive(false);
            incompleteBackground.SetActive(true);
            doneBackground.SetActive(false);
            completeIcon.SetActive(false);
            incompleteIcon.SetActive(true);
            timerIcon.SetActive(false);
        } else {
            // Only the deadline is read here; the countdown text is filled in by Update on the
            // next frame.
            deadline = ManagerScript.S.Deadlines[index];

            gotoButton.SetActive(false);
            finishButton.SetActive(false);
            rushButton.SetActive(true);
            incompleteBackground.SetActive(true);
            doneBackground.SetActive(false);
            completeIcon.SetActive(false);
            incompleteIcon.SetActive(false);
            timerIcon.SetActive(true);
        }

        // Listeners are cleared first so repeated calls do not stack handlers and fire several
        // navigations per click.
        gotoButton.GetComponent<Button>().onClick.RemoveAllListeners();
        finishButton.GetComponent<Button>().onClick.RemoveAllListeners();
        rushButton.GetComponent<Button>().onClick.RemoveAllListeners();

        gotoButton.GetComponent<Button>().onClick.AddListener(
            delegate {
                // A live NeighborhoodManagerScript.S means the neighborhood view is open: mark
                // ownership, jump straight to the house and room, then close the manager UI.
                if (NeighborhoodManagerScript.S != null) {
                    ManagerScript.S.Owned = true;
                    ManagerUIScript.S.QuickGotoRoom(neighborhoodID, houseID, room, type, set, isStaging);
                    ManagerUIScript.S.Cancel();
                } else {
                    GameUIScript.S.CurrentRoom = room;
                    GameUIScript.S.CurrentSetType = set;
                    // Rooms above 0 are interiors entered through the coroutine; room 0 or less is
                    // the exterior, reached by showing the roof and leaving whichever view is
                    // active. UI states not listed make no transition.
                    if (room > 0) {
                        StartCoroutine(ManagerUIScript.S.DoQuickGotoRoom(room, type, set, isStaging));
                    } else {
                        GameManagerScript.S.HideRoof(false);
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
                    }
                    GameUIScript.S.Cancel();
                    ManagerUIScript.S.Cancel();
                }
            });

        finishButton.GetComponent<Button>().onClick.AddListener(
            delegate {
                // Finish is refused while a rush request is pending.
                if (waitingForRush) { return; }
                if (NeighborhoodManagerScript.S != null) {
                    ManagerScript.S.Owned = true;
                    // Unlike goto, finish passes -1 for type and set and false for staging.
                    ManagerUIScript.S.QuickGotoRoom(neighborhoodID, houseID, room, -1, -1, false);
                    ManagerUIScript.S.Cancel();
                } else {
                    GameUIScript.S.CurrentRoom = room;
                    GameUIScript.S.CurrentSetType = set;
                    if (room > 0) {
                        GameManagerScript.S.DirectToRoom();
                    } else {
                        GameManagerScript.S.HideRoof(false);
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
                    }
                    GameUIScript.S.Cancel();
                    ManagerUIScript.S.Cancel();
                }

            });

        rushButton.GetComponent<Button>().onClick.AddListener(
            delegate {
                waitingForRush = true;
                // The second argument is false here, where ProblemAreasIconScript passes true.
                ManagerScript.S.RenovationManagerRushRenovation(index, false);
            });
    }
}
