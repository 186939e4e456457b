/*
 * Drives the confirm step of choosing a style for a wall, floor, furniture set or breakable wall.
 * The first Setup loads the chosen collection and, outside the color step, accepts at once. The
 * second Setup converts the rooms around a breakable wall and sends the before and after
 * appraisals to GameSelectionUIScript. Accept then opens the next material or color screen,
 * commits a renovation, or sends a donation when visiting a friend, and Cancel resets what was
 * shown. A Setup call must come before Accept or Cancel, since both depend on the fields it
 * stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmStyleUIScript : MonoBehaviour
{
    GameSelectionUIScript selectionScript;
    CollectionToolUIScript.CollectionType type;
    int currentRoom = -1;
    int currentSet = -1;
    int consultationIndex = -1;
    int consultationCollectionIndex = -1;
    /// <summary>
    /// overrideSlot and isBonus are only passed through to RenovationManagerSetRenovation.
    /// </summary>
    int overrideSlot = -1;
    int id = -1;
    int cost;
    int softCost;
    int timer = 1;

    bool isFurniture;
    bool isStaging;
    bool isBonus;
    /// <summary>
    /// Re-entry guard for Accept; it is set while a choice is being applied.
    /// </summary>
    bool settingRenovation;
    SelectionButtonScript.RenovationChoiceState choiceState;
    bool onCurrentRenovation;

    RCToBCRow data;
    BreakableWallMarker breakable;
    /// <summary>
    /// Zero-based indices of the rooms joined by the breakable wall, and the rooms they convert
    /// into; Cancel passes the two lists to ConvertRoom in swapped order.
    /// </summary>
    List<int> breakableRooms = new List<int>();
    List<int> convertRooms = new List<int>();

    // Use this for initialization
    void Awake()
    {
        selectionScript = transform.parent.parent.GetComponent<GameSelectionUIScript>();
    }

    public void Setup(CollectionToolUIScript.CollectionType type, int id, int cost, int softCost, int softBaseCost, int timer, bool isFurniture, bool isStaging, SelectionButtonScript.RenovationChoiceState choiceState, bool onCurrentRenovation, string renovation, RCToBCRow dataNew, Transform parent, int consultationIndex, int consultationCollectionIndex, bool isBonus, int overrideSlot)
    {
        // Without a current room there is nothing to renovate, so no field is stored and the
        // method returns.
        if (GameUIScript.S.CurrentRoom == -1)
        {
            Debug.LogError("Attempting to renovate a null room!");
            return;
        }

        this.type = type;
        this.id = id;
        this.cost = cost;
        this.softCost = softCost;
        this.timer = timer;
        this.isFurniture = isFurniture;
        this.isStaging = isStaging;
        this.data = dataNew;
        this.choiceState = choiceState;
        this.onCurrentRenovation = onCurrentRenovation;
        this.consultationIndex = consultationIndex;
        this.consultationCollectionIndex = consultationCollectionIndex;
        this.isBonus = isBonus;
        this.overrideSlot = overrideSlot;


        currentRoom = GameUIScript.S.CurrentRoom;
        currentSet = GameUIScript.S.CurrentSetType;

        settingRenovation = false;

        // When the choice is not for the renovation already under way, the chosen collection is
        // loaded for the current neighborhood, house, room and set.
        if (!onCurrentRenovation)
        {
            GameManagerScript.S.LoadCollections(new RenovationInProgress(ManagerScript.S.CurrentNeighborhoodID,
                                                                ManagerScript.S.CurrentHouseID,
                                                                GameUIScript.S.CurrentRoom,
                                                                (int)type,
                                                                GameUIScript.S.CurrentSetType,
                                                                id,
                                                                false,
                                                                0, 0, 0, 0), true);
        }

        // Every state except color continues straight into Accept.
        if (choiceState != SelectionButtonScript.RenovationChoiceState.color)
        {
            Accept();
        }
    }

    public void Setup(CollectionToolUIScript.CollectionType type, List<int> convertRoom, int breakablesID, int id, int cost, int softCost, int softBaseCost, int timer, string renovation, List<List<RCToBCRow>> dataNew, List<List<bool>> staging, Transform parent, int consultationIndex, bool isBonus, int overrideSlot)
    {
        if (GameUIScript.S.CurrentRoom == -1)
        {
            Debug.LogError("Attempting to renovate a null room!");
            return;
        }

        this.type = type;
        this.id = id;
        this.cost = cost;
        this.softCost = softCost;
        this.timer = timer;
        isFurniture = false;
        isStaging = false;
        convertRooms = convertRoom;
        this.consultationIndex = consultationIndex;
        this.isBonus = isBonus;
        this.overrideSlot = overrideSlot;

        currentRoom = GameUIScript.S.CurrentRoom;
        settingRenovation = false;

        breakableRooms.Clear();

        // Connected room numbers are one-based, so room 3 is stored as index 2.
        breakable = GameManagerScript.S.Breakables[breakablesID];
        foreach (int connectedRoom in breakable.connectedRooms)
        {
            breakableRooms.Add(connectedRoom - 1);
        }

        GameManagerScript.S.ConvertRoom(breakable.connectedRooms, convertRoom, breakable.wallID, true);

        List<List<RCToBCRow>> currents = new List<List<RCToBCRow>>();

        foreach (int converts in breakable.connectedRooms)
        {
            currents.Add(GameManagerScript.S.CurrentCollectionInRoom(converts));
        }

        // firstCost sums the appraised value of each connected room's current collection, and
        // secondCost sums the value of the new data; e.g. rooms worth 500 and 300 give 800. Null
        // entries are skipped, and staging must have an entry for every index of both lists.
        int firstCost = 0;
        int secondCost = 0;
        int roomValue;

        if (currents.Count > 0)
        {
            for (int i = 0; i < currents.Count; i++)
            {
                if (currents[i] != null)
                {
                    ManagerScript.S.AppraiseManagerGetRoomValue(currents[i], staging[i], out roomValue);
                    firstCost += roomValue;
                }
            }
        }

        if (dataNew.Count > 0)
        {
            for (int i = 0; i < dataNew.Count; i++)
            {
                if (dataNew[i] != null)
                {
                    ManagerScript.S.AppraiseManagerGetRoomValue(dataNew[i], staging[i], out roomValue);
                    secondCost += roomValue;
                }
            }
        }


        selectionScript.BreakableConfirm(cost, softCost, timer, firstCost, secondCost, consultationIndex);
    }

    public void Accept()
    {
        // A second call while a choice is being applied is ignored. Each branch that leads to
        // another selection screen or a donation clears the flag so the component can be used
        // again.
        if (settingRenovation)
        {
            return;
        }

        settingRenovation = true;

        if (GameUIScript.S.WaitingOnReview())
        {
            GameUIScript.S.IgnoreEvent();
        }

        // Furniture moves from the tech screen to the material screen to the color screen; the
        // id's upper digits pick the material list, e.g. 30512 / 10000 is 3. Otherwise the
        // renovation is committed on the player's own house, or, while visiting a friend, the soft
        // cost is offered as a donation instead.
        if (isFurniture)
        {
            if (choiceState == SelectionButtonScript.RenovationChoiceState.tech)
            {
                settingRenovation = false;
                GameUIScript.S.ShowFurnitureMaterialsSelection(id / 10000, onCurrentRenovation);
            }
            else if (choiceState == SelectionButtonScript.RenovationChoiceState.material)
            {
                settingRenovation = false;
                GameUIScript.S.ShowFurnitureColorsSelection(id, cost, softCost, timer, data, onCurrentRenovation, consultationIndex, consultationCollectionIndex);
            }
            else if (!ManagerScript.S.VisitingFriend)
            {
                ManagerScript.S.RenovationManagerSetRenovation(currentRoom, type, currentSet, id, cost, softCost, timer, consultationIndex, consultationCollectionIndex, isBonus, overrideSlot, isStaging);
                // After the commit, Cancel resets the stored room, type and set.
                Cancel();
            }
            else
            {
                settingRenovation = false;
                ManagerScript.S.SetDonation(currentRoom, type, currentSet, id, softCost);
            }
        }
        else
        {
            // Breakable walls first reset, disable the joined rooms, return to the interior view
            // and restart the renovation icons, then continue through the same state checks as
            // walls and floors.
            if (type == CollectionToolUIScript.CollectionType.breakable)
            {
                settingRenovation = false;
                Cancel();
                GameManagerScript.S.DisableRooms(breakableRooms);
                GameManagerScript.S.RoomToInterior();
                StartCoroutine(GameManagerScript.S.ResetRenovationIcons(false));
            }

            if (choiceState == SelectionButtonScript.RenovationChoiceState.tech)
            {

                if (type == CollectionToolUIScript.CollectionType.walls)
                {
                    GameUIScript.S.ShowWallMaterialsSelection(id / 10000, onCurrentRenovation);
                }
                else if (type == CollectionToolUIScript.CollectionType.floors)
                {
                    GameUIScript.S.ShowFloorMaterialsSelection(id / 10000, onCurrentRenovation);
                }
                settingRenovation = false;
            }
            else if (choiceState == SelectionButtonScript.RenovationChoiceState.material)
            {
                if (type == CollectionToolUIScript.CollectionType.walls)
                {
                    GameUIScript.S.ShowWallColorsSelection(id, cost, softCost, timer, data, onCurrentRenovation, consultationIndex, consultationCollectionIndex);
                }
                else if (type == CollectionToolUIScript.CollectionType.floors)
                {
                    GameUIScript.S.ShowFloorColorsSelection(id, cost, softCost, timer, data, onCurrentRenovation, consultationIndex, consultationCollectionIndex);
                }
                settingRenovation = false;
            }
            else if (!ManagerScript.S.VisitingFriend)
            {
                // Walls, floors and breakables have no set, so -1 is passed.
                ManagerScript.S.RenovationManagerSetRenovation(currentRoom, type, -1, id, cost, softCost, timer, consultationIndex, consultationCollectionIndex, isBonus, overrideSlot, isFurniture);
                Cancel();
            }
            else
            {
                settingRenovation = false;
                ManagerScript.S.SetDonation(currentRoom, type, -1, id, softCost);
            }
        }

        // In the none state the flow ends: the collection and icons are reset and both managers
        // cancel, whichever branch ran above.
        if (choiceState == SelectionButtonScript.RenovationChoiceState.none)
        {
            settingRenovation = false;
            GameManagerScript.S.ResetCollection(GameUIScript.S.CurrentRoom, type, GameUIScript.S.CurrentSetType);
            StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
            GameManagerScript.S.Cancel();
            GameUIScript.S.Cancel();
        }
    }

    public void Cancel()
    {
        if (GameUIScript.S.WaitingOnReview())
        {
            GameUIScript.S.IgnoreEvent();
        }

        if (type != CollectionToolUIScript.CollectionType.breakable)
        {
            // Resets the collection of the stored room, type and set.
            GameManagerScript.S.ResetCollection(currentRoom, type, currentSet);
        }
        else
        {
            // Breakable walls rely on the second Setup having stored breakable and both room
            // lists; the lists are passed in swapped order, with false.
            GameManagerScript.S.ConvertRoom(convertRooms, breakableRooms, breakable.wallID, false);
        }
    }
}
