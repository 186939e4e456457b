/*
 * Drives one card-style button in a selection list that serves both an out-of-game building tool
 * and the in-game renovation picker. One of the Setup overloads fills the card and its fields. The
 * click handler registered in Start (tool mode) or OnEnable (in game) later reads those fields and
 * dispatches to the grid, neighborhood or game UI singletons. In game, a material card flips to a
 * colour back side: a click plays disappear animations whose callback calls
 * FlipMaterialOverlay(false), and AddSwatch fills the back with colour toggles.
 * ReturnButtonFromColorState or a later Setup flips the card to the front again. OnDisable clears
 * the in-game state and listeners so the same button can be set up again for a different entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class SelectionButtonScript : MonoBehaviour 
{
	#region Variables

	/// <summary>
	/// Button on this same GameObject. Awake adds sound listeners to its onClick, Start or OnEnable
	/// adds the dispatch handler, and ClickButton invokes it directly.
	/// </summary>
	private Button button;
	public Text text;

	private GameObject selectedObject;

	private bool isFurniture;
	private bool isMap;
	/// <summary>
	/// Set by the neighborhood Setup overloads. It routes the tool-mode click to
	/// NeighborhoodBuilderScript instead of GridSystemScript, and it skips the in-game dispatch.
	/// </summary>
	private bool inNeighborhoodTool;
	/// <summary>
	/// Set only by the room Setup; the tool-mode click then assigns a room instead of spawning.
	/// </summary>
	private bool isFloorTile;
	/// <summary>
	/// Set by the renovation-type Setup; the in-game click then calls MakeInitialSelection with
	/// selection and index.
	/// </summary>
	private bool isRenovationType;
	private bool onCurrentRenovation;
	/// <summary>
	/// Set when a click starts the front-to-back flip and cleared by FlipMaterialOverlay, so clicks
	/// during the flip are ignored.
	/// </summary>
	private bool animating;
	/// <summary>
	/// True while the colour back side is showing. The click handler then returns early whenever
	/// GameSelectionRequestConsultation is true, and Setup uses this flag to flip a reused card
	/// back first.
	/// </summary>
	private bool flipped;

	/// <summary>
	/// Kind of entry; it picks the branch in both click handlers, and the tool-mode click handles
	/// none like furniture.
	/// </summary>
	private CollectionToolUIScript.CollectionType type;
	/// <summary>
	/// Which step of the renovation choice this card shows; in the color state the in-game click
	/// handler returns at once.
	/// </summary>
	private RenovationChoiceState renovationChoiceState;

    private string id = string.Empty;
	/// <summary>
	/// Breakable wall ID, passed with ids to ShowRenovationResult; -1 when unset.
	/// </summary>
	private int numID = -1;
	private List<int> ids = new List<int>();
	/// <summary>
	/// Position among the sibling buttons, captured during Setup; the click reports it plus one
	/// through SetButtonIndex.
	/// </summary>
	private int siblingIndex = -1;
	/// <summary>
	/// Packed selection index. -1 marks the consultation card and the unset state, and values of
	/// 10000 or more carry a collection index (see AddSwatch).
	/// </summary>
	private int index = -1;
	/// <summary>
	/// cost is the capital price from Setup. softCost and softBaseCost come from the appraise call
	/// or the friend's consultation, and all three are forwarded to ShowRenovationResult.
	/// </summary>
	private int cost;
	private int softCost;
	private int softBaseCost;
	private int roomID = -1;
	/// <summary>
	/// Renovation time filled by AppraiseManagerGetRenoTime in the material Setup; it stays 1 if
	/// that path never runs.
	/// </summary>
	private int timer = 1;
	private ulong renovationTime;
	private ulong deadline;
	private ulong time;
	/// <summary>
	/// Unlock ID from the material Setup. FlipMaterialOverlay reads its first three characters, so
	/// it needs at least three characters when a furniture card flips.
	/// </summary>
	private string requiredID = string.Empty;
	/// <summary>
	/// Index into the friend's consultations when this card came from one. -1 means no
	/// consultation, which also stops Update from loading the avatar.
	/// </summary>
	private int consultationIndex = -1;
	private int consultationCollectionIndex = -1;
	private string consultationDonatorID = string.Empty;
	private bool isBonus;
	/// <summary>
	/// Slot passed through unchanged to ShowRenovationResult; -1 by default.
	/// </summary>
	private int overrideSlot = -1;

	private Room selectedRoom;

	/// <summary>
	/// Renovation category of a renovation-type card, kept apart from type and handed to
	/// MakeInitialSelection.
	/// </summary>
	private CollectionToolUIScript.CollectionType selection;
    /// <summary>
    /// Single data row from the material Setup or the single-row breakable Setup, forwarded to
    /// ShowRenovationResult on flips and swatch changes.
    /// </summary>
    private RCToBCRow dataRow;

	/// <summary>
	/// Per-set rows and staging flags for the multi-entry breakable card, passed as they are to
	/// ShowRenovationResult.
	/// </summary>
	private List<List<RCToBCRow>> dataRows;
	private List<List<bool>> stagingRows;

	public enum RenovationChoiceState{none = 0, tech = 1, material = 2, color = 3};

    #region Selection UI

	public GameObject materialTypeOverlay;
    public HFTextUIHelper collectionNameText;
    public Image materialTypeSample;
    public GameObject materialTypeCostPanel;
    public HFTextUIHelper materialTypeCapitalCost;
	public GameObject materialTypeCapitalIcon;
	public GameObject materialTypeSoftIcon;
	public Image friendAvatar;
	public GameObject friendTechCheck;

	public GameObject colorTypeOverlay;
	public Image colorTypeSample;

	public GameObject lockedOverlay; 
	public HFTextUIHelper lockedTypeText;
	public HFTextUIHelper lockedAmountNeeded;
	public Image amountNeededProgressBar;

	public GameObject typeNamePanel;
    public HFTextUIHelper typeText;

	public GameObject sponsorshipPanel;
	public Image typeSponsor;
	public GameObject typeMoreInfo;
	/// <summary>
	/// Sponsorship found for this card's material in Setup; while it is null, CallSponsorship does
	/// nothing.
	/// </summary>
	private SponsorshipRow sponsorshipRow;

    #endregion

	/// <summary>
	/// Setup sets its minHeight to 350, or to 456 when a sponsor panel is shown; tool mode zeroes
	/// its minimum size in Awake.
	/// </summary>
	private LayoutElement layoutElement;

	#endregion



	void Awake()
	{
		// Both components must sit on this GameObject, since later code uses them without null
		// checks.
		button = gameObject.GetComponent<Button>();
		layoutElement = transform.GetComponent<LayoutElement>();

		// In game only click sounds are wired here; the click behavior itself is added in
		// OnEnable.
		if(ManagerScript.S.InGame)
		{
			button.onClick.AddListener (() => 
			                            {
				AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
			} );

            // The true argument includes inactive children, and GetComponentsInChildren also
            // returns a Button on this GameObject itself. Buttons are matched by GameObject name:
            // Cancel, Complete and Confirm get their own sounds, and any other name gets the
            // default select sound.
            Button[] buttons = transform.GetComponentsInChildren<Button>(true);

            foreach (Button buttonInChildren in buttons)
            {
                if(buttonInChildren.gameObject.name == "Cancel")
                {
                    buttonInChildren.onClick.AddListener(() =>
                    {
                        AudioManager.S.PlayUISound(AudioManager.UISoundType.TASK_CANCEL);
                    });
                }
                else if(buttonInChildren.gameObject.name == "Complete")
                {
                    buttonInChildren.onClick.AddListener(() =>
                    {
                        AudioManager.S.PlayUISound(AudioManager.UISoundType.TASK_COMPLETE);
                    });
                }
                else if(buttonInChildren.gameObject.name == "Confirm")
                {
                    buttonInChildren.onClick.AddListener(() =>
                    {
                        AudioManager.S.PlayUISound(AudioManager.UISoundType.TASK_CONFIRM_ALT);
                    });
                }
                else
                {
                    buttonInChildren.onClick.AddListener(() =>
                    {
                        AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
                    });
                }
            }
		}
		else
		{
			// In tool mode the list layout sizes the button to its content, so its minimum size is
			// cleared.
			gameObject.GetComponent<LayoutElement>().minHeight = 0;
			gameObject.GetComponent<LayoutElement>().minWidth = 0;
		}
	}
		
	/// <summary>
	/// Tool-mode click handler, registered once. OnEnable and OnDisable return early outside the
	/// game, so this listener stays for the life of the button.
	/// </summary>
	void Start()
	{
		if(!ManagerScript.S.InGame)
		{
			button.onClick.AddListener(() => 
			                           {
				//CHECK WHETHER TO SWITCH DIRECTLY OR TO EDIT FURNITURE
				if(!inNeighborhoodTool)
				{
					// Grid entries: furniture and none spawn the object unless it is a floor tile,
					// which assigns the room and hides the UI. Breakables swap the structure.
					// Walls and floors swap to the object's Renderer shared material, so those
					// objects need a Renderer.
					if(type == CollectionToolUIScript.CollectionType.furniture || type == CollectionToolUIScript.CollectionType.none)
					{
						if(!isFloorTile)
						{
							GridSystemScript.S.Spawn(selectedObject, isFurniture, id, roomID);
						}
						else
						{

							GridSystemScript.S.AssignRoom(selectedObject, id, selectedRoom, roomID);
                            MainUIScript.S.HideUI(true);
						}
					}
					else if(type == CollectionToolUIScript.CollectionType.breakable)
					{
						GridSystemScript.S.SwapStructure(selectedObject, type, id, roomID);
					}
					else if(type == CollectionToolUIScript.CollectionType.walls || type == CollectionToolUIScript.CollectionType.floors)
					{
						GridSystemScript.S.SwapMaterials(selectedObject.GetComponent<Renderer>().sharedMaterial, type, id, roomID);
					}

					// Every grid branch, including an unmatched type, ends by telling the main UI
					// that a selection was made.
					MainUIScript.S.SelectionUISelected();
				}
				else if(selectedObject != null)
				{
					if(!isMap)
					{
						NeighborhoodBuilderScript.S.PlaceLot(selectedObject, id);
					}
					else
					{
						NeighborhoodBuilderScript.S.SwitchMap(selectedObject, id);
					}
				}
				else
				{
					NeighborhoodBuilderScript.S.AssignHouse(index);
				}
			} );
		}
	}

	void Update()
	{
		// Checked every frame because the friend avatar is only loaded at the Material level. Once
		// a consultation is set and that level is shown, the avatar replaces an empty sprite or
		// the tech-check placeholder.
		if(consultationIndex > -1 && GameUIScript.S.GameSelectionLevel() == GameSelectionUIScript.RenovationUILevel.Material && (friendAvatar.sprite == null || friendAvatar.sprite.name == "icon_reno_techCheck"))
		{
			friendAvatar.sprite = ManagerScript.S.GetFriendAvatar(consultationDonatorID);
		}
	}

	#region Editor Setups

    void OnEnable()
	{
		// Outside the game this does nothing; the tool-mode handler comes from Start.
		if(!ManagerScript.S.InGame) {return;}

		// Added again on every enable because OnDisable removes all code-added listeners. It reads
		// the fields when the click happens, so only the Setup done before the click matters.
		button.onClick.AddListener(() => 
		{
			//CHECK WHETHER TO SWITCH DIRECTLY OR TO EDIT FURNITURE
			if(GameUIScript.S.GameSelectionAnimating() || renovationChoiceState == RenovationChoiceState.color || (flipped && GameUIScript.S.GameSelectionRequestConsultation()) || GameUIScript.S.ChoosingTech)
            {
				return;
			}

			if(!inNeighborhoodTool && !animating)
			{
				// Reports this card's position counted from one.
				GameUIScript.S.SetButtonIndex(siblingIndex + 1);

				if(isRenovationType)
				{
					GameUIScript.S.MakeInitialSelection(selection, index, false);
				}
				else if(type == CollectionToolUIScript.CollectionType.furniture)
				{
					// A real material (index above -1) starts the flip to the colour side. The
					// overlay's disappear callback calls FlipMaterialOverlay(false) on the script
					// of the overlay's parent, and the sponsor and name panels fade with it. The
					// consultation card from Setup D has index -1 and opens a consultation
					// instead.
					if(index > -1)
					{
						animating = true;
						AudioManager.S.PlayUISound(AudioManager.UISoundType.SIDEBAR_SWAP_CATEGORY);
						GameUIScript.S.GameSelectionSetCardFlipAnimating(true);
						materialTypeOverlay.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{materialTypeOverlay.transform.parent.GetComponent<SelectionButtonScript>().FlipMaterialOverlay(false);},2);
						sponsorshipPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{},3);
						typeNamePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{},3);
					}
					else
					{
						GameUIScript.S.Consultation(type, 0, -1);
					}
				}
				else if(type == CollectionToolUIScript.CollectionType.walls || type == CollectionToolUIScript.CollectionType.floors)
				{
					// Same flip path as furniture; FlipMaterialOverlay passes different flags to
					// ShowRenovationResult for these types.
					if(index > -1)
					{
						animating = true;
						AudioManager.S.PlayUISound(AudioManager.UISoundType.SIDEBAR_SWAP_CATEGORY);
						GameUIScript.S.GameSelectionSetCardFlipAnimating(true);
						materialTypeOverlay.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{materialTypeOverlay.transform.parent.GetComponent<SelectionButtonScript>().FlipMaterialOverlay(false);},2);
						sponsorshipPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{},3);
						typeNamePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{},3);
					}
					else
					{
						GameUIScript.S.Consultation(type, 0, -1);
					}
				}
				else if(type == CollectionToolUIScript.CollectionType.breakable)
				{
					// Breakables do not flip. They close the style confirmation and show the
					// result straight from the stored ids and row lists.
					if(index > -1)
					{
						AudioManager.S.PlayUISound(AudioManager.UISoundType.SIDEBAR_SWAP_CATEGORY);
						GameUIScript.S.ConfirmStyleUICancel();
                        GameUIScript.S.ShowRenovationResult(type, ids, numID, index, cost, softCost, softBaseCost, timer, text.text, dataRows, stagingRows,transform, consultationIndex, isBonus, overrideSlot);
					}
					else
					{
						GameUIScript.S.Consultation(type, 0, -1);
					}
				}
			}
		} );
	}

	public void ClickButton()
	{
		// Triggers every current onClick listener, sound and dispatch alike, as a user click
		// would.
		button.onClick.Invoke();
	}

	//Room / A
	public void Setup(GameObject obj, string id, Room selectedRoom, int roomID)
	{
		// Room variant for tool mode: it marks the card as a floor tile, so the click assigns
		// selectedRoom instead of spawning.
		text.text = obj.name;
		selectedObject = obj;
		this.id = id;
		this.selectedRoom = selectedRoom;
		this.roomID = roomID;
		isFloorTile = true;
	}

	//Furniture or Wall B
	public void Setup(GameObject obj, bool isFurniture, string id, int roomID, CollectionToolUIScript.CollectionType type)
	{
		// Tool-mode variant for furniture, walls, floors or breakables; type picks the click
		// branch, and isFurniture is passed on to Spawn.
		text.text = obj.name;
		selectedObject = obj;
		this.isFurniture = isFurniture;
		this.id = id;
		this.roomID = roomID;
		this.type = type;
	}
		
	//Material selected on frontside of card  C
	public void Setup(string collection, int index, int cost, RCToBCRow data, RenovationType.Size size, CollectionToolUIScript.CollectionType type, string requiredUnlockedID, RenovationChoiceState choiceState, bool onCurrentRenovation, bool isStaging, int overrideSlot, bool isBonus = false)
	{
		// Fills a renovation card for the tech, material or color step. For tech and material it
		// computes prices, time, the sample sprite and the sponsor; for color it computes prices
		// and shows the colour overlay. The shared fields are written last.
		lockedOverlay.SetActive(false);
		typeNamePanel.SetActive(true);
		typeText.gameObject.SetActive(true);

		materialTypeCostPanel.SetActive(false);

        this.isBonus = isBonus;
		this.overrideSlot = overrideSlot;
		this.requiredID = requiredUnlockedID;

		if(choiceState == RenovationChoiceState.material || choiceState == RenovationChoiceState.tech)
		{
			// A card reused while showing its back side flips back first. The disappear animation
			// is delayed by one frame's delta time, and its callback calls
			// FlipMaterialOverlay(true).
			if(flipped)
			{
				Invoke("PlayColorTypeOverylayDisappearAnim", Time.deltaTime);
			}
			else
			{
				materialTypeOverlay.SetActive(true);
			}

			siblingIndex = transform.GetSiblingIndex();
			string materialID = string.Empty;

			typeText.text = data.Name;
			lockedTypeText.text = data.Name;

			typeSponsor.gameObject.SetActive(false);
			typeMoreInfo.SetActive(false);
			sponsorshipPanel.SetActive(false);

			materialTypeCostPanel.SetActive(true);
			layoutElement.minHeight = 350;

			// When visiting a friend, the soft price is the first consultation's cost and
			// softBaseCost keeps its earlier value.
			if(ManagerScript.S.VisitingFriend)
			{
				softCost = (int)ManagerScript.S.FriendConsultationData.Consultations[0].Cost;
			}
			else
			{
				ManagerScript.S.AppraiseManagerGetRenoSoftPrice(size, requiredUnlockedID, out softCost, out softBaseCost, isStaging);
			}

			ManagerScript.S.AppraiseManagerGetRenoTime(size, requiredUnlockedID, out timer);

			// A friend visit shows the soft price with the soft icon and no dollar sign; otherwise
			// the capital cost is shown with a dollar sign. The #,# format groups thousands, so
			// 12500 shows as $12,500.
			if(ManagerScript.S.VisitingFriend)
			{
				materialTypeCapitalIcon.SetActive(false);
				materialTypeSoftIcon.SetActive(true);
				materialTypeCapitalCost.text = Mathf.RoundToInt(softCost).ToString("#,#");
			}
			else
			{
				materialTypeCapitalIcon.SetActive(true);
				materialTypeSoftIcon.SetActive(false);
				materialTypeCapitalCost.text = "$" + Mathf.RoundToInt(cost).ToString("#,#");
			}

			// The sample sprite key is requiredUnlockedID followed by a suffix. Each failed lookup
			// falls through to the next, and materialID records the key that was found.
			if(choiceState == RenovationChoiceState.material)
			{
				Sprite materialSprite = null;
				string trimmedCollection = string.Empty;

				// Furniture tries, in order: the collection name lowercased; the data row's
				// material with slashes removed, lowercased; the name of the prop collection in
				// the current room and set, not lowercased; and finally the bare ID.
				if(type == CollectionToolUIScript.CollectionType.furniture)
				{
					trimmedCollection = collection;

					if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID + trimmedCollection.ToLower(), out materialSprite))
					{
						materialTypeSample.sprite = materialSprite;
						materialID = requiredUnlockedID + trimmedCollection.ToLower();
					}
					else
					{
						trimmedCollection = data.Material;
						trimmedCollection = trimmedCollection.Replace("/", string.Empty);

						if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID + trimmedCollection.ToLower(), out materialSprite))
						{
							materialTypeSample.sprite = materialSprite;
							materialID = requiredUnlockedID + trimmedCollection.ToLower();
						}
						else
						{
							int collectionIndex = 0;

							// The collection index is the part of index from 10000 up, so 20305
							// gives 2; smaller indexes use collection 0.
							if(index >= 10000)
							{
								collectionIndex = Mathf.FloorToInt(index / 10000.0f);
							}

							string propCol = string.Empty;

							// Without a current room the prop suffix stays empty, and that lookup
							// uses the bare ID.
							if(GameUIScript.S.CurrentRoom > -1)
							{
								propCol = GameManagerScript.S.Props[GameUIScript.S.CurrentRoom][GameUIScript.S.CurrentSetType].Collections[collectionIndex].CollectionName;
							}

							if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID + propCol, out materialSprite))
							{
								materialTypeSample.sprite = materialSprite;
								materialID = requiredUnlockedID + propCol;
							}
							else
							{
								if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID, out materialSprite))
								{
									materialTypeSample.sprite = materialSprite;
									materialID = requiredUnlockedID;
								}
							}
						}
					}
				}
				else
				{
					// For other types trimmedCollection is still empty here, so the key is just
					// requiredUnlockedID.
					if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID + trimmedCollection.ToLower(), out materialSprite))
					{
						materialTypeSample.sprite = materialSprite;
						materialID = requiredUnlockedID + trimmedCollection.ToLower();
					}
				}
			}
			else
			{
				// Tech step: the key uses the collection name with slashes removed and lowercased,
				// falling back to the bare ID.
				Sprite materialSprite = null;

				string materialString = collection;

                materialString = materialString.Replace("/", string.Empty);

				if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID + materialString.ToLower(), out materialSprite))
				{
					materialTypeSample.sprite = materialSprite;
					materialID = requiredUnlockedID + materialString.ToLower();
				}
				else if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID, out materialSprite))
				{
					materialTypeSample.sprite = materialSprite;
					materialID = requiredUnlockedID;
				}
			}

            sponsorshipRow = null;
            Sprite typeSprite = null;

			// The sponsor table is keyed by the lowercased material key. A sponsor shows only if
			// both the row and its icon are found, and the card then grows to 456.
			if(ManagerScript.S.TableSponsorship.TryGetValue(materialID.ToLower(), out sponsorshipRow) && ManagerScript.S.GetTechTreeIcons(sponsorshipRow.SponsorshipIcon, out typeSprite))
			{
				typeSponsor.gameObject.SetActive(true);
				typeSponsor.sprite = typeSprite;

				typeMoreInfo.SetActive(true);
				sponsorshipPanel.SetActive(true);

				layoutElement.minHeight = 456;
			}
		}
		else if(choiceState == RenovationChoiceState.color)
		{
            // Color step: the card shows only the colour overlay, whose swatches are added later
            // through AddSwatch.
            typeNamePanel.SetActive(false);

			if(ManagerScript.S.VisitingFriend)
			{
				softCost = (int)ManagerScript.S.FriendConsultationData.Consultations[0].Cost;
			}
			else
			{
				ManagerScript.S.AppraiseManagerGetRenoSoftPrice(size, requiredUnlockedID, out softCost, out softBaseCost, isStaging);
			}
			ManagerScript.S.AppraiseManagerGetRenoTime(size, requiredUnlockedID, out timer);

			colorTypeOverlay.SetActive(true);

			// Same collection split as in AddSwatch: 20305 gives collection 2, and any index under
			// 10000 gives 0.
			int collectionIndex = index;

			if(index >= 10000)
			{
				collectionIndex = Mathf.FloorToInt(index / 10000.0f);
			}
			else
			{
				collectionIndex = 0;
			}

			string trimmedCollection = string.Empty;
			string materialID = requiredUnlockedID;

			// Derives the furniture colour name and material key the same way AddSwatch does. For
			// staging and the ELE01 prefix, the key drops the three characters from position 5 and
			// appends 001.
			if(type == CollectionToolUIScript.CollectionType.furniture)
			{
				trimmedCollection = data.Material;
				trimmedCollection = trimmedCollection.Replace("/", string.Empty);

				if(isStaging)
				{
					string[] split = trimmedCollection.Split(' ');
					trimmedCollection = split[split.Length - 1];
					
					materialID = materialID.Remove(5, 3);
					materialID += (1).ToString("D3");
				}
				else if(requiredUnlockedID.Substring(0, 5) == "ELE01")
				{
					string propName = GameManagerScript.S.Props[GameUIScript.S.CurrentRoom][GameUIScript.S.CurrentSetType].Collections[collectionIndex].CollectionName;
					string[] split = propName.Split(' ');
					trimmedCollection = split[split.Length - 1];

					// A last word longer than one character becomes F when the third word is LEED
					// and A otherwise, so such prop names need at least three words.
					if(trimmedCollection.Length > 1)
					{
						if(split[2] == "LEED")
						{
							trimmedCollection = "F";
						}
						else
						{
							trimmedCollection = "A";
						}
					}
					
					materialID = materialID.Remove(5, 3);
					materialID += (1).ToString("D3");
				}
				else if(requiredUnlockedID.Substring(0, 5) == "CAR02")
				{
					trimmedCollection = GameManagerScript.S.Props[GameUIScript.S.CurrentRoom][GameUIScript.S.CurrentSetType].Collections[collectionIndex].CollectionName;
				}
			}
		}

		// Stored after the branches, so the code above works from the parameters, not from these
		// fields.
		this.index = index;
		this.type = type;
		this.cost = cost;
        this.dataRow = data;
		this.renovationChoiceState = choiceState;
		this.onCurrentRenovation = onCurrentRenovation;

	}

	//For breakables
	public void Setup(string collection, int index, int roomID, CollectionToolUIScript.CollectionType type, int cost, RenovationType.Size size, string requiredUnlockedID, RCToBCRow data, int overrideSlot, bool isBonus = false)
	{
		// Single-row breakable card: the front side with the data row's name, the capital cost and
		// the bare ID's sprite. It computes no soft price or time, so softCost and timer keep
		// their earlier values.
		materialTypeOverlay.SetActive(true);

        colorTypeOverlay.SetActive(false);

        lockedOverlay.SetActive(false);


        typeText.text = data.Name;
		lockedTypeText.text = data.Name;

        this.isBonus = isBonus;
		this.overrideSlot = overrideSlot;

		materialTypeCapitalCost.text = "$" + Mathf.RoundToInt(cost).ToString("#,#");

		Sprite materialSprite = null;

		if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID, out materialSprite))
		{
			materialTypeSample.sprite = materialSprite;
		}
	
		siblingIndex = transform.GetSiblingIndex();

		this.index = index;
		this.roomID = roomID;
		this.type = type;
		this.cost = cost;
		this.dataRow = data;
	}

	//For breakables
	public void Setup(string collection, List<int> ids, int breakableWallID, int index, int roomID, CollectionToolUIScript.CollectionType type, int cost, RenovationType.Size size, string requiredUnlockedID, List<List<RCToBCRow>> data, List<List<bool>> staging, int overrideSlot, bool isBonus = false)
	{
		// Multi-entry breakable card. It shows the collection name and the cost, in soft style on
		// a friend visit, and stores ids, the wall ID and the row lists that the click hands to
		// ShowRenovationResult.
		materialTypeOverlay.SetActive(true);

		colorTypeOverlay.SetActive(false);

		lockedOverlay.SetActive(false);

        typeNamePanel.SetActive(true);
        typeText.gameObject.SetActive(true);

        materialTypeCostPanel.SetActive(true);

        typeText.text = collection;
        lockedTypeText.text = collection;

        this.isBonus = isBonus;
		this.overrideSlot = overrideSlot;

		if(ManagerScript.S.VisitingFriend)
		{
			materialTypeCapitalIcon.SetActive(false);
			materialTypeSoftIcon.SetActive(true);
			materialTypeCapitalCost.text = Mathf.RoundToInt(cost).ToString("#,#");
		}
		else
		{
			materialTypeCapitalIcon.SetActive(true);
			materialTypeSoftIcon.SetActive(false);
			materialTypeCapitalCost.text = "$" + Mathf.RoundToInt(cost).ToString("#,#");
		}

		Sprite materialSprite = null;

		if(ManagerScript.S.GetTechTreeIcons(requiredUnlockedID, out materialSprite))
		{
			materialTypeSample.sprite = materialSprite;
		}

		siblingIndex = transform.GetSiblingIndex();

		this.index = index;
		this.numID = breakableWallID;
		this.ids = ids;
		this.roomID = roomID;
		this.type = type;
		this.cost = cost;
		this.dataRows = data;
		this.stagingRows = staging;
	}

	//Used when switching to Consultation D
	public void Setup(CollectionToolUIScript.CollectionType type, bool isFurniture)
	{
		// Turns the card into the Request Consultation card; index -1 makes the in-game click call
		// Consultation instead of flipping.
		materialTypeOverlay.SetActive(true);

		colorTypeOverlay.SetActive(false);

		lockedOverlay.SetActive(false);
        
		materialTypeCostPanel.SetActive(false);

		typeNamePanel.SetActive(false);

		collectionNameText.text = "Request Consultation";
		this.isFurniture = isFurniture;
		this.type = type;
		this.id = string.Empty;
		this.index = -1;
	}

    #endregion

    #region Neighborhood UI - Skipped
    #region - Neighborhood 1 -

    //Lot/Map pick for NeighborhoodBase1
    public void Setup(GameObject lot, string index, bool isMap)
	{
		// Neighborhood lot or map entry: the string index is stored as id, and isMap picks
		// SwitchMap over PlaceLot.
		text.text = lot.name;
		selectedObject = lot;
		id = index;
		this.isMap = isMap;
		this.inNeighborhoodTool = true;
	}

	//House pick for NeighborhoodBase1
	public void Setup(string house, int index)
	{
		// Neighborhood house entry: selectedObject stays null, so the tool-mode click assigns the
		// house by index.
		text.text = house;
		this.index = index;
		this.inNeighborhoodTool = true;
	}

	#endregion

	#region - Neighborhood 2 -

	//Renovation Type pick for Neighborhood2
	public void Setup(CollectionToolUIScript.CollectionType selection, Ability ability, int index = -1)
	{
		// Renovation-type card. The ability's tree is the first five characters of its ID, so the
		// ID needs at least five. The tree counts as unlocked when any unlocked ability string
		// contains it, which sets the selection title; otherwise the locked overlay is shown.
		materialTypeOverlay.SetActive(false);

		colorTypeOverlay.SetActive(false);

		lockedOverlay.SetActive(false);
        
		isRenovationType = true;

		this.selection = selection;

		text.text = string.Empty;

		string tree = ability.ID.Substring(0, 5);

		int unlocked = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(tree));

		if(unlocked > -1)
		{
			GameUIScript.S.SelectionTitle(ability.AbilityName, true);
		}
		else
		{
			lockedOverlay.SetActive(true);
		}

		this.index = index;
		renovationChoiceState = RenovationChoiceState.tech;
	}

	#endregion	
	#endregion

    /// <summary>
    /// Removes at most one size word and then at most one room word, each with its trailing space,
    /// so Small Bedroom Oak Chair becomes Oak Chair. Only the first matching word of each list is
    /// handled.
    /// </summary>
    private string FormatName(string originalName)
    {
        string trimmedName = originalName;

        if(trimmedName.Contains("Small"))
        {
            trimmedName = trimmedName.Replace("Small ", string.Empty);
        }
        else if (trimmedName.Contains("Medium"))
        {
            trimmedName = trimmedName.Replace("Medium ", string.Empty);
        }
        else if (trimmedName.Contains("Large"))
        {
            trimmedName = trimmedName.Replace("Large ", string.Empty);
        }
        else if (trimmedName.Contains("X-Large"))
        {
            trimmedName = trimmedName.Replace("X-Large ", string.Empty);
        }

        if (trimmedName.Contains("Bedroom"))
        {
            trimmedName = trimmedName.Replace("Bedroom ", string.Empty);
        }
        else if (trimmedName.Contains("Bathroom"))
        {
            trimmedName = trimmedName.Replace("Bathroom ", string.Empty);
        }
        else if (trimmedName.Contains("Diningroom"))
        {
            trimmedName = trimmedName.Replace("Diningroom ", string.Empty);
        }
        else if (trimmedName.Contains("Livingroom"))
        {
            trimmedName = trimmedName.Replace("Livingroom ", string.Empty);
        }
        else if (trimmedName.Contains("Kitchen"))
        {
            trimmedName = trimmedName.Replace("Kitchen ", string.Empty);
        }
        else if (trimmedName.Contains("Laundry"))
        {
            trimmedName = trimmedName.Replace("Laundry ", string.Empty);
        }
        else if(trimmedName.Contains("Exterior"))
        {
            trimmedName = trimmedName.Replace("Exterior ", string.Empty);
        }

        return trimmedName;
    }

	//1 - Frontside, 0 - Back side
	public void FlipMaterialOverlay(bool flipInto)
	{
		// Called from animation callbacks once a card has faded out. false shows the colour side,
		// schedules its appear animations one delta time later and asks the game UI for the
		// renovation result. true shows the front panels and clears the card-flip flag when their
		// appear animations end.
		animating = false;

		if(!flipInto)
		{
			materialTypeOverlay.SetActive(false);

			colorTypeOverlay.SetActive(true);
			Invoke("PlayColorTypeOverylayAppearAnim", Time.deltaTime);
			Invoke("PlaySponsorshipAppearAnim", Time.deltaTime);
			if(type == CollectionToolUIScript.CollectionType.furniture)
			{
				// For furniture the first flag is true, and the second tells whether requiredID
				// starts with SCL or SCO; walls and floors pass false for both.
				GameUIScript.S.ShowRenovationResult(type, index, cost, softCost, softBaseCost, timer, true, requiredID.Substring(0, 3) == "SCL" || requiredID.Substring(0, 3) == "SCO", renovationChoiceState, onCurrentRenovation, text.text, dataRow, transform, consultationIndex, consultationCollectionIndex, isBonus, overrideSlot);
			}
			else if(type == CollectionToolUIScript.CollectionType.walls || type == CollectionToolUIScript.CollectionType.floors)
			{
				GameUIScript.S.ShowRenovationResult(type, index, cost, softCost, softBaseCost, timer, false, false, renovationChoiceState, onCurrentRenovation, text.text, dataRow, transform, consultationIndex, consultationCollectionIndex, isBonus, overrideSlot);
			}

			// From here on, the click handler ignores clicks while a consultation request is
			// active.
			flipped = true;
		}
		else
		{
			flipped = false;
			colorTypeOverlay.SetActive(false);
			materialTypeOverlay.SetActive(true);
			typeNamePanel.SetActive(true);
			typeText.gameObject.SetActive(true);

			materialTypeCostPanel.SetActive(true);

			typeNamePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=>{GameUIScript.S.GameSelectionSetCardFlipAnimating(false);},2);
			materialTypeOverlay.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=>{GameUIScript.S.GameSelectionSetCardFlipAnimating(false);},2);

			sponsorshipPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=>{},3);
		}
	}

	public void CallSponsorship()
	{
		// Opens the sponsor view and logs the tap only when Setup found a sponsor row for this
		// card.
		if(sponsorshipRow != null)
		{
			GameUIScript.S.ShowSponsorship(sponsorshipRow);
			AnalyticsManager.S.RegisterSponsorCardTapped(sponsorshipRow.SponsorshipIcon);
		}
	}

	#region Consultation

	public void IsConsultation(string donator, int consultationIndex, int consultationCollectionIndex, bool isBonus)
	{
		// Marks the card as a friend's consultation and shows a discounted price: 90% of cost,
		// rounded, then halved again for a bonus. For example, 1000 gives $900, or $450 with the
		// bonus. Call it after Setup, which sets cost and would overwrite this price text.
		this.consultationIndex = consultationIndex;
		this.consultationCollectionIndex = consultationCollectionIndex;
		consultationDonatorID = donator;

		int discountedSoftCost = Mathf.RoundToInt(cost*0.90f);

		if(isBonus)
		{
			discountedSoftCost = Mathf.RoundToInt(discountedSoftCost * 0.5f);
		}

		materialTypeCapitalCost.text = "$" + discountedSoftCost.ToString("#,#");

		friendAvatar.gameObject.SetActive(true);

		// The avatar is loaded now only at the Material level; otherwise Update loads it once that
		// level is shown.
		if(GameUIScript.S.GameSelectionLevel() == GameSelectionUIScript.RenovationUILevel.Material)
		{
			friendAvatar.sprite = ManagerScript.S.GetFriendAvatar(donator);
		}
	}

	public void FriendHasTech()
	{
		// Shows the check mark; OnDisable hides it again.
		friendTechCheck.SetActive(true);
	}

	#endregion

	public void AddSwatch(GameObject swatch, int calcIndex, string requiredUnlockedID, bool isStaging, RCToBCRow data)
	{
		// Decodes calcIndex as collection*10000 + finWallIndex*100 + colour. For example, 20305
		// gives 2, 3 and 5; 305 gives 0, 3 and 5; 42 gives colour 42. Only the colour and the
		// collection are used below.
		int collectionIndex = calcIndex;
		int finWallIndex = 0;
		int colorIndex = 0;

		if(calcIndex >= 10000)
		{
			collectionIndex = Mathf.FloorToInt(calcIndex / 10000.0f);
			finWallIndex = Mathf.FloorToInt((calcIndex - (collectionIndex * 10000)) / 100.0f);
			colorIndex = calcIndex - ((collectionIndex * 10000) + (finWallIndex * 100));
		}
		else
		{
			if(calcIndex >= 100)
			{
				finWallIndex = Mathf.FloorToInt(calcIndex / 100.0f);
				colorIndex = calcIndex - (finWallIndex * 100);
			}
			else
			{
				colorIndex = collectionIndex;
			}

			collectionIndex = 0;
		}

		Sprite swatchSprite = null;

		string trimmedName = string.Empty;
		string materialID = requiredUnlockedID;

		// Furniture uses the row's material without slashes as the name. Staging keeps its last
		// word. The ELE01 prefix uses the last word of the current prop collection name, collapsed
		// to A if it is longer than one character. Both of these drop the key's three characters
		// from position 5 and append 001. CAR02 uses the whole prop collection name.
		if(type == CollectionToolUIScript.CollectionType.furniture)
		{
			trimmedName = data.Material;
			trimmedName = trimmedName.Replace("/", string.Empty);

			if(isStaging)
			{
				string[] split = trimmedName.Split(' ');
				trimmedName = split[split.Length - 1];

				materialID = materialID.Remove(5, 3);
				materialID += (1).ToString("D3");
			}
			else if(requiredUnlockedID.Substring(0, 5) == "ELE01")
			{
				string propName = GameManagerScript.S.Props[GameUIScript.S.CurrentRoom][GameUIScript.S.CurrentSetType].Collections[collectionIndex].CollectionName;
				string[] split = propName.Split(' ');
				trimmedName = split[split.Length - 1];
			
				if(trimmedName.Length > 1)
				{
					trimmedName = "A";
				}

				materialID = materialID.Remove(5, 3);
				materialID += (1).ToString("D3");
			}
			else if(requiredUnlockedID.Substring(0, 5) == "CAR02")
			{
				trimmedName = GameManagerScript.S.Props[GameUIScript.S.CurrentRoom][GameUIScript.S.CurrentSetType].Collections[collectionIndex].CollectionName;
			}
		}

		// Tries the key with a two-digit colour suffix first (colour 5 adds 05), then the key
		// without it. The fallback result is assigned whether or not it was found.
		if(ManagerScript.S.GetTechTreeIcons(materialID + trimmedName.ToLower() + colorIndex.ToString("D2"), out swatchSprite))
		{
			swatch.transform.Find("Background").GetComponent<Image>().sprite = swatchSprite;
		}
		else
		{
			ManagerScript.S.GetTechTreeIcons(materialID + trimmedName.ToLower(), out swatchSprite);
			
			swatch.transform.Find("Background").GetComponent<Image>().sprite = swatchSprite;
		}
		
		// Reparents into the colour overlay without keeping world position and joins its toggle
		// group, so choosing one swatch turns off the others.
		swatch.transform.SetParent(colorTypeSample.transform, false);
		swatch.GetComponent<Toggle>().group = colorTypeSample.GetComponent<ToggleGroup>();
		// The listener ignores the new value, so it runs on every change. It captures calcIndex
		// and requiredUnlockedID, but reads prices, time and state from the fields when it fires.
		swatch.GetComponent<Toggle>().onValueChanged.AddListener((bool a) =>
		{
			AudioManager.S.PlayUISound(AudioManager.UISoundType.SIDEBAR_SWAP_TECHNOLOGY);
			GameUIScript.S.ShowRenovationResult(type, calcIndex, cost, softCost, softBaseCost, timer, type == CollectionToolUIScript.CollectionType.furniture, requiredUnlockedID.Substring(0, 3) == "SCL" || requiredUnlockedID.Substring(0, 3) == "SCO", renovationChoiceState, onCurrentRenovation, text.text, dataRow, transform, consultationIndex, consultationCollectionIndex, isBonus, overrideSlot);
		});
	}

	public void ClearSwatches()
	{
		// Destroy is deferred to the end of the frame, so the swatches still count as children
		// until then.
		foreach(Transform child in colorTypeSample.transform)
		{
			Destroy(child.gameObject);
		}
	}

	public void ReturnButtonFromColorState()
	{
		// Route back from the colour side, since the click handler ignores clicks in the color
		// state: it sets the material state, fades the sponsor panel and flips to the front.
		renovationChoiceState = RenovationChoiceState.material;
		sponsorshipPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{},3);
		FlipMaterialOverlay(true);
	}

	//Remove listeners onDisable to prevent messy callbacks
	void OnDisable()
	{
		// Only in game: clears the setup fields so a reused button starts fresh and hides the
		// friend markers. It also drops every code-added click listener, which OnEnable re-adds,
		// and makes the button clickable again after LockButton.
		if(!ManagerScript.S.InGame) {return;}

		selectedObject = null;
		isFurniture = false;
		renovationChoiceState = RenovationChoiceState.none;
		isMap = false;
		inNeighborhoodTool = false;
		isFloorTile = false; 
		isRenovationType = false;
        type = CollectionToolUIScript.CollectionType.none;
		id = string.Empty;
		numID = -1;
		ids.Clear();
		index = -1;
		cost = 0;
		roomID = -1;
		consultationIndex = -1;
		consultationCollectionIndex = -1;
		selectedRoom = null;
		dataRow = null;
		dataRows = null;
		stagingRows = null;

		friendAvatar.sprite = null;
		friendAvatar.gameObject.SetActive(false); 
		friendTechCheck.SetActive(false); 

		button.onClick.RemoveAllListeners();
		button.interactable = true;
	}

	#region Lock/Unlock

	public void LockButton(string message, string abilityID, bool needsLevel = true)
	{
		// Makes the card unclickable and shows the locked overlay with the name panel, but without
		// the type text or the cost.
		button.interactable = false;
		
		lockedOverlay.SetActive(true);

        typeNamePanel.SetActive(true);
        typeText.gameObject.SetActive(false);

        materialTypeCostPanel.SetActive(false);

		if(abilityID != string.Empty)
		{
			int levelNeeded = 0;
			int playerLevel = ManagerScript.S.RenovationManagerGetRequiredExp(abilityID, out levelNeeded);

			// With needsLevel, the text shows levelNeeded minus the returned value, over
			// levelNeeded, and the bar fills by the same ratio. A return of 300 with 1000 needed
			// shows 700/1,000 and fills 0.7. Zero is special-cased because #,# prints nothing for
			// 0. Without needsLevel, the text and the bar keep their previous values.
			if(needsLevel)
			{
				playerLevel = levelNeeded - playerLevel;

				lockedAmountNeeded.text = (playerLevel == 0 ? "0" : playerLevel.ToString("#,#")) + "/" + levelNeeded.ToString("#,#");
				amountNeededProgressBar.fillAmount = (float)playerLevel/(float)levelNeeded;
			}
		}
		else
		{
			// Without an ability ID, the text is the localized locked string and the bar is empty.
			lockedAmountNeeded.text = GameTextManager._instance.GetText("locked", GameTextManager.GameTextType.game);
			amountNeededProgressBar.fillAmount = 0;
		}
	}

	#endregion

	#region Animation

	public void PlayColorTypeOverylayAppearAnim()
	{
		// Invoked by name one frame delta after the flip to the back, so renaming it breaks the
		// flip; its callback clears the card-flip flag.
		colorTypeOverlay.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=>{GameUIScript.S.GameSelectionSetCardFlipAnimating(false);}, 2);
	}
	public void PlayColorTypeOverylayDisappearAnim()
	{
        // Invoked by name from Setup when a flipped card is reused. It sets the card-flip flag,
        // and the overlay's disappear callback flips the parent's card to the front.
        GameUIScript.S.GameSelectionSetCardFlipAnimating(true);
		colorTypeOverlay.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{colorTypeOverlay.transform.parent.GetComponent<SelectionButtonScript>().FlipMaterialOverlay(true);}, 2);
		sponsorshipPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(()=>{},3);
	}

	public void PlaySponsorshipAppearAnim()
	{
		// Invoked by name together with the colour overlay's appear animation.
		sponsorshipPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(()=>{},3);
	}

	#endregion

    #region Audio

    public void PlaySound_Select()
    {
        // Plays the same select sound that Awake attaches to plain buttons.
        AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
    }

    #endregion

}
