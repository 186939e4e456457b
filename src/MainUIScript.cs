/*
 * Acts as the hub for the editor's on-screen panels. Awake publishes the instance through the
 * static S so other scripts can call it. Start caches the child panel scripts and buttons, then
 * hides every secondary panel. The CurrentRoom, CurrentCollectionType and CurrentSetType setters
 * share the selection fields and recompute which room, set and collection buttons can be pressed,
 * so the order in which they are set decides the button state. Tool entry methods hide the main
 * bar, open one panel and turn off UserInterfaceScript controls, and Cancel reverses them all.
 * Most panels are reached by child index, so the hierarchy's sibling order matters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MainUIScript : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake. Other scripts reach this component through it, so the last
    /// instance to wake wins if more than one exists.
    /// </summary>
    public static MainUIScript S;
    /// <summary>
    /// Shared list panel that every Show...Selection method re-targets through a different
    /// SelectionUIScript setup call.
    /// </summary>
    GameObject selectionUI;
    BreakableWallSetDropdownScript breakableWallSetDropdownScript;
    LotPriceUIScript lotPriceUIScript;
    ConfirmUIScript confirmUI;
    SetSizeUIScript setSizeUIScript;
    SelectionUIScript selectionUIScript;
    SaveLoadUIScript saveLoadUIScript;
    RoomToolUIScript roomToolUIScript;
    CollectionToolUIScript collectionToolUIScript;
    EditCollectionToolUIScript editCollectionToolUIScript;
    SetToolUIScript setToolUIScript;
    TourCameraSelectorUIScript tourCameraSelectorUIScript;
    PreviewCameraSelectorUIScript previewCameraSelectorUIScript;
    PropSelectorUIScript propSelectorUIScript;
    WallRoomSelectorUIScript wallRoomSelectorUIScript;
    WallRoomSelectionUIScript wallRoomSelectionUIScript;
    CameraSetupScript cameraSetupScript;
    WaypointReorderUIScript waypointReorderUIScript;
    SelectionBoxUIScript selectionBoxUIScript;
    ErrorTextUIScript errorTextUIScript;
    RoomSetsUIScript roomSetUIScript;
    RebuildCollectionsUIScript rebuildCollectionsUIScript;

    Text text;
    Text collectionRoomText;
    Button setButton;
    Button collectionButton;
    Button editSetButton;
    Button editCollectionButton;
    Button newCollectionButton;
    Button delCollectionButton;

    /// <summary>
    /// Index into GridSystemScript.S.BreakableWalls that DelBreakableSet removes. It starts at -1.
    /// </summary>
    int currentBreakableSet = -1;
    /// <summary>
    /// -1 means no room is chosen. ShowRoomSet also rejects 0, which it logs as the exterior.
    /// </summary>
    int currentRoom = -1;
    /// <summary>
    /// Defaults to 0. DelSet and DelCollection map 0, 1 and 2 to furniture, walls and floors, and
    /// the setters treat 5 as the breakable-wall case.
    /// </summary>
    int currentCollectionType;
    int currentSetType;

    void Awake()
    {
        // Set in Awake rather than Start so S is ready before other scripts' Start methods use it.
        S = this;
    }

    void Start()
    {
        // The lookups below find panels by path. Transform.Find also returns inactive children, so
        // they work even when a panel starts disabled.
        text = this.transform.Find("ToolsPlacement/Placement/Text").GetComponent<Text>();
        selectionUI = this.transform.Find("ToolsPlacement/Selection").gameObject;
        breakableWallSetDropdownScript = this.transform.Find("ToolsPlacement/Placement/BreakableWallSet").GetComponent<BreakableWallSetDropdownScript>();
        lotPriceUIScript = this.transform.Find("ToolsPlacement/Placement/InputField").GetComponent<LotPriceUIScript>();
        confirmUI = this.transform.Find("Confirm").GetComponent<ConfirmUIScript>();
        setSizeUIScript = this.transform.Find("SetSize").GetComponent<SetSizeUIScript>();
        selectionUIScript = selectionUI.GetComponent<SelectionUIScript>();
        saveLoadUIScript = this.transform.Find("SaveLoad").GetComponent<SaveLoadUIScript>();
        roomToolUIScript = this.transform.Find("RoomTool").GetComponent<RoomToolUIScript>();
        collectionToolUIScript = this.transform.Find("CollectionTool").GetComponent<CollectionToolUIScript>();
        editCollectionToolUIScript = this.transform.Find("EditCollectionTool").GetComponent<EditCollectionToolUIScript>();
        setToolUIScript = this.transform.Find("SetTool").GetComponent<SetToolUIScript>();
        roomSetUIScript = this.transform.Find("RoomSets").GetComponent<RoomSetsUIScript>();
        rebuildCollectionsUIScript = this.transform.Find("RebuildCollections").GetComponent<RebuildCollectionsUIScript>();
        tourCameraSelectorUIScript = this.transform.Find("TourCameraSelector").GetComponent<TourCameraSelectorUIScript>();
        previewCameraSelectorUIScript = this.transform.Find("PreviewCameraSelector").GetComponent<PreviewCameraSelectorUIScript>();
        propSelectorUIScript = this.transform.Find("PropSelector").GetComponent<PropSelectorUIScript>();
        wallRoomSelectorUIScript = this.transform.Find("WallRoomSelector").GetComponent<WallRoomSelectorUIScript>();
        wallRoomSelectionUIScript = this.transform.Find("SelectRoom").GetComponent<WallRoomSelectionUIScript>();
        cameraSetupScript = this.transform.Find("CameraSetup").GetComponent<CameraSetupScript>();
        waypointReorderUIScript = this.transform.Find("ReorderCamera").GetComponent<WaypointReorderUIScript>();
        selectionBoxUIScript = this.transform.Find("ToolsPlacement/SelectionBox").GetComponent<SelectionBoxUIScript>();
        // Relies on ErrorTextUIScript having assigned its own static S before this Start runs.
        // Otherwise the deactivation below hits a null reference.
        errorTextUIScript = ErrorTextUIScript.S;
        // These lookups go by position, not name. Child 0 is the main bar, and its child 2 holds
        // the room label and the six buttons at indices 2 to 7. Reordering those siblings binds
        // the wrong controls without any error.
        collectionRoomText = this.transform.GetChild(0).GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>();
        setButton = this.transform.GetChild(0).GetChild(2).GetChild(2).GetComponent<Button>();
        editSetButton = this.transform.GetChild(0).GetChild(2).GetChild(3).GetComponent<Button>();
        collectionButton = this.transform.GetChild(0).GetChild(2).GetChild(4).GetComponent<Button>();
        editCollectionButton = this.transform.GetChild(0).GetChild(2).GetChild(5).GetComponent<Button>();
        newCollectionButton = this.transform.GetChild(0).GetChild(2).GetChild(6).GetComponent<Button>();
        delCollectionButton = this.transform.GetChild(0).GetChild(2).GetChild(7).GetComponent<Button>();

        // Hiding happens after all caching because several Hide methods go through cached
        // references such as confirmUI, cameraSetupScript, roomSetUIScript and
        // rebuildCollectionsUIScript.
        confirmUI.gameObject.SetActive(false);
        errorTextUIScript.gameObject.SetActive(false);
        selectionUI.SetActive(false);
        HideSaveLoad(true);
        HideConfirm(true);
        HideRoomTool(true);
        HideCollectionTool(true);
        HideEditCollectionTool(true);
        HideSetTool(true);
        HideTourCameraSelector(true);
        HidePropSelector(true);
        HideWallSelector(true);
        HideWallSelection(true);
        HideCameraSetup(true);
        HideWaypointReorder(true);
        HideRoomSet(true);
        HideRebuildCollections(true);
        HideSelectionBox(true);
    }

    public void HideUI(bool hide)
    {
        // Toggles the Canvas component instead of deactivating the object, so this script keeps
        // running while the UI is hidden.
        this.GetComponent<Canvas>().enabled = !hide;
    }

    public void HideMain(bool hide)
    {
        // Child 0 is the main bar. The tool entry methods hide it, and Cancel shows it again.
        this.transform.GetChild(0).gameObject.SetActive(!hide);
    }

    public string ErrorText
    {
        // Write-only. Assigning a message first activates the error text object, then hands it the
        // text. Nothing in this class hides it again except Start.
        set
        {
            errorTextUIScript.gameObject.SetActive(true);
            errorTextUIScript.Error = value;
        }
    }

    /// <summary>
    /// Reads and writes the placement bar's label. Save checks ManagerScript.S.CurrentTemplate
    /// instead, so changing this text alone does not change where Save writes.
    /// </summary>
    public string CurrentTemplate { get { return text.text; } set { text.text = value; } }

    public int CurrentRoom
    {
        get { return currentRoom; }
        set 
        {
            currentRoom = value;

            // Every room change closes the selection panel and clears the grid's breakable-to-wall
            // display before the buttons are recomputed.
            selectionUI.SetActive(false);
            GridSystemScript.S.HideBreakableToWalls();
            // The branches depend on currentCollectionType, so set the collection type before the
            // room. Example: room 3 with type 1 falls to the last branch, which enables the
            // collection, new and delete buttons while set and edit-set stay off.
            if (value == -1)
            {
                setButton.interactable = false;
                collectionButton.interactable = false;
                editSetButton.interactable = false;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = false;
                delCollectionButton.interactable = false;
                collectionButton.transform.GetChild(0).GetComponent<Text>().text = "Collections...";
            }
            else if (currentCollectionType == 0)
            {
                // Type 0 allows choosing and editing a set but keeps every collection button off.
                // CurrentSetType later turns them on.
                setButton.interactable = true;
                editSetButton.interactable = true;
                collectionButton.interactable = false;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = false;
                delCollectionButton.interactable = false;
                collectionButton.transform.GetChild(0).GetComponent<Text>().text = "Collections...";
            }
            else if (currentCollectionType == 5)
            {
                //Deal with Breakable Wall collections/sets
                setButton.interactable = false;
                editSetButton.interactable = false;
                collectionButton.interactable = false;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = false;
                delCollectionButton.interactable = false;
                setButton.transform.GetChild(0).GetComponent<Text>().text = "Set...";
                collectionButton.transform.GetChild(0).GetComponent<Text>().text = "Collections...";
                // Type 5 disables every button, then reopens the selection panel that was closed
                // above, now set up for breakable walls in this room.
                ShowBreakableWallSelection();
            }
            else
            {
                setButton.interactable = false;
                editSetButton.interactable = false;
                collectionButton.interactable = true;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = true;
                delCollectionButton.interactable = true;
                setButton.transform.GetChild(0).GetComponent<Text>().text = "Set...";
                collectionButton.transform.GetChild(0).GetComponent<Text>().text = "Collections...";
            }
        }
    }

    public int CurrentSetType
    {
        get { return currentSetType; }
        set 
        {
            // The stored value is used as the second index into Props, next to currentRoom.
            currentSetType = value;
            // -1 turns off the collection buttons and resets both labels to their placeholders. It
            // does not change whether setButton and editSetButton can be pressed.
            if (value == -1)
            {
                collectionButton.interactable = false;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = false;
                delCollectionButton.interactable = false;
                setButton.transform.GetChild(0).GetComponent<Text>().text = "Set...";
                collectionButton.transform.GetChild(0).GetComponent<Text>().text = "Collections...";
            }
            else
            {
                collectionButton.interactable = true;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = true;
                delCollectionButton.interactable = true;
                // Indexes Props by currentRoom, so CurrentRoom must already name a room that has
                // this set index. With currentRoom still at -1 the lookup cannot succeed.
                setButton.transform.GetChild(0).GetComponent<Text>().text = GridSystemScript.S.Props[currentRoom][currentSetType].SetType;
                collectionButton.transform.GetChild(0).GetComponent<Text>().text = "Collections...";
            }
        }
    }

    public int CurrentCollectionType
    {
        get { return currentCollectionType; }
        set 
        {
            currentCollectionType = value;
            // Like CurrentRoom, this closes the selection panel and clears the breakable display
            // first. Unlike CurrentRoom, it ignores currentRoom: type 0 enables only editSetButton
            // here, while CurrentRoom with type 0 also enables setButton.
            selectionUI.SetActive(false);
            GridSystemScript.S.HideBreakableToWalls();
            if (value == 0)
            {
                setButton.interactable = false;
                editSetButton.interactable = true;
                collectionButton.interactable = false;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = false;
                delCollectionButton.interactable = false;
                collectionButton.transform.GetChild(0).GetComponent<Text>().text = "Collections...";
            }
            else if (value == 5)
            {
                // Type 5 turns every button off here. Unlike in CurrentRoom, no breakable
                // selection is opened.
                setButton.interactable = false;
                editSetButton.interactable = false;
                collectionButton.interactable = false;
                editCollectionButton.interactable = false;
                newCollectionButton.interactable = false;
                delCollectionButton.interactable = false;
                setButton.transform.GetChild(0).GetComponent<Text>().text = "Set...";
            }
            else
            {
                setButton.interactable = false;
                editSetButton.interactable = false;
                collectionButton.interactable = false;
                editCollectionButton.interactable = false;
                // Any other type, 1 and 2 included, leaves only the new-collection button usable.
                // A later CurrentRoom call also enables the collection and delete buttons.
                newCollectionButton.interactable = true;
                delCollectionButton.interactable = false;
                setButton.transform.GetChild(0).GetComponent<Text>().text = "Set...";
            }
        }
    }
    
    public void HideSaveLoad(bool hide)
    {
        // Hide methods address panels either by child index (1 to 5, 9 to 13 and 15) or by cached
        // script. Moving a panel in the hierarchy changes which one an index-based method toggles.
        this.transform.GetChild(1).gameObject.SetActive(!hide);
    }

    public void HideRoomTool(bool hide)
    {
        this.transform.GetChild(2).gameObject.SetActive(!hide);
    }

    public void HideCollectionTool(bool hide)
    {
        this.transform.GetChild(3).gameObject.SetActive(!hide);
    }

    public void HideEditCollectionTool(bool hide)
    {
        this.transform.GetChild(4).gameObject.SetActive(!hide);
    }

    public void HideSetTool(bool hide)
    {
        this.transform.GetChild(5).gameObject.SetActive(!hide);
    }

    public void HideTourCameraSelector(bool hide)
    {
        // Selector panels are never deactivated. Hiding moves their inner child to (-100, -100)
        // and disables the container's Image, so the objects and their scripts stay active.
        // Showing only re-enables the Image; the matching Show method sets the position first.
        if (hide)
        {
            this.transform.GetChild(9).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-100, -100, -100);
            this.transform.GetChild(9).GetComponent<Image>().enabled = false;
        }
        else
        {
            this.transform.GetChild(9).GetComponent<Image>().enabled = true;
        }
    }

    public void HidePreviewCameraSelector(bool hide)
    {
        if (hide)
        {
            this.transform.GetChild(10).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-100, -100, -100);
            this.transform.GetChild(10).GetComponent<Image>().enabled = false;
        }
        else
        {
            this.transform.GetChild(10).GetComponent<Image>().enabled = true;
        }
    }

    public void HidePropSelector(bool hide)
    {
        if (hide)
        {
            this.transform.GetChild(11).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-100, -100, -100);
            this.transform.GetChild(11).GetComponent<Image>().enabled = false;
        }
        else
        {
            this.transform.GetChild(11).GetComponent<Image>().enabled = true;
        }
    }

    public void HideWallSelector(bool hide)
    {
        if (hide)
        {
            this.transform.GetChild(12).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-100, -100, -100);
            this.transform.GetChild(12).GetComponent<Image>().enabled = false;
        }
        else
        {
            this.transform.GetChild(12).GetComponent<Image>().enabled = true;
        }
    }

    public void HideWallSelection(bool hide)
    {
        this.transform.GetChild(13).gameObject.SetActive(!hide);
    }

    public void HideCameraSetup(bool hide)
    {
        // Goes through the cached script rather than a child index, so it does not depend on
        // sibling order.
        cameraSetupScript.gameObject.SetActive(!hide);
    }

    public void HideWaypointReorder(bool hide)
    {
        this.transform.GetChild(15).gameObject.SetActive(!hide);
    }
    
    public void HideRoomSet(bool hide)
    {
        roomSetUIScript.gameObject.SetActive(!hide);
    }

    public void HideRebuildCollections(bool hide)
    {
        rebuildCollectionsUIScript.gameObject.SetActive(!hide);
    }
    
    public void HideSelectionBox(bool hide)
    {
        this.transform.GetChild(0).GetChild(3).gameObject.SetActive(!hide);
    }

    public void HideConfirm(bool hide)
    {
        confirmUI.gameObject.SetActive(!hide);
    }

    public void HideSetSize(bool hide)
    {
        setSizeUIScript.gameObject.SetActive(!hide);
    }

    public void Cancel()
    {
        // Returns to the bare main bar from any tool. It clears wall-side highlights, hides every
        // secondary panel, re-enables UserInterfaceScript controls and sets the grid edit mode to
        // none. It does not close selectionUI.
        GridSystemScript.S.ResetWallSideHighlights();
        HideMain(false);
        HideSaveLoad(true);
        HideConfirm(true);
        HideSetSize(true);
        HideRoomTool(true);
        HideCollectionTool(true);
        HideEditCollectionTool(true);
        HideSetTool(true);
        HideSelectionBox(true);
        HideTourCameraSelector(true);
        HidePreviewCameraSelector(true);
        HidePropSelector(true);
        HideWallSelector(true);
        HideWallSelection(true);
        HideCameraSetup(true);
        HideWaypointReorder(true);
        HideRoomSet(true);
        HideRebuildCollections(true);
        UserInterfaceScript.S.ControlsEnabled = true;
        GridSystemScript.S.CurrentEditMode = GridSystemScript.EditMode.none;
    }

    public void ShowPropSelector(List<string> objNames, Vector3 position, Vector3 propPos, bool isDeleting)
    {
        GameObject tempObj = propSelectorUIScript.gameObject;
        Rect rect = tempObj.transform.GetChild(0).GetComponent<RectTransform>().rect;
        Vector3 tempPos = position;
        // Clamps the click point so the panel, centred on it, stays on screen. Example: a 200-wide
        // rect at x 50 gives 50 - 100 < 0, so x becomes 100. At x 1900 on a 1920-wide screen, 1900
        // + 100 > 1920, so x becomes 1820. If the rect is wider than the screen, the left check
        // wins.
        if (position.x - rect.width / 2 < 0)
        {
            tempPos.x = (rect.width / 2);
        }
        else if (position.x + rect.width / 2 > Screen.width)
        {
            tempPos.x = Screen.width - (rect.width / 2);
        }

        if (position.y - rect.height / 2 < 0)
        {
            tempPos.y = (rect.height / 2);
        }
        else if (position.y + rect.height / 2 > Screen.height)
        {
            tempPos.y = Screen.height - (rect.height / 2);
        }

        // The clamped value is compared with Screen size, so position is expected in screen
        // pixels. Converting to the Vector2 anchoredPosition drops z.
        tempObj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = tempPos;
        // Setup fills the panel before the Image is re-enabled, so the panel's contents are ready
        // as soon as it becomes visible.
        propSelectorUIScript.Setup(objNames, propPos, isDeleting);
        HidePropSelector(false);
    }

    public void ShowWallSelector(int index, Vector3 position)
    {
        // Uses the same clamping as ShowPropSelector, then passes only the index to the panel.
        GameObject tempObj = wallRoomSelectorUIScript.gameObject;
        Rect rect = tempObj.transform.GetChild(0).GetComponent<RectTransform>().rect;
        Vector3 tempPos = position;
        if (position.x - rect.width / 2 < 0)
        {
            tempPos.x = (rect.width / 2);
        }
        else if (position.x + rect.width / 2 > Screen.width)
        {
            tempPos.x = Screen.width - (rect.width / 2);
        }

        if (position.y - rect.height / 2 < 0)
        {
            tempPos.y = (rect.height / 2);
        }
        else if (position.y + rect.height / 2 > Screen.height)
        {
            tempPos.y = Screen.height - (rect.height / 2);
        }

        tempObj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = tempPos;
        wallRoomSelectorUIScript.Setup(index);
        HideWallSelector(false);
    }

    public void ShowTourCameraSelector(int index, Vector3 position)
    {
        // Same clamp-setup-show sequence, for the touring camera selector at child 9.
        GameObject tempObj = tourCameraSelectorUIScript.gameObject;
        Rect rect = tempObj.transform.GetChild(0).GetComponent<RectTransform>().rect;
        Vector3 tempPos = position;
        if (position.x - rect.width / 2 < 0)
        {
            tempPos.x = (rect.width / 2);
        }
        else if (position.x + rect.width / 2 > Screen.width)
        {
            tempPos.x = Screen.width - (rect.width / 2);
        }

        if (position.y - rect.height / 2 < 0)
        {
            tempPos.y = (rect.height / 2);
        }
        else if (position.y + rect.height / 2 > Screen.height)
        {
            tempPos.y = Screen.height - (rect.height / 2);
        }

        tempObj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = tempPos;
        tourCameraSelectorUIScript.Setup(index);
        HideTourCameraSelector(false);
    }

    public void ShowPreviewCameraSelector(int index, Vector3 position)
    {
        // Same sequence, for the preview camera selector at child 10. Start never hides this one,
        // but Cancel does.
        GameObject tempObj = previewCameraSelectorUIScript.gameObject;
        Rect rect = tempObj.transform.GetChild(0).GetComponent<RectTransform>().rect;
        Vector3 tempPos = position;
        if (position.x - rect.width / 2 < 0)
        {
            tempPos.x = (rect.width / 2);
        }
        else if (position.x + rect.width / 2 > Screen.width)
        {
            tempPos.x = Screen.width - (rect.width / 2);
        }

        if (position.y - rect.height / 2 < 0)
        {
            tempPos.y = (rect.height / 2);
        }
        else if (position.y + rect.height / 2 > Screen.height)
        {
            tempPos.y = Screen.height - (rect.height / 2);
        }

        tempObj.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = tempPos;
        previewCameraSelectorUIScript.Setup(index);
        HidePreviewCameraSelector(false);
    }

    public void ShowWallSelection(int index, int side, int currentSide)
    {
        // This overload and ShowWallBreakableID share one panel at child 13. They differ only in
        // which Setup overload fills it.
        wallRoomSelectionUIScript.Setup(index, side, currentSide);
        HideWallSelection(false);
    }

    public void ShowWallBreakableID(int index, string id)
    {
        wallRoomSelectionUIScript.Setup(index, id);
        HideWallSelection(false);
    }

    public void ShowWaypointReorder(int index)
    {
        // The panel is filled for the given waypoint index and then activated.
        waypointReorderUIScript.Setup(index);
        HideWaypointReorder(false);
    }

    public void ShowCameraSetup()
    {
        HideCameraSetup(false);
    }

    public void ShowRoomSet()
    {
        // Only rooms numbered above 0 can get sets. Both 0 and -1 are refused with an error log.
        // Here the panel is activated before Setup, the reverse of the selector methods.
        if (currentRoom > 0)
        {
            HideRoomSet(false);
            roomSetUIScript.Setup(currentRoom);
        }
        else
        {
            Debug.LogError("Cannot choose sets for exterior");
        }
    }

    public void ShowRebuildCollections()
    {
        // No room check is made here, so Setup can receive -1 when no room is chosen.
        HideRebuildCollections(false);
        rebuildCollectionsUIScript.Setup(currentRoom);
    }

    public void ShowFurnitureSelection(int roomID)
    {
        // All Show...Selection methods reuse selectionUI, so opening one list replaces whatever
        // the panel showed before.
        selectionUI.SetActive(true);
        selectionUIScript.SetupFurniture(roomID);
    }

    public void ShowWallSelection()
    {
        selectionUI.SetActive(true);
        selectionUIScript.SetupWalls();
    }

    public void ShowRoomSelection()
    {
        selectionUI.SetActive(true);
        selectionUIScript.SetupRooms();
    }

    public void ShowFloorTileSelection(Room room, int roomID)
    {
        selectionUI.SetActive(true);
        selectionUIScript.SetupFloorTiles(room, roomID);
    }

    public void ShowWallCollectionSelection()
    {
        selectionUI.SetActive(true);
        selectionUIScript.SetupWallCollection(currentRoom);
    }

    public void ShowFloorCollectionSelection()
    {
        selectionUI.SetActive(true);
        selectionUIScript.SetupFloorCollection(currentRoom);
    }

    public void ShowBreakableWallSelection()
    {
        
        // CurrentRoom calls this when the collection type is 5. The grid is told to choose a
        // breakable collection before the panel is set up for the current room.
        selectionUI.SetActive(true);
        GridSystemScript.S.ChooseCollection(-1, 0, CollectionToolUIScript.CollectionType.breakable);
        selectionUIScript.SetupBreakableWall(currentRoom);
        
        
    }

    public void ShowCollectionRooms()
    {
        // The selection box lives inside the main bar, at child 0's child 3.
        HideSelectionBox(false);
        selectionBoxUIScript.SetupRooms();
    }

    public void ShowCollection()
    {
        HideSelectionBox(false);

        // Only types 0, 1 and 2 fill the box. Any other type, 5 included, opens it without a setup
        // call.
        if (currentCollectionType == 0)
        {
            selectionBoxUIScript.SetupCollections();
        }
        else if (currentCollectionType == 1)
        {
            selectionBoxUIScript.SetupWallCollections();
        }
        else if (currentCollectionType == 2)
        {
            selectionBoxUIScript.SetupFloorCollections();
        }
    }

    public void ShowSet()
    {
        HideSelectionBox(false);

        selectionBoxUIScript.SetupSetType();
    }

    public void SetupTouringCameras()
    {
        // SpawnWaypoint gets true here and false from SetupPreviewCameras.
        GridSystemScript.S.SpawnWaypoint(true);
    }

    public void SetupPreviewCameras()
    {
        GridSystemScript.S.SpawnWaypoint(false);
    }

    public void SetupCamera(string name, bool touring)
    {
        // SetupCamera and DoneSetupCamera form a pair: the first fills and opens the camera panel,
        // the second passes the name to the grid and closes it.
        cameraSetupScript.Setup(name, touring);
        HideCameraSetup(false);
    }

    public void DoneSetupCamera(string name, bool touring)
    {
        GridSystemScript.S.SetupCamera(name, touring);
        HideCameraSetup(true);
    }

    public void DelBreakableSet()
    {
        // Removes the entry at currentBreakableSet from the grid's list, then rebuilds the
        // dropdown so its options match the shortened list.
        GridSystemScript.S.BreakableWalls.RemoveAt(currentBreakableSet);
        breakableWallSetDropdownScript.Setup();
    }

    public void SelectCollectionsRoom(string room)
    {
        // Only updates the room label. It does not change currentRoom or any button state.
        collectionRoomText.text = room;
    }

    public void ResetSelectionUI()
    {
        selectionUIScript.Reset();
    }

    public void SelectionUISelected()
    {
        selectionUIScript.Selected();
    }

    /// <summary>
    /// Tool entry pattern: hide the main bar and the other tools, close the selection panel,
    /// prepare the chosen tool and turn off UserInterfaceScript controls until Cancel turns them
    /// back on.
    /// </summary>
    public void SetTool()
    {
        HideMain(true);
        HideCollectionTool(true);
        HideEditCollectionTool(true);
        HideSetTool(false);
        HideSelectionBox(true);
        selectionUI.SetActive(false);
        setToolUIScript.Setup();
        UserInterfaceScript.S.ControlsEnabled = false;
    }

    public void DelSet()
    {
        // Uses the same type-to-collection mapping as DelCollection, but leaves the selection
        // panel and collection label as they are. Other types delete nothing.
        if (currentCollectionType == 0)
        {
            GridSystemScript.S.DeleteCollection(CollectionToolUIScript.CollectionType.furniture);
        }
        else if (currentCollectionType == 1)
        {
            GridSystemScript.S.DeleteCollection(CollectionToolUIScript.CollectionType.walls);
        }
        else if (currentCollectionType == 2)
        {
            GridSystemScript.S.DeleteCollection(CollectionToolUIScript.CollectionType.floors);
        }
    }

    public void NewCollection()
    {
        HideMain(true);
        HideCollectionTool(false);
        HideEditCollectionTool(true);
        HideSetTool(true);
        HideSelectionBox(true);
        selectionUI.SetActive(false);
        collectionToolUIScript.Setup();
        UserInterfaceScript.S.ControlsEnabled = false;
    }

    public void EditCollection()
    {
        HideMain(true);
        HideCollectionTool(true);
        HideEditCollectionTool(false);
        HideSetTool(true);
        HideSelectionBox(true);
        selectionUI.SetActive(false);
        // The condition equals currentCollectionType == 0, which edits the furniture collection.
        // Every other type, walls and floors included, edits the structure collection.
        if (currentCollectionType + 1 == 1)
        {
            editCollectionToolUIScript.Setup(GridSystemScript.S.CurrentFurnitureCollection);
        }
        else
        {
            editCollectionToolUIScript.Setup(GridSystemScript.S.CurrentStructureCollection);
        }
        UserInterfaceScript.S.ControlsEnabled = false;

    }

    public void RebuildAllCollections()
    {
        // Always prepares the tool with the furniture collection, whatever the current type,
        // before building with false.
        editCollectionToolUIScript.Setup(GridSystemScript.S.CurrentFurnitureCollection);
        editCollectionToolUIScript.BuildCollections(false);
    }

    public void DelCollection()
    {
        if (currentCollectionType == 0)
        {
            GridSystemScript.S.DeleteCollection(CollectionToolUIScript.CollectionType.furniture);
        }
        else if (currentCollectionType == 1)
        {
            GridSystemScript.S.DeleteCollection(CollectionToolUIScript.CollectionType.walls);
        }
        else if (currentCollectionType == 2)
        {
            GridSystemScript.S.DeleteCollection(CollectionToolUIScript.CollectionType.floors);
        }
        // After deleting, the panel closes and the label resets through
        // SelectCollectionsCollection, which also turns off the edit button.
        selectionUI.SetActive(false);
        SelectCollectionsCollection("Collections...");
    }

    public void SelectCollectionsCollection(string collection)
    {
        // "Collections..." is the placeholder the setters write. Any other string counts as a real
        // selection and enables editing. The comparison is exact, so a collection with that very
        // name would leave editing off.
        if(collection != "Collections...")
        {
            editCollectionButton.interactable = true;
        }
        else
        {
            editCollectionButton.interactable = false;
        }
        collectionButton.transform.GetChild(0).GetComponent<Text>().text = collection;
    }

    public void SetPrice(int value)
    {
        lotPriceUIScript.SetPrice(value);
    }

    public void DeleteSelection()
    {
        GridSystemScript.S.Deleting();
    }

    public void RoomTool()
    {
        HideMain(true);
        HideRoomTool(false);
        HideCollectionTool(true);
        HideEditCollectionTool(true);
        HideSetTool(true);
        HideSelectionBox(true);
        selectionUI.SetActive(false);
        roomToolUIScript.Setup();
        UserInterfaceScript.S.ControlsEnabled = false;
    }

    public void ConfirmSaveLoad(ConfirmUIScript.SaveMode isSaving, string fileName, string name, string style, Vector2 minMaxStartingLevel)
    {
        // Both Confirm methods open the shared confirm panel and pass their data to one of its
        // Setup overloads.
        HideConfirm(false);
        confirmUI.Setup(isSaving, fileName, name, style, minMaxStartingLevel);
    }

    public void ConfirmSetDelete(string set, int room, int index)
    {
        HideConfirm(false);
        confirmUI.Setup(set, room, index);
    }

    public void New()
    {
        // New opens the set-size panel rather than save/load, yet still prepares saveLoadUIScript
        // in its true mode.
        HideMain(true);
        HideRoomTool(true);
        HideSetSize(false);
        HideCollectionTool(true);
        HideEditCollectionTool(true);
        HideSetTool(true);
        HideSelectionBox(true);
        HideSaveLoad(true);
        saveLoadUIScript.Setup(true);
        UserInterfaceScript.S.ControlsEnabled = false;
    }

    public void Save()
    {
        // A non-empty template name in ManagerScript saves in place to the template folder. An
        // empty name falls back to SaveAs, which opens the save/load panel.
        if (ManagerScript.S.CurrentTemplate != string.Empty)
        {
            GridSystemScript.S.SaveTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate);
        }
        else
        {
            SaveAs();
        }
    }

    public void SaveAs()
    {
        HideMain(true);
        HideRoomTool(true);
        HideCollectionTool(true);
        HideEditCollectionTool(true);
        HideSetTool(true);
        HideSelectionBox(true);
        HideSaveLoad(false);
        // SaveAs and Load open the same panel, with true here and false in Load.
        saveLoadUIScript.Setup(true);
        UserInterfaceScript.S.ControlsEnabled = false;
    }

    public void Load()
    {
        HideMain(true);
        HideRoomTool(true);
        HideCollectionTool(true);
        HideEditCollectionTool(true);
        HideSetTool(true);
        HideSelectionBox(true);
        HideSaveLoad(false);
        saveLoadUIScript.Setup(false);
        UserInterfaceScript.S.ControlsEnabled = false;
    }

    public void NeighborhoodTool()
    {
        // Leaves this editor entirely. LoadScene by name needs the scene to be listed in the build
        // settings.
        SceneManager.LoadScene("NeighborhoodTool");
    }

    public void ViewHideRoof()
    {
        // Both view toggles pass straight through to the grid without touching any panel state
        // here.
        GridSystemScript.S.ViewHideRoof();
    }
    
    public void ViewHideGrid()
    {
        GridSystemScript.S.ViewHideGrid();
    }
}
