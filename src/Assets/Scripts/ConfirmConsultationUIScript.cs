/*
 * Shows a confirmation dialog for consultations, donations and renovations of a room's floors,
 * walls, furniture or breakable walls, then commits or reverts the choice. One of three Setup
 * overloads fills the dialog and stores the choice in fields, and the renovation overloads also
 * preview the change in the scene. Accept or Cancel then reads those fields. Accept passes
 * consultations and donations to ManagerScript, and both Accept and Cancel undo the preview and
 * close the UI through GameUIScript.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConfirmConsultationUIScript : MonoBehaviour {

    /// <summary>
    /// Set by the Setup overloads and read by Accept: consultation and donation record a request,
    /// acceptDonation records nothing, and the other values only reset the preview and close.
    /// </summary>
    public enum ConfirmState {
        normal,
        consultation,
        donation,
        acceptDonation,
        renovationEvent,
        renovationEventOpportunity
    }

    private HFTextUIHelper predictedText;
    private Button cancelButton;
    private Image techTreeIcon;

    private CollectionToolUIScript.CollectionType type;
    private int id = -1;
    private int level;
    private int stagingCollection;

    private int cost;
    private int softCost;

    private ConfirmState confirmState;

    /// <summary>
    /// These hold the rooms on each side of the breakable wall and the layout they preview into.
    /// Cancel passes them to ConvertRoom in swapped order to undo the preview.
    /// </summary>
    private List<int> breakableRooms = new List<int>();
    private List<int> convertRooms = new List<int>();
    private BreakableWallMarker breakable;

    void Awake() {
        // These are fixed child-index paths, so the prefab must keep the text, icon and cancel
        // button at these positions or the lookups fail.
        predictedText = transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<HFTextUIHelper>();
        techTreeIcon = transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>();
        cancelButton = transform.GetChild(0).GetChild(3).GetComponent<Button>();
    }

    void OnEnable() {
        // The HUD stays hidden while the dialog is enabled, and OnDisable restores it.
        ManagerUIScript.S.HideHUD(true);
    }

    void OnDisable() {
        ManagerUIScript.S.HideHUD(false);
    }

    /// <summary>
    /// Consultation setup finds the tech entry that unlocks this collection type and shows its name
    /// and tree icon. Floors, walls and furniture read the entry from the metadata of the first
    /// collection in the current room. Furniture uses the given staging collection instead when it
    /// is not -1. Breakable walls use a fixed ID.
    /// </summary>
    public void Setup(CollectionToolUIScript.CollectionType type, int minLevel, int currentStagingCollection) {
        this.type = type;
        level = minLevel;
        stagingCollection = currentStagingCollection;

        cancelButton.gameObject.SetActive(true);
        confirmState = ConfirmState.consultation;

        Sprite icon = null;
        string unlockedName = string.Empty;
        string techType = string.Empty;

        RoomData dataRoom = GameManagerScript.S.CurrentTemplate.Rooms[GameUIScript.S.CurrentRoom];
        MetaData metaData = new MetaData();

        switch (type) {
            case CollectionToolUIScript.CollectionType.breakable:
                techType = "SPE03000";
                break;
            case CollectionToolUIScript.CollectionType.floors:
                ManagerScript.S.GetMetaData(dataRoom.FloorCollection[0].StructureIndex, out metaData);
                techType = metaData.requiredUnlockedID;
                break;
            case CollectionToolUIScript.CollectionType.furniture:
                if (currentStagingCollection == -1) {
                    ManagerScript.S.GetMetaData(dataRoom.Props[GameUIScript.S.CurrentSetType].Collections[0].FurnitureIndex, out metaData);
                } else {
                    ManagerScript.S.GetMetaData(dataRoom.Props[GameUIScript.S.CurrentSetType].Collections[currentStagingCollection].FurnitureIndex, out metaData);
                }
                techType = metaData.requiredUnlockedID;
                break;
            case CollectionToolUIScript.CollectionType.walls:
                ManagerScript.S.GetMetaData(dataRoom.WallCollection[0].StructureIndex, out metaData);
                techType = metaData.requiredUnlockedID;
                break;
        }

        // The ability key is the first five characters of the ID followed by "000", and the icon
        // is looked up by those five characters. With no ID, the prompt shows a blank name and a
        // null icon.
        if (techType != string.Empty) {
            unlockedName = ManagerScript.S.Abilities[techType.Substring(0, 5) + "000"].AbilityName;
            ManagerScript.S.GetTechTreeIcons(techType.Substring(0, 5), out icon);
        }

        techTreeIcon.sprite = icon;
        predictedText.text = "Request consultation for " + unlockedName + "?";
    }

    /// <summary>
    /// Single-item setup sets the prompt text and loads the chosen collection into the current room
    /// and set as a preview. Accept or Cancel later resets that preview.
    /// </summary>
    public void Setup(CollectionToolUIScript.CollectionType type, int id, int cost, int softCost, int softBaseCost, int timer, bool isFurniture, string renovation, RCToBCRow dataNew, ConfirmState state) {
        this.type = type;
        this.id = id;
        this.cost = cost;
        this.softCost = softCost;
        confirmState = state;

        if (state == ConfirmState.donation) {
            predictedText.text = "Consult Renovation " + renovation + "?";
        } else {
            predictedText.text = "Renovate to " + renovation + "?";
        }

        GameManagerScript.S.LoadCollections(new RenovationInProgress(ManagerScript.S.CurrentNeighborhoodID, ManagerScript.S.CurrentHouseID, GameUIScript.S.CurrentRoom, (int)type, GameUIScript.S.CurrentSetType, id, false, 0, 0, 0, 0), true, false);

        cancelButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Breakable-wall setup converts the rooms around the wall to the new layout as a preview. The
    /// prompt set first is then replaced by the predicted value change.
    /// </summary>
    public void Setup(CollectionToolUIScript.CollectionType type, List<int> convertRoom, int breakablesID, int id, int cost, int softCost, int softBaseCost, int timer, string renovation, List<List<RCToBCRow>> dataNew, List<List<bool>> staging, ConfirmState state) {
        this.type = type;
        this.id = id;
        this.cost = cost;
        this.softCost = softCost;
        convertRooms = convertRoom;
        confirmState = state;

        if (state == ConfirmState.donation) {
            predictedText.text = "Consult Renovation " + renovation + "?";
        } else {
            predictedText.text = "Renovate to " + renovation + "?";
        }

        breakable = GameManagerScript.S.Breakables[breakablesID];
        breakableRooms = breakable.connectedRooms;
        GameManagerScript.S.ConvertRoom(breakable.connectedRooms, convertRoom, breakable.wallID, true);

        // Each connected room's current collection and each new collection are appraised and
        // summed separately, and null entries add nothing. staging[i] is used for both lists, so
        // it needs at least as many entries as the longer list.
        List<List<RCToBCRow>> currentCollections = new List<List<RCToBCRow>>();
        foreach (int room in breakable.connectedRooms) {
            currentCollections.Add(GameManagerScript.S.CurrentCollectionInRoom(room));
        }

        int currentRoomAppraisal = 0;
        int newRoomAppraisal = 0;
        if (currentCollections.Count > 0) {
            for (int i = 0; i < currentCollections.Count; i++) {
                if (currentCollections[i] != null) {
                    int roomAppraisal;
                    ManagerScript.S.AppraiseManagerGetRoomValue(currentCollections[i], staging[i], out roomAppraisal);
                    currentRoomAppraisal += roomAppraisal;
                }
            }
        }
        if (dataNew.Count > 0) {
            for (int i = 0; i < dataNew.Count; i++) {
                if (dataNew[i] != null) {
                    int roomAppraisal;
                    ManagerScript.S.AppraiseManagerGetRoomValue(dataNew[i], staging[i], out roomAppraisal);
                    newRoomAppraisal += roomAppraisal;
                }
            }
        }

        // Zero counts as a loss. Example: current 12000 and new 15000 give "Predicted
        // profit:\n$3000", while current 15000 and new 12000 give "$-3000" under the loss heading.
        newRoomAppraisal = newRoomAppraisal - currentRoomAppraisal;
        if (newRoomAppraisal > 0) {
            predictedText.text = "Predicted profit:\n$" + newRoomAppraisal;
        } else if (newRoomAppraisal <= 0) {
            predictedText.text = "Predicted loss:\n$" + newRoomAppraisal;
        } else {
            predictedText.text = string.Empty;
        }

        cancelButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Money is shortened using integer division. Example: 2500000 gives "$2m" and 15500 gives
    /// "$15k". Exactly 10000 gives "$10000" because both comparisons are strict.
    /// </summary>
    string FormatAmount(int amount) {
        if (amount > 1000000) {
            return "$" + Mathf.FloorToInt(amount / 1000000) + "m";
        } else if (amount > 10000) {
            return "$" + Mathf.FloorToInt(amount / 1000) + "k";
        } else {
            return "$" + amount;
        }
    }

    /// <summary>
    /// Accept records the pending request, then resets the previewed collection, refreshes
    /// renovation icons and closes both game and UI state. Furniture requests carry the current
    /// set, and consultations also carry the staging collection. Other types pass -1 for both.
    /// </summary>
    public void Accept() {
        if (confirmState == ConfirmState.acceptDonation) {
            // nothing
        } else if (confirmState == ConfirmState.consultation) {
            if (type == CollectionToolUIScript.CollectionType.furniture) {
                ManagerScript.S.SetConsultation(GameUIScript.S.CurrentRoom, type, GameUIScript.S.CurrentSetType, level, cost, stagingCollection, softCost, 0);
            } else {
                ManagerScript.S.SetConsultation(GameUIScript.S.CurrentRoom, type, -1, level, cost, -1, softCost, 0);
            }
        } else if (confirmState == ConfirmState.donation) {
            if (type == CollectionToolUIScript.CollectionType.furniture) {
                ManagerScript.S.SetDonation(GameUIScript.S.CurrentRoom, type, GameUIScript.S.CurrentSetType, id, softCost);
            } else {
                ManagerScript.S.SetDonation(GameUIScript.S.CurrentRoom, type, -1, id, softCost);
            }
        }

        GameManagerScript.S.ResetCollection(GameUIScript.S.CurrentRoom, type, GameUIScript.S.CurrentSetType);
        StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));

        GameManagerScript.S.Cancel();

        GameUIScript.S.Cancel();
    }

    /// <summary>
    /// Cancel only undoes the preview. Ordinary collections are reset. Breakable walls get a
    /// reverse ConvertRoom with the room lists swapped and the flag false, which needs the
    /// breakable-wall Setup to have run first.
    /// </summary>
    public void Cancel() {
        if (type != CollectionToolUIScript.CollectionType.breakable) {
            GameManagerScript.S.ResetCollection(GameUIScript.S.CurrentRoom, type, GameUIScript.S.CurrentSetType);
        } else {
            GameManagerScript.S.ConvertRoom(convertRooms, breakableRooms, breakable.wallID, false);
        }

        GameUIScript.S.Cancel();
    }
}
