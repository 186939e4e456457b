/*
 * Drives the house-scene HUD. It opens and closes the renovation selection, confirmation, buy,
 * list and offer panels, switches camera views through GameManagerScript, and plays the buy, list
 * and sell fanfares. Each panel's Hide method sets or clears one bit in uiFlags, and
 * ManagerScript.S.InMenu is cleared only when no bit remains, so camera moves check InMenu or the
 * mask before acting. Opening a selection panel slides the main camera viewport sideways over
 * several frames in Update; Cancel snaps it back and resets every panel and flag. Start and Cancel
 * choose button states from house ownership, renovation and sale status.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameUIScript : MonoBehaviour
{
	/// <summary>
	/// Each constant is a distinct power of two, so it can be OR-ed into uiFlags as one bit per
	/// panel. For example, selection (1) plus buy (128) gives 129, and clearing buy with &amp;=
	/// ~128 leaves 1.
	/// </summary>
	public const int FLAG_SELECTION_UI = 1;
	public const int FLAG_CUTSCENE_UI = 2;
	public const int FLAG_CONFIRM_RENOVATION_UI = 4;
	public const int FLAG_CONFIRM_CONSULTATION_UI = 8;
	public const int FLAG_CONSULTATION_UI = 16;
	public const int FLAG_DONATION_UI = 32;
	public const int FLAG_CINEMATIC_UI = 64;
	public const int FLAG_BUY_UI = 128;
	public const int FLAG_LIST_UI = 256;
	public const int FLAG_OFFER_UI = 512;
	public const int FLAG_HOUSE_SELECTION_UI = 1024;
	public const int FLAG_EDIT_HOUSE_NAME = 2048;
	public const int FLAG_HOUSE_SELECTION = 4096;
	public const int FLAG_TIMER_UI = 8192;
	public const int FLAG_RENOVATION_RUSH_UI = 16384;

	/// <summary>
	/// Bit set of open panels built from the FLAG_ constants; zero means no tracked panel is open.
	/// Cancel sets it back to 0 in one step.
	/// </summary>
	private int uiFlags = 0;

	/// <summary>
	/// Assigned in Awake so other scripts, and the delegates in this class, can reach this
	/// component without holding a reference.
	/// </summary>
	public static GameUIScript S;
	public enum GameCanvasLayer { PROFILE = FLAG_SELECTION_UI } // the UI layer over which the camera may still move

	public enum UIState
	{
		Exterior,
	    Interior,
		Room,
		Exterior_Eye,
		Interior_TopDown,
		Room_Eye,
		Room_Inner,
		Room_Person,
	}
	/// <summary>
	/// Room index the selection panels work on. Start sets it to 0, and the set and staging checks
	/// use it to index the template's Rooms and BreakableWalls.
	/// </summary>
	private int currentRoom = -1;
	private int currentCollectionType;
	private int currentSetType;

	public int lastHighlightedRoom = -1;
	public CollectionToolUIScript.CollectionType lastHighlightedCollectionType = 0;
	public int lastHighlightedSet = -1;

	public GameObject selectionUI;
	public GameObject BuyHouseMainPanel;
	public GameObject BuyHousePanel;
	public GameObject listHouseUI;
	public GameObject listHousePanel;
	public GameObject renovationLoadingIcon;
	public GameObject BuyListSellFanfare;
	public GameObject interiorLights;
	public GameObject exteriorLights;
	public GameObject listButton;
	public GameObject renovationButton;
	public GameObject viewButtonBase;
	public GameObject viewInteriorButton;
	public GameObject viewExteriorButton;
	public GameObject viewNeighborhoodButton;
	public GameObject viewChangeAnimObject;
	public GameObject moveFloorFrame;
	public Button moveUpFloor;
	public Button moveDownFloor;
	public Button buyHouseButton;
	public Button buyHouseCancelButton;
	public Button setRenovationButton;
	public Button setStagingButton;

	public HFAnimUIObjectScript previewButton;

	public ConfirmRenovationUIScript confirmRenovationUI;
	public ConfirmStyleUIScript confirmStyleUI;
	public ConfirmConsultationUIScript confirmConsultationUI;
	public GameSelectionUIScript gameSelectionUIScript;
	public NeighborhoodStatsUIScript neighborhoodInfo;
	public BuyHouseUIScript buyHouseUIScript;
	public ListHouseUIScript listHouseUIScript;
	public OfferUIScript offerUIScript;
	public RenovationRushUIScript renoRushUI = null;
	public RenovationRushUIScript RenoRushUI
	{
		get { return renoRushUI; }
		set { renoRushUI = value; }
	}

	private ErrorTextUIScript errorTextUIScript;

	private UIState currentUIState = UIState.Exterior;
	/// <summary>
	/// Filled with ManagerScript.S.SaveState only when the player's owned house matches the current
	/// neighborhood and house IDs. It stays null for any other house, and the lookup is retried
	/// each time it is needed while it is null.
	/// </summary>
	private SaveState currentSaveState = null;
	/// <summary>
	/// Result of generating a non-owned house's starting state in Goto, cached so later Goto calls
	/// reuse it instead of generating it again.
	/// </summary>
	private SaveState currentGeneratedHouse = null;
	private Animator anim;

	/// <summary>
	/// Camera slide state. panelShiftSpeed is in viewport units per second, currentShiftTime counts
	/// up to selectionPanelShiftTime (0.4 s), and totalCurrentShift accumulates how far rect.x has
	/// moved since the last Cancel.
	/// </summary>
	private float currentShiftTime = 0;
	private float panelShiftSpeed;
	private float selectionPanelShiftTime = .4f;
	/// <summary>
	/// Short timers that Update uses to clear their flags: choosingTech after 0.5 s and
	/// collectionCooldown after 3 s.
	/// </summary>
	private float choosingTechTimer = 0.0f, choosingTechTime = .5f;
	private float collectionCooldownTimer = 0.0f, collectionCooldownTime = 3.0f;
	private float totalCurrentShift = 0.0f;

	/// <summary>
	/// isShift stays true from StartShiftCamera until Cancel, so opening a second panel does not
	/// slide the camera again. shifting is true only while the slide is still animating.
	/// </summary>
	private bool isShift = false;
	private bool shifting = false;
	private bool isOfferScheduleLoaded = false;
	private bool unpauseReset = false;
	private bool choosingTech = false;
	private bool collectionCooldown = false;
	/// <summary>
	/// When true, HideMoveFloorButtons ignores both show and hide requests.
	/// </summary>
	private bool onlyOneFloor = false;

	// SPONSORSHIP
	public GameObject sponsorshipPanel;
	public Image sponsorshipIcon;
	public HFTextUIHelper sponsorshipTitleText;
	public HFTextUIHelper sponsorshipDescriptionText;
	/// <summary>
	/// Stored by ShowSponsorship for OpenSponsorshipLink, which uses the link as the URL and the
	/// sponsor name for analytics.
	/// </summary>
	private string sponsorshipLink = string.Empty;
	private string sponsor = string.Empty;

	public string ErrorText
	{
		set
		{
			// Activates the error text object before assigning the message, so setting an error
			// also makes it visible.
			errorTextUIScript.gameObject.SetActive(true);
			errorTextUIScript.Error = value;
		}
	}
	public int CurrentRoom
	{
		get { return currentRoom; }
		set { currentRoom = value; }
	}
	public int CurrentSetType
	{
		get { return currentSetType; }
		set { currentSetType = value; }
	}
	public int CurrentCollectionType
	{
		get { return currentCollectionType; }
		set { currentCollectionType = value; }
	}
	public Animator Anim
	{
		get { return anim; }
	}
	public UIState CurrentUIState
	{
		get { return currentUIState; }
		set { currentUIState = value; }
	}
	public bool IsOfferScheduleLoaded
	{
		get { return isOfferScheduleLoaded; }
		set { isOfferScheduleLoaded = value;}
	}
	public bool CollectionCooldown
	{
		get { return collectionCooldown; }
		set { collectionCooldown = value; }
	}
	public bool ChoosingTech
	{
		set { choosingTech = true; }
		get { return choosingTech; }
	}
	public bool OnlyOneFloor
	{
		get { return onlyOneFloor; }
		set { onlyOneFloor = value; }
	}
	public float TotalCurrentShift
	{
		get { return totalCurrentShift; }
	}
	public int UIFlags
	{
		get{return uiFlags;}
	}

	/// <summary>
	/// Registers the static instance, caches the Animator, starts with the interior lights off and
	/// moves this object to first position among its siblings. The renovating song plays only if
	/// AudioManager.S already exists at this point.
	/// </summary>
	void Awake ()
	{
		S = this;

		anim = GetComponent<Animator>();
		
		interiorLights.SetActive(false);
		transform.SetAsFirstSibling();

		if (AudioManager.S != null)
		{
			AudioManager.S.PlaySong(AudioManager.SongType.RENOVATING);
		}
	}
	
	/// <summary>
	/// Runs three independent per-frame jobs: the sideways camera slide, the collection cooldown
	/// timer and the tech-choice timer.
	/// </summary>
	void Update ()
	{
		if(unpauseReset)
		{
			unpauseReset = false;
		}

		if (shifting)
		{
			Rect rect = Camera.main.rect; 
			// Once the elapsed time reaches 0.4 s the slide stops. isShift stays set, so the slide
			// cannot restart until Cancel clears it.
			if (currentShiftTime >= selectionPanelShiftTime)
			{
				shifting = false;
			}
			else
			{
				float delta = Time.deltaTime;
				// Clamps the last step so the total time never exceeds 0.4 s. For example, with
				// currentShiftTime at 0.39 and a frame delta of 0.02, only 0.01 is applied.
				if (currentShiftTime + delta > selectionPanelShiftTime)
				{
					delta = selectionPanelShiftTime - currentShiftTime;
				}
				
				// On the first frame currentShiftTime is 0, so that frame only advances the clock;
				// the viewport starts moving on the next frame.
				if (currentShiftTime > 0)
				{
					// The move per frame is speed times delta. For example, if MAIN_CAMERA_SHIFT
					// were 0.2, the speed would be 0.2 / 0.4 = 0.5, and a 0.016 s frame would move
					// rect.x by 0.008.
					totalCurrentShift += panelShiftSpeed * delta;
					rect.x += panelShiftSpeed * delta;
					Camera.main.rect = rect;
				}
				currentShiftTime += delta;
			}
		}
		if (collectionCooldown)
		{
			collectionCooldownTimer += Time.deltaTime;
			// The check is strictly greater than 3 s. The timer is then zeroed so the next
			// cooldown starts from nothing.
			if (collectionCooldownTimer > collectionCooldownTime)
			{
				collectionCooldownTimer = 0;
				collectionCooldown = false;
			}
		}
		if (choosingTech)
		{
			choosingTechTimer += Time.deltaTime;
			if (choosingTechTimer > choosingTechTime)
			{
				choosingTech = false;
				choosingTechTimer = 0.0f;
			}
		}
	}

	/// <summary>
	/// Start runs after every Awake, so ErrorTextUIScript.S is set by now. It hides all panels,
	/// with each Hide(true) clearing its own flag bit, and then sets the buttons from ownership and
	/// sale state.
	/// </summary>
	void Start()
	{
		currentRoom = 0;
		currentUIState = UIState.Exterior;
		errorTextUIScript = ErrorTextUIScript.S;
		errorTextUIScript.gameObject.SetActive(false);

		HideSelection(true);
		HideRenovationConfirm(true);
		HideConfirmationConfirm(true);
		HideBuyUI(true);
		HideListHouse(true);

		ManagerUIScript.S.HideCheckListButton(false, false);

		// Houses whose ID is below NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD, and any visit to a friend,
		// take this branch. The renovation, checklist, list and before/after controls are disabled
		// unless ManagerScript.S.Owned is true.
		if ((ManagerScript.S.CurrentHouseID < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD) || (ManagerScript.S.VisitingFriend))
		{
			if (!ManagerScript.S.Owned)
			{
				HideRenovationButton(true);
				ManagerUIScript.S.HideCheckListButton(true, false);
				ToggleListButtonInteractable(false);
				ToggleBeforeAfterButton(false);
			}

			if(ManagerScript.S.UsingHousePicker)
			{
				// When HouseOwned.x is -1, the house picker flag is cleared and the preview button
				// is shown.
				if(ManagerScript.S.SaveState.HouseOwned.x == -1)
				{
					ManagerScript.S.UsingHousePicker = false;
					previewButton.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if (currentSaveState == null)
			{
				// The save state belongs to this house only when both coordinates match: x against
				// the neighborhood ID and y against the house ID. For example, HouseOwned (2,5)
				// matches neighborhood 2, house 5; house 6 gives null.
				currentSaveState = ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID ?
								   ManagerScript.S.SaveState : null;

				if (currentSaveState != null)
				{
					int currentRenoIndex = ManagerScript.S.Renovations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID);
					// The house counts as under renovation if it has an entry in Renovations or is
					// the consulted renovation. In that case listing and before/after are blocked,
					// but the renovation button is offered.
					if ((currentRenoIndex > -1) || (ManagerScript.S.ConsultedRenovation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.ConsultedRenovation.House == ManagerScript.S.CurrentHouseID))
					{
						// Renovating
						HideRenovationButton(false);
						ToggleListButtonInteractable(false);
						ToggleBeforeAfterButton(false);
					}
					else
					{
						if (!currentSaveState.IsSelling)
						{
							// Not Selling
							HideRenovationButton(false);
							ToggleListButtonInteractable(true);
						}
						else
						{
							// Selling
							HideProgressBar(true);
							// A house already for sale goes through the list toggle, which for a
							// selling house opens the offer panel through ListHouseButtonClicked.
							ToggleListHouseUI();
							HideRenovationButton(true);
							ToggleListButtonInteractable(false);
						}
						ToggleBeforeAfterButton(true);
					}
					
					// The song follows the sale state: for-sale music while listed, renovating
					// music otherwise.
					if (currentSaveState.IsSelling)
					{
						AudioManager.S.PlaySong(AudioManager.SongType.FOR_SALE);
					}
					else
					{
						AudioManager.S.PlaySong(AudioManager.SongType.RENOVATING);
					}
				}
				else
				{
					// When the save state does not match, only the preview button stays available
					// and the for-sale song plays.
					previewButton.gameObject.SetActive(true);
					
					// Owned by someone else
					HideRenovationButton(true);
					ManagerUIScript.S.HideCheckListButton(true, false);
					ToggleListButtonInteractable(false);
					ToggleBeforeAfterButton(false);
					AudioManager.S.PlaySong(AudioManager.SongType.FOR_SALE);
				}
			}
		}

		if (ManagerScript.S.VisitingFriend)
		{
			// A friend visit triggers the donation collection as the scene starts.
			GameManagerScript.S.DonationCollection();
		}

		// QuickList opens the list flow at once when the loaded house is the player's owned house.
		// The flag is then cleared, so it fires only once.
		if(ManagerScript.S.QuickList)
		{
			if(ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID)
			{
				if(ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID)
				{
					ToggleListHouseUI();
					ManagerScript.S.QuickList = false;
				}
			}
		}
	}

	/// <summary>
	/// Resuming from pause and regaining focus both raise unpauseReset, which Update clears again
	/// on the next frame.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == false)
		{
			unpauseReset = true;
		}
	}

	void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus == true)
		{
			unpauseReset = true;
		}
	}

	public void HideUI(bool hide)
	{
		// Disables the Canvas component rather than the GameObject, so Update and coroutines on
		// this object keep running while the UI is hidden.
		GetComponent<Canvas>().enabled = !hide;
	}

	public void HideMain(bool hide)
	{
		// Depends on a direct child named UtilityPanel, which is looked up by name on every call.
		transform.Find("UtilityPanel").gameObject.SetActive(!hide);
	}

	public void HideViewChangeButton(bool hide)
	{
		viewChangeAnimObject.SetActive(!hide);
	}

	public void HideMoveFloorButtons(bool hide)
	{
		// Single-floor houses keep the floor frame in whatever state it already has.
		if (onlyOneFloor) { return; }
		moveFloorFrame.SetActive(!hide);
	}

	public void HideUpFloorButton(bool hide)
	{
		// Only interaction is switched off; the button stays visible. The down-floor method works
		// the same way.
		moveUpFloor.interactable = !hide;
	}

	public void HideDownFloorButton(bool hide)
	{
		moveDownFloor.interactable = !hide;
	}
	
	/// <summary>
	/// Without forceHide only the interactable state changes; with forceHide the base object is
	/// also activated or deactivated.
	/// </summary>
	public void HideViewButtons(bool hide, bool forceHide = false)
	{
		viewButtonBase.GetComponent<Button>().interactable = !hide;
		if (forceHide) { viewButtonBase.SetActive(!hide); }
	}

	public void ToggleViewInteriorButton()
	{
		// The three view buttons are mutually exclusive: each Toggle method activates one of them
		// and deactivates the other two.
		viewInteriorButton.SetActive(true);
		viewExteriorButton.SetActive(false);
		viewNeighborhoodButton.SetActive(false);
	}

	public void ToggleViewExteriorButton()
	{
		viewInteriorButton.SetActive(false);
		viewExteriorButton.SetActive(true);
		viewNeighborhoodButton.SetActive(false);
	}

	public void ToggleViewNeighborhoodButton()
	{
		viewInteriorButton.SetActive(false);
		viewExteriorButton.SetActive(false);
		viewNeighborhoodButton.SetActive(true);
	}

	public void ToggleSelectionUI()
	{
		// Flips the current state, so the caller must know whether the panel is on. The disappear
		// callback in HideSelection counts on it being active at that moment.
		selectionUI.SetActive(!(selectionUI.activeSelf));
	}

	public void HideProgressBar(bool hide)
	{
	}

	public void HideRenovationButton(bool hide)
	{
		// A request to show is ignored for an owned house that is being sold while HouseOwned.x is
		// not -1. Requests to hide always go through.
		if (ManagerScript.S.Owned)
		{
			if ((ManagerScript.S.SaveState.HouseOwned.x != -1) && (ManagerScript.S.SaveState.IsSelling) && (!hide))
			{
				return;
			}
		}

		renovationButton.SetActive(!hide);
	}

	public void HideSetRenovation(bool hide)
	{
		setRenovationButton.gameObject.SetActive(!hide);
	}

	public void HideSetStaging(bool hide)
	{
		setStagingButton.gameObject.SetActive(!hide);
	}

	public void HideSelection(bool hide)
	{
		// Showing sets the selection bit and InMenu. It also calls the view and before/after
		// toggles, which have empty bodies here.
		if (!hide)
		{
			selectionUI.SetActive(!hide);
			ToggleListButtonInteractable(false);
			ToggleBeforeAfterButton(false);
			ToggleViewInteriorButton(false);
			ToggleViewExteriorButton(false);
			uiFlags |= FLAG_SELECTION_UI;
			ManagerScript.S.InMenu = true;
		}
		else
		{
			// Only this panel's bit is cleared, and InMenu drops only if no other bit remains. For
			// example, uiFlags 9 (selection plus consultation confirm) becomes 8, and InMenu stays
			// true.
			uiFlags &= ~FLAG_SELECTION_UI;
			if(uiFlags == 0)
			{
				ManagerScript.S.InMenu = false;
			}

			ToggleViewInteriorButton(true);
			ToggleViewExteriorButton(true);
			// Checks the selection panel's grandparent, the same object GameSelectionUIActive
			// reports, so the close path runs only while the panel is visible.
			if (gameSelectionUIScript.transform.parent.parent.gameObject.activeSelf)
			{
				// At the Color level the selection script's own Cancel(true) handles the close. At
				// other levels the disappear animation plays and restores the HUD in its callback.
				if(gameSelectionUIScript.Level == GameSelectionUIScript.RenovationUILevel.Color)
				{
					gameSelectionUIScript.Cancel(true);
				}
				else
				{
					// For final deactivation, which then turns off selection UI
					gameSelectionUIScript.Closing = true;
					// The callback turns selectionUI off and brings back the renovation, menu,
					// checklist, mission and house-selection buttons that the Show methods hid.
					gameSelectionUIScript.animator.PlayObjectDisappearAnim((() => { ToggleSelectionUI(); HideRenovationButton(false); ManagerUIScript.S.HideMenuButton(false);
																					ManagerUIScript.S.HideCheckListButton(false, false);
																					ManagerUIScript.S.HideMissionButton(false);
																					ManagerUIScript.S.HideHouseSelectionButton(false);}), 3.0f);
				}
			}
		}
	}

	public void HideNeighborhoodInfo()
	{
		//hide neighborhood stats
		neighborhoodInfo.Hide (true);
	}
	
	/// <summary>
	/// Same pattern for each panel: activation follows !hide, showing sets the panel's bit and
	/// InMenu, and hiding clears the bit and clears InMenu only when uiFlags reaches 0.
	/// </summary>
	public void HideRenovationConfirm(bool hide)
	{
		confirmRenovationUI.gameObject.SetActive(!hide);
		if (!hide)
		{
			uiFlags |= FLAG_CONFIRM_RENOVATION_UI;
			ManagerScript.S.InMenu = true;
		}
		else
		{
			uiFlags &= ~FLAG_CONFIRM_RENOVATION_UI;
			if(uiFlags == 0)
			{
				ManagerScript.S.InMenu = false;
			}
		}
	}

	public void HideConfirmationConfirm(bool hide)
	{
		confirmConsultationUI.gameObject.SetActive(!hide);
		if (!hide)
		{
			uiFlags |= FLAG_CONFIRM_CONSULTATION_UI;
			ManagerScript.S.InMenu = true;
		}
		else
		{
			uiFlags &= ~FLAG_CONFIRM_CONSULTATION_UI;
			if(uiFlags == 0)
			{
				ManagerScript.S.InMenu = false;
			}
		}
	}

	public void HideBuyUI(bool hide)
	{
		BuyHouseMainPanel.SetActive(!hide);
		if (!hide)
		{
			uiFlags |= FLAG_BUY_UI;
			ManagerScript.S.InMenu = true;
		}
		else
		{
			uiFlags &= ~FLAG_BUY_UI;
			if(uiFlags == 0)
			{
				ManagerScript.S.InMenu = false;
			}
		}
	}

	public void HideListHouse(bool hide)
	{
		listHouseUI.SetActive(!hide);
		if (!hide)
		{
			uiFlags |= FLAG_LIST_UI;
			ManagerScript.S.InMenu = true;
		}
		else
		{
			uiFlags &= ~FLAG_LIST_UI;
			if(uiFlags == 0)
			{
				// When the list panel was the last open panel, closing it also restores the
				// ManagerUIScript HUD.
				ManagerScript.S.InMenu = false;
				ManagerUIScript.S.HideUI(false);
			}
		}
	}

	/// <summary>
	/// Leaves the house for the Neighborhood scene. For a friend visit it also resets the city to 0
	/// and the house ID to -1, and clears the visit's consult room and consultation, so the next
	/// scene starts with no friend context.
	/// </summary>
	public void Back()
	{
		// End Current Cutscene mode
		ManagerScript.S.CutsceneMode = false;
		ManagerScript.S.Touring = ManagerScript.Tour.none;
		ManagerScript.S.LastHouseViewed = new Vector2(-1,-1);
		AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON);
		
		if (ManagerScript.S.VisitingFriend)
		{
			ManagerScript.S.CurrentCityID = 0;
			ManagerScript.S.ChangeScene("Neighborhood");
			ManagerScript.S.DebugHouse = false;
			ManagerScript.S.CurrentHouseID = -1;
			ManagerScript.S.VisitingFriend = false;
			ManagerScript.S.VisitingConsultRoom = -1;
			ManagerScript.S.VisitingConsultation = new RenovationInProgress();
		}
		else
		{
			ManagerScript.S.ChangeScene("Neighborhood");
			ManagerScript.S.DebugHouse = false;
		}
		ManagerScript.S.InMenu = false;
	}
	
	/// <summary>
	/// Full reset to the idle HUD. It stops any camera slide, removes the current collection
	/// highlight, sets button states from ownership as Start does, hides every panel, zeroes
	/// uiFlags and moves the viewport x back to 0.
	/// </summary>
	public void Cancel()
	{
		isShift = false;
		shifting = false;
		HideMain(false);

		// Uses the room, collection type and set type last stored through the Current properties;
		// false turns the highlight off.
		GameManagerScript.S.HighlightCollection((CollectionToolUIScript.CollectionType)S.CurrentCollectionType, S.CurrentRoom, S.CurrentSetType, false);

		if ((ManagerScript.S.CurrentHouseID < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD) || (ManagerScript.S.VisitingFriend))
		{
			HideRenovationButton(true);
			HideProgressBar(true);
			ToggleListButtonInteractable(false);
			ToggleBeforeAfterButton(false);
		}
		else
		{
			if (currentSaveState == null)
			{
				currentSaveState = ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID ?
								   ManagerScript.S.SaveState : null;
			}

			if (currentSaveState != null)
			{
				// Owned
				HideProgressBar(false);
				// Listing and before/after come back only when the house has no Renovations entry
				// and is not the consulted renovation. Either match keeps them off.
				if ((ManagerScript.S.Renovations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID) == -1) &&
					((ManagerScript.S.ConsultedRenovation.Neighborhood != ManagerScript.S.CurrentNeighborhoodID) || (ManagerScript.S.ConsultedRenovation.House != ManagerScript.S.CurrentHouseID)))
				{
					if (!currentSaveState.IsSelling)
					{
						// Not selling
						ToggleListButtonInteractable(true);
					}
					else
					{
						// Selling
						HideProgressBar(true);
						HideRenovationButton(true);
						ToggleListButtonInteractable(false);
					}
					ToggleBeforeAfterButton(true);
				}
				else
				{
					ToggleListButtonInteractable(false);
					ToggleBeforeAfterButton(false);
				}
			}
			else
			{
				// Not Owned
				HideRenovationButton(true);
				HideProgressBar(true);
				ToggleListButtonInteractable(false);
				ToggleBeforeAfterButton(false);
			}
		}
		
		HideRenovationConfirm(true);
		HideConfirmationConfirm(true);
		HideSelection(true);
		HideListHouse(true);
		HideBuyUI(true);
		HideListHouse(true);
		HideNeighborhoodInfo();
		GameManagerScript.S.HideRenovationRushUI();

		// Set to 0 after the Hide calls, which have already cleared their own bits, so any other
		// bit still set is dropped as well.
		uiFlags = 0;
		ManagerScript.S.InMenu = false;
		// The slide is undone by setting x to 0 rather than subtracting totalCurrentShift, so a
		// partial slide is reset too.
		Rect rect = Camera.main.rect;
		rect.x = 0;
		Camera.main.rect = rect;
		
		totalCurrentShift = 0.0f;
	}

	public void ShowHoldIndicator(HedgehogTeam.EasyTouch.Gesture gesture)
	{
		LongTapIndicatorUIScript.S.ShowIndicator(gesture);
	}

	public void HideHoldIndicator()
	{
		LongTapIndicatorUIScript.S.HideIndicator();
	}

	public void ConfirmStyleUICancel()
	{
		confirmStyleUI.Cancel();
	}

	public void ResetRenovationIcons()
	{
		StopCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
		StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
	}

	// Include Technology Tree UI
	public void ShowRoomTech(int state)
	{
		// Casts the int straight to ConstructionState; any int value is accepted.
		ShowRoomTech((GameSelectionUIScript.ConstructionState)state);
	}

	/// <summary>
	/// Every Show...Selection method follows the same order: start the camera slide, open the
	/// selection panel (setting its bit and InMenu), hide the HUD buttons that the close callback
	/// restores, then hand off to GameSelectionUIScript.
	/// </summary>
	public void ShowRoomTech(GameSelectionUIScript.ConstructionState state = GameSelectionUIScript.ConstructionState.Current)
	{
		StartShiftCamera();
		HideSelection(false);
		HideRenovationButton(true);
		HideProgressBar(true);
		ManagerUIScript.S.HideMenuButton(true);
		ManagerUIScript.S.HideCheckListButton(true, false);
		ManagerUIScript.S.HideMissionButton(true);
		ManagerUIScript.S.HideHouseSelectionButton(true);
		GameManagerScript.S.HideRenovationRushUI();
		gameSelectionUIScript.DoSetupTechSelection(state);
	}

	/// <summary>
	/// The defaults, -1 for the indexes and -2 for bonusLevel, are passed straight to
	/// SetupRenovation. stagingCollection is stored on the selection script before setup runs.
	/// </summary>
	public void ShowFurnitureSelection(bool showMin = false, int stagingCollection = -1, int directCollection = -1, int bonusLevel = -2, int directMaterial = -1, int directColor = -1, int workingRenovationID = -1)
	{
		StartShiftCamera();
		HideSelection(false);
		HideRenovationButton(true);
		HideProgressBar(true);
		ManagerUIScript.S.HideMenuButton(true);
		ManagerUIScript.S.HideCheckListButton(true, false);
		ManagerUIScript.S.HideMissionButton(true);
		ManagerUIScript.S.HideHouseSelectionButton(true);

		gameSelectionUIScript.CurrentStagingCollection = stagingCollection;
		gameSelectionUIScript.SetupRenovation(currentRoom, showMin, directCollection, directMaterial, directColor, bonusLevel, workingRenovationID, CollectionToolUIScript.CollectionType.furniture);
	}

	public void ShowWallCollectionSelection(bool showMin = false, int directCollection = -1, int bonusLevel = -2, int directMaterial = -1, int directColor = -1, int workingRenovationID = -1)
	{
		StartShiftCamera();
		HideSelection(false);
		HideRenovationButton(true);
		HideProgressBar(true);
		ManagerUIScript.S.HideMenuButton(true);
		ManagerUIScript.S.HideCheckListButton(true, false);
		ManagerUIScript.S.HideMissionButton(true);
		ManagerUIScript.S.HideHouseSelectionButton(true);
		gameSelectionUIScript.SetupRenovation (currentRoom, showMin, directCollection, directMaterial, directColor, bonusLevel, workingRenovationID, CollectionToolUIScript.CollectionType.walls);
	}

	public void ShowFloorCollectionSelection(bool showMin = false, int directCollection = -1, int bonusLevel = -2, int directMaterial = -1, int directColor = -1, int workingRenovationID = -1)
	{
		StartShiftCamera();
		HideSelection(false);
		HideRenovationButton(true);
		HideProgressBar(true);
		ManagerUIScript.S.HideMenuButton(true);
		ManagerUIScript.S.HideCheckListButton(true, false);
		ManagerUIScript.S.HideMissionButton(true);
		ManagerUIScript.S.HideHouseSelectionButton(true);
		gameSelectionUIScript.SetupRenovation (currentRoom, showMin, directCollection, directMaterial, directColor, bonusLevel, workingRenovationID, CollectionToolUIScript.CollectionType.floors);
	}

	public void ShowBreakableSelection(bool showMin = false, int bonusLevel = -2, int workingRenovationID = -1)
	{
		StartShiftCamera();
		HideSelection(false);
		HideRenovationButton(true);
		HideProgressBar(true);
		ManagerUIScript.S.HideMenuButton(true);
		ManagerUIScript.S.HideCheckListButton(true, false);
		ManagerUIScript.S.HideMissionButton(true);
		ManagerUIScript.S.HideHouseSelectionButton(true);
		// Breakables take no direct collection, material or colour, so -1 is passed for all three.
		gameSelectionUIScript.SetupRenovation (currentRoom, showMin, -1, -1, -1, bonusLevel, workingRenovationID, CollectionToolUIScript.CollectionType.breakable);
	}

	public void StartShiftCamera()
	{
		// panelShiftSpeed is MAIN_CAMERA_SHIFT / 0.4, so a full slide takes 0.4 s of frames. Calls
		// made while isShift is set are ignored.
		if (!isShift)
		{
			panelShiftSpeed = GameManagerScript.MAIN_CAMERA_SHIFT / selectionPanelShiftTime;
			currentShiftTime = 0;
			isShift = true;
			shifting = true;
		}
	}


	public void ShowFurnitureMaterialsSelection(int index, bool onCurrentRenovation)
	{
		// The furniture, wall and floor material methods forward identically to SetupMaterials,
		// and the three colour methods below forward identically to SetupColors; only the names
		// differ.
		gameSelectionUIScript.SetupMaterials(index, onCurrentRenovation);
	}

	public void ShowWallMaterialsSelection(int index, bool onCurrentRenovation)
	{
		gameSelectionUIScript.SetupMaterials (index, onCurrentRenovation);
	}

	public void ShowFloorMaterialsSelection(int index, bool onCurrentRenovation)
	{
		gameSelectionUIScript.SetupMaterials (index, onCurrentRenovation);
	}


	public void ShowFurnitureColorsSelection(int index, int cost, int softCost, int timer, RCToBCRow data, bool onCurrentRenovation, int consultationIndex, int consultationCollectionIndex)
	{
		gameSelectionUIScript.SetupColors(index, cost, softCost, timer, data, onCurrentRenovation, consultationIndex, consultationCollectionIndex);
	}

	public void ShowWallColorsSelection(int index, int cost, int softCost, int timer, RCToBCRow data, bool onCurrentRenovation, int consultationIndex, int consultationCollectionIndex)
	{
		gameSelectionUIScript.SetupColors(index, cost, softCost, timer, data, onCurrentRenovation, consultationIndex, consultationCollectionIndex);
	}

	public void ShowFloorColorsSelection(int index, int cost, int softCost, int timer, RCToBCRow data, bool onCurrentRenovation, int consultationIndex, int consultationCollectionIndex)
	{
		gameSelectionUIScript.SetupColors(index, cost, softCost, timer, data, onCurrentRenovation, consultationIndex, consultationCollectionIndex);
	}


	public void Consultation(CollectionToolUIScript.CollectionType type, int minLevel = 0, int stagingCollection = -1)
	{
		// Closes the renovation confirm and the selection panel and opens the consultation
		// confirm, so the consultation confirm bit is set and the other two are cleared.
		HideRenovationConfirm(true);
		HideConfirmationConfirm(false);
		HideRenovationButton(true);
		HideSelection(true);
		HideProgressBar(true);
		GameManagerScript.S.HideRenovationRushUI();
		confirmConsultationUI.Setup(type, minLevel, stagingCollection);
	}

	public void ShowRenovationEvent(int workingRenovationID, string eventID, bool isPitfall)
	{
		HideRenovationConfirm(false);
		// The confirm panel is activated immediately but filled in by the coroutine only after the
		// selection animations end.
		StartCoroutine(DoShowRenovationEventUI(workingRenovationID, eventID, isPitfall));
	}

	IEnumerator DoShowRenovationEventUI(int workingRenovationID, string eventID, bool isPitfall)
	{
		// Waits one frame at a time while the confirm button or a card flip is animating, then
		// hides the renovation button and sets up the event.
		while(GameSelectionAnimating())
		{
			yield return new WaitForEndOfFrame();
		}
		HideRenovationButton(true);
		confirmRenovationUI.Setup(workingRenovationID, eventID, isPitfall);
	}

	public void ShowRenovationResult(CollectionToolUIScript.CollectionType type, int id, int cost, int softCost, int softBaseCost, int timer, bool isFurniture, string renovation, RCToBCRow data, ConfirmConsultationUIScript.ConfirmState state)
	{
		HideRenovationConfirm(false);
		confirmConsultationUI.Setup(type, id, cost, softCost, softBaseCost, timer, isFurniture, renovation, data, state);
	}

	public void ShowRenovationResult(CollectionToolUIScript.CollectionType type, List<int> convertRoom, int breakableID, int id, int cost, int softCost, int softBaseCost, int timer, string renovation,
	                                 List<List<RCToBCRow>> data, List<List<bool>> staging, Transform button, int consultationIndex, bool isBonus, int overrideSlot)
	{
		// The two style overloads only forward to confirmStyleUI.Setup and leave uiFlags
		// unchanged.
		confirmStyleUI.Setup(type, convertRoom, breakableID, id, cost, softCost, softBaseCost, timer, renovation, data, staging, button, consultationIndex, isBonus, overrideSlot);
	}

	public void ShowRenovationResult(CollectionToolUIScript.CollectionType type, int id, int cost, int softCost, int softBaseCost, int timer, bool isFurniture, bool isStaging, SelectionButtonScript.RenovationChoiceState choosingMaterial,
	                                 bool onCurrentRenovation, string renovation, RCToBCRow data, Transform button, int consultationIndex, int consultationCollectionIndex, bool isBonus, int overrideSlot)
	{
		confirmStyleUI.Setup(type, id, cost, softCost, softBaseCost, timer, isFurniture, isStaging, choosingMaterial, onCurrentRenovation, renovation, data, button, consultationIndex, consultationCollectionIndex, isBonus, overrideSlot);
	}

	public void ToggleSetRenovationButton(bool active)
	{
		// The button object is always activated. A false request always makes it non-interactable,
		// while a true request makes it interactable only when a set is available.
		setRenovationButton.gameObject.SetActive (true);

		if (active)
		{
			// check if set is available
			bool canSetRenovation = false;
			// A room qualifies at once if it has wall or floor collections, or a BreakableWalls
			// entry above -1.
			if (GameManagerScript.S.CurrentTemplate.Rooms[currentRoom].WallCollection.Count > 0 || GameManagerScript.S.CurrentTemplate.Rooms[currentRoom].FloorCollection.Count > 0 ||
			    GameManagerScript.S.BreakableWalls[currentRoom] > -1)
			{
				canSetRenovation = true;
			}
			if (!canSetRenovation)
			{
				// Otherwise a prop qualifies when the furniture of its first collection requires
				// an unlocked ID whose general key is in Abilities and the furniture is not
				// staging.
				for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms [currentRoom].Props.Count; ++i) 
				{
					if (GameManagerScript.S.CurrentTemplate.Rooms [currentRoom].Props[i].Collections.Count > 0)
					{
						MetaData data = null;
						ManagerScript.S.GetMetaData (GameManagerScript.S.CurrentTemplate.Rooms [currentRoom].Props[i].Collections[0].FurnitureIndex, out data);

						string key = data.requiredUnlockedID;
						if (key != string.Empty)
						{
							// The general key keeps the first five characters and appends 000. For
							// example, a required ID ABCDE123 is looked up as ABCDE000.
							string generalKey = key.Substring(0,5) + "000";
							Ability entry = null;
							if (ManagerScript.S.Abilities.TryGetValue(generalKey, out entry) && !data.isStaging)
							{
								canSetRenovation = true;
								break;
							}
						}
					}
				}
			}

			if (canSetRenovation)
			{
				setRenovationButton.interactable = active;
			}
		}
		else
		{
			setRenovationButton.interactable = active;
		}
	}

	public void ToggleSetStagingButton(bool active)
	{
		setStagingButton.gameObject.SetActive (true);
		
		if (active)
		{
			// check if there are any props or collections that are staging in the room
			bool hasProps = false;
			// Mirrors the set check, but scans every collection of every prop and requires
			// isStaging to be true. Entries whose metadata lookup fails are skipped.
			for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms [currentRoom].Props.Count; ++i) 
			{
				if (GameManagerScript.S.CurrentTemplate.Rooms [currentRoom].Props[i].Collections.Count > 0)
				{
					for (int j = 0; j < GameManagerScript.S.CurrentTemplate.Rooms [currentRoom].Props[i].Collections.Count; j++) 
					{
						MetaData data = null;
						if (!ManagerScript.S.GetMetaData (GameManagerScript.S.CurrentTemplate.Rooms [currentRoom].Props[i].Collections[j].FurnitureIndex, out data))
						{
							continue;
						}
						
						string key = data.requiredUnlockedID;
						if (key != string.Empty)
						{
							string generalKey = key.Substring(0,5) + "000";
							Ability entry = null;
							if (ManagerScript.S.Abilities.TryGetValue(generalKey, out entry) && data.isStaging)
							{
								hasProps = true;
								// This break leaves only the inner collection loop. The outer prop
								// loop keeps running, but it cannot set hasProps back to false.
								break;
							}
						}
					}
				}
			}

			if (hasProps)
			{
				setStagingButton.interactable = active;
			}
		}
		else
		{
			setStagingButton.interactable = active;
		}
	}

	public void ToggleBeforeAfterButton(bool active)
	{
	}

	public void ToggleViewInteriorButton(bool active)
	{
	}

	public void ToggleViewExteriorButton(bool active)
	{
	}

	public void ToggleListButtonInteractable(bool interactable)
	{
		listButton.GetComponent<Button>().interactable = interactable;
	}

	/// <summary>
	/// Steps the view one level outward: interior views go to exterior, room views go to interior,
	/// and exterior views leave for the Neighborhood scene. Each path calls Cancel first so panels
	/// and the camera slide are reset before the transition.
	/// </summary>
	public void ToggleViewPanel()
	{
		// Ignored during automatic camera moves, and while the selection panel is visible and
		// animating.
		if(CameraManagerScript.S.IsAutoMove)
		{
			return;
		}
		else if (GameSelectionAnimating() && GameSelectionUIActive())
		{
			return;
		}
		// The view button is made non-interactable right away, so taps during the transition have
		// no effect.
		viewButtonBase.GetComponent<Button>().interactable = false;
		switch (currentUIState)
		{
		case UIState.Interior:
			Cancel();
			ToggleLights(true);
			GameManagerScript.S.HideRoof(false, false);
			GameManagerScript.S.InteriorToExterior();
			// The renovation icons are reset by a coroutine started after the transition call.
			StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
			break;
		case UIState.Interior_TopDown:
			Cancel();
			ToggleLights(true);
			GameManagerScript.S.HideRoof(false, false);
			GameManagerScript.S.Interior_TopDownToExterior();
			StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
			break;
		case UIState.Room:
			Cancel();
			GameManagerScript.S.RoomToInterior();
			StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
			break;
		case UIState.Room_Inner:
			Cancel();
			GameManagerScript.S.Room_InnerToInterior();
			StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
			break;
		case UIState.Exterior:
			Cancel();
			Back();
			break;
		case UIState.Exterior_Eye:
			Cancel();
			Back();
			break;
		}
	}

	public void ResetConsultationFlag()
	{
		gameSelectionUIScript.IsConsulting = false;
	}

	/// <summary>
	/// Toggles the roof, then moves between exterior, interior and room according to the current
	/// state. Other states only toggle the roof.
	/// </summary>
	public void ViewHideRoof()
	{
		if(CameraManagerScript.S.IsAutoMove)
		{
			return;
		}
		GameManagerScript.S.HideRoof ();
		switch (currentUIState)
		{
		case UIState.Exterior:
		    GameManagerScript.S.ExteriorToInterior();
			break;
		case UIState.Interior:
		    GameManagerScript.S.InteriorToExterior();
			break;
		case UIState.Room:
			GameManagerScript.S.RoomToExterior();
			break;
		}
	}

	public void SelectionTitle(string title, bool updateNow)
	{
		gameSelectionUIScript.Title = title;
		if (updateNow) { gameSelectionUIScript.UpdateTitle(); }
	}

	public GameSelectionUIScript.RenovationUILevel GameSelectionLevel()
	{
		return gameSelectionUIScript.Level;
	}

	public bool GameSelectionUIActive()
	{
		// Visibility is judged by the selection panel's grandparent object, not by the script's
		// own object.
		return gameSelectionUIScript.transform.parent.parent.gameObject.activeSelf;
	}

	public bool GameSelectionRequestConsultation()
	{
		return gameSelectionUIScript.RequestingConsultation;
	}

	public bool WaitingOnReview()
	{
		return confirmRenovationUI.WaitingOnReview;
	}

	public void IgnoreEvent(bool closeMenus = true)
	{
		// true cancels the renovation confirm panel; false continues it.
		if(closeMenus)
		{
			confirmRenovationUI.Cancel();
		}
		else
		{
			confirmRenovationUI.Continue();
		}
	}

	public void ResetConfirmButton()
	{
		gameSelectionUIScript.ResetConfirmButton();
	}

	public void MakeInitialSelection(CollectionToolUIScript.CollectionType selection, int index, bool reset, int collectionIndex = -1)
	{
		gameSelectionUIScript.MakeInitialSelection(selection, index, reset, collectionIndex);
	}

	public void SetButtonIndex(int index)
	{
		gameSelectionUIScript.ConfirmButtonIndex = index;
	}

	public void UpdateConfirmButton(int index)
	{
		gameSelectionUIScript.UpdateConfirmButton(index);
	}

	public void ResetRenovationUI()
	{
		gameSelectionUIScript.Return();
	}

	public bool GameSelectionAnimating()
	{
		// True while either the confirm button or a card flip is animating. The camera transfers
		// and the event coroutine wait on this.
		return gameSelectionUIScript.ConfirmButtonAnimating || gameSelectionUIScript.CardFlipAnimating;
	}

	public void GameSelectionSetCardFlipAnimating(bool animating)
	{
		gameSelectionUIScript.CardFlipAnimating = animating;
	}

	public bool GameSelectionClosing()
	{
		return gameSelectionUIScript.Closing;
	}

	public void SelectionSwipe(HedgehogTeam.EasyTouch.Gesture gesture)
	{
		// A leftward swipe longer than a twentieth of the screen width closes the style confirm
		// and resets the HUD. For example, on a 1080-pixel-wide screen the delta must be below
		// -54.
		if (gesture.deltaPosition.x < -Screen.width / 20f)
		{
			confirmStyleUI.Cancel();
			Cancel();
		}
	}
	
	public void ToggleRenovationLoadingIcon(bool hide)
	{
		renovationLoadingIcon.SetActive(!hide);
	}

	public void ShowSponsorship(SponsorshipRow sponsorshipRow)
	{
		sponsorshipPanel.SetActive(true);
		
		Sprite icon = null;
		// Tries the icon name with _big appended first, and falls back to the plain name when that
		// lookup reports failure.
		if (!ManagerScript.S.GetTechTreeIcons(sponsorshipRow.SponsorshipIcon + "_big", out icon))
		{
			ManagerScript.S.GetTechTreeIcons(sponsorshipRow.SponsorshipIcon, out icon);
		}
		sponsorshipIcon.sprite = icon;
		sponsorshipTitleText.text = sponsorshipRow.SponsorshipIcon;
		// The text key is the sponsorship ID with spaces removed, placed between a fixed prefix
		// and _description; Sponsorship is passed as the third argument.
		sponsorshipDescriptionText.text = GameTextManager._instance.GetText("magnolia_" + sponsorshipRow.ID.Replace(" ", string.Empty) + "_description" , GameTextManager.GameTextType.sponsorship, sponsorshipRow.Sponsorship);
		sponsorshipLink = sponsorshipRow.Link;
		sponsor = sponsorshipRow.SponsorshipIcon;
	}
	
	public void HideSponsorship()
	{
		sponsorshipPanel.SetActive(false);
	}

	public void HideGuidePurchasePanel()
	{
		ManagerUIScript.S.HideGuidePurchasePanel();
	}

	public void OpenSponsorshipLink()
	{
		// Opens the link stored by the last ShowSponsorship, closes the panel and records the
		// sponsor name with analytics.
		Application.OpenURL(sponsorshipLink);
		HideSponsorship();
		AnalyticsManager.S.RegisterSponsorCardLearnMore(sponsor);
	}
	
	public void GoToStore()
	{
		// Cancel runs first, so all panels and the camera slide are reset before the store opens.
		Cancel();
		ManagerUIScript.S.HideGuidePurchasePanel();
		ManagerUIScript.S.ToggleStore(0);
	}

	public void ButtonPop(RectTransform b)
	{
		ManagerUIScript.S.ButtonPop(b);
	}

	public void ButtonTapped(HFAnimUIObjectScript b)
	{
		// Plays the tap animation with an empty completion callback and a delay of 0.
		b.PlayTappedAnimation(delegate() {}, 0f);
	}

	public bool IsRenovationMenuOpened()
	{
		return selectionUI.activeSelf;
	}

	public void EnableRushButtons()
	{
		RenoRushUI.EnableRushButtons();
	}

	public void ConfirmedPurchasing()
	{
		// Both buy buttons stay disabled until CompletePurchasing re-enables them, so a second
		// request cannot start while the first is pending.
		buyHouseButton.interactable = false;
		buyHouseCancelButton.interactable = false;
		ManagerScript.S.HouseManagerBuy(ManagerScript.S.CurrentHouseID);
	}

	public void CompletePurchasing(int currentPrice, bool gotAchievements, bool success)
	{
		// On failure the error text is set, the buy panel is closed (clearing its bit), and the
		// purchase panel and both buttons are restored.
		if(!success)
		{
			errorTextUIScript.Error = "Couldn't buy house!";
			HideBuyUI(true);
			BuyHousePanel.SetActive(true);
			buyHouseButton.interactable = true;
			buyHouseCancelButton.interactable = true;
			return;
		}

		// On success the preview button fades out and is deactivated in its callback, whatever the
		// price.
		previewButton.PlayObjectDisappearAnim(delegate {previewButton.gameObject.SetActive(false);}, 3.0f);
		// The fanfare path runs only for a positive price on an owned house. A price of 0 skips it
		// and just re-enables the buttons.
		if (currentPrice > 0 && ManagerScript.S.Owned)
		{
			if(currentRoom != -1)
			{
				HideRenovationButton(false);
			}

			// HideBuyUI(false) here and HideBuyUI(true) below leave the buy panel closed with its
			// bit cleared, while the fanfare is shown in between.
			HideBuyUI(false);
			HideMain(false);
			if (GameManagerScript.S.ForSaleSign != null)
			{
				GameManagerScript.S.ForSaleSign.SetActive(false);
			}
			
			BuyHousePanel.SetActive(false);
			ShowBuyHouseUI();
			// Seeds Unity's global random generator from the house's stored seed, so later random
			// draws for this house follow the same sequence.
			UnityEngine.Random.InitState(ManagerScript.S.HouseManagerRetrieveHouseSeed(false, ManagerScript.S.CurrentNeighborhoodID, ManagerScript.S.CurrentHouseID, false));

			HideBuyUI(true);
			AudioManager.S.PlaySong(AudioManager.SongType.RENOVATING);
			if (gotAchievements)
			{
				ManagerScript.S.AchievementManagerCheckAchievements("ARCH0", 0, string.Empty);
				ManagerScript.S.AchievementManagerCheckAchievements("ARCH1", 0, string.Empty);
			}
		}

		// Reached on every success path, so the buttons are usable again.
		buyHouseButton.interactable = true;
		buyHouseCancelButton.interactable = true;
	}

	public void BuyHouseButtonClicked()
	{
		// Opens only for a house not yet owned: it shows the buy panel, plays its appear animation
		// and a click, and fills it from buyHouseUIScript.
		if (!ManagerScript.S.Owned)
		{
			HideBuyUI(false);
			BuyHousePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate {}, 0);
			ManagerUIScript.S.PlaySound_Click();
			buyHouseUIScript.Setup();
		}
	}

	/// <summary>
	/// Ends a fanfare: hides it, restores the renovation button and HUD, and clears ShowingFanfare.
	/// </summary>
	public void DisableBuyListSellFanfare()
	{
		BuyListSellFanfare.SetActive(false);
		HideRenovationButton(false);
		HideHUD(false);
		ManagerUIScript.S.ShowingFanfare = false;

		// PlayerPrefs.GetInt returns 0 for a missing key, so this check repeats until the flag is
		// written. It is written only in the House scene when the player owns a house, has exactly
		// one sale and is at neighborhood level 1.
		if(PlayerPrefs.GetInt("ConsultationTutorialDone") == 0)
		{
			if(SceneManager.GetActiveScene().name == "House")
			{
				if(ManagerScript.S.SaveState.HouseOwned.x > -1 && ManagerScript.S.SoldList.Count == 1 && ManagerScript.S.NeighborhoodLvl == 1)
				{
					PlayerPrefs.SetInt("ConsultationTutorialDone", 1);
				}
			}
		}
	}

	public void ShowBuyHouseUI()
	{
		HideRenovationButton(true);
		HideHUD(true);
		AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_BUY_HOUSE);
		BuyListSellFanfare.SetActive(true);
		// The buy, list and sold fanfares all drive the BuyListSellFanfare Animator through its
		// AnimationID integer, and each show and hide method sets its own value.
		BuyListSellFanfare.GetComponent<Animator>().SetInteger("AnimationID", 0);
		ManagerUIScript.S.ShowingFanfare = true;
	}

	public void HideBuyHouseUI()
	{
		BuyListSellFanfare.GetComponent<Animator>().SetInteger("AnimationID", 1);
	}

	public void ShowListHouseUI()
	{
		HideHUD(true);
		AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_01);
		BuyListSellFanfare.SetActive(true);
		BuyListSellFanfare.GetComponent<Animator>().SetInteger("AnimationID", 3);
		ManagerUIScript.S.ShowingFanfare = true;
	}
	
	public void HideListHouseUI()
	{
		BuyListSellFanfare.GetComponent<Animator>().SetInteger("AnimationID", 4);
		// Hiding the listing fanfare goes straight on to the offer panel.
		ShowOfferUI();
	}

	public void ShowHouseSoldUI()
	{
		HideHUD(true);
		// The offer panel is closed before the sold fanfare starts.
		HideOfferUI();
		AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_SELL_HOUSE);
		BuyListSellFanfare.SetActive(true);
		BuyListSellFanfare.GetComponent<Animator>().SetInteger("AnimationID", 6);
		ManagerUIScript.S.ShowingFanfare = true;
	}
	
	public void HideHouseSoldUI()
	{
		BuyListSellFanfare.GetComponent<Animator>().SetInteger("AnimationID", 7);
	}

	public void PlayHideBuyHouseFanfareAnim()
	{
		// When the disappear animation ends, the problem areas are hidden and Cancel resets the
		// whole HUD.
		BuyHousePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate { buyHouseUIScript.HideProblemAreas(true); S.Cancel(); }, 2.0f);
	}
	public void PlayHideListHouseFanfareAnim()
	{
		listHousePanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate { S.Cancel(); }, 2.0f);

	}

	public void HideHUD(bool hide)
	{
		// Does nothing unless GameManagerScript.S exists.
		if(GameManagerScript.S != null)
		{
			HideMain(hide);
			HideViewChangeButton(hide);
			// The floor buttons are force-hidden in the eye, top-down, inner and person views. In
			// Exterior, Room and Interior they are left as they were.
			if (currentUIState != UIState.Exterior && currentUIState != UIState.Room && currentUIState != UIState.Interior)
			{
				HideMoveFloorButtons(true);
			}
			HideViewButtons(hide, true);
		}
	}

	/// <summary>
	/// For an owned house, an unlisted house opens the list panel, and a house already listed opens
	/// the offer panel instead.
	/// </summary>
	public void ListHouseButtonClicked()
	{
		if (ManagerScript.S.Owned)
		{
			if (currentSaveState == null)
			{
				currentSaveState = ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID ?
								   ManagerScript.S.SaveState : null;
			}

			if (!currentSaveState.IsSelling)
			{
				HideListHouse(false);
				listHouseUIScript.Setup();
			}
			else
			{
				ShowOfferUI();
			}
		}
	}

	public void ListHouse()
	{
		// The list panel is closed first so InMenu can fall to false when no other panel is open.
		// CameraStateVerticalTransferExterior needs that before it will move the camera outside.
		HideListHouse(true);
		HideProgressBar(true);
		CameraStateVerticalTransferExterior();
		ManagerScript.S.HouseManagerListHouse(ManagerScript.S.CurrentHouseID, ManagerScript.S.CurrentNeighborhoodID);
		// The camera background switches to the listing colour and is then copied through
		// CopyBackgroundColorToGhost.
		Camera.main.backgroundColor = GameManagerScript.S.backgroundList;
		GameManagerScript.S.CopyBackgroundColorToGhost();
		HideRenovationButton(true);
		ToggleListButtonInteractable(false);
		AudioManager.S.PlaySong(AudioManager.SongType.FOR_SALE);
	}

	public void ToggleBuyHouseUI()
	{
		// Both this toggle and ToggleListHouseUI close the buy panel if it is open; otherwise each
		// starts its own flow.
		if (BuyHouseMainPanel.activeSelf)
		{
			HideBuyUI(true);
		}
		else
		{
			BuyHouseButtonClicked();
		}
	}

	public void ToggleListHouseUI()
	{
		if (BuyHouseMainPanel.activeSelf)
		{
			HideBuyUI(true);
		}
		else
		{
			ListHouseButtonClicked();
		}
	}

	public void Goto(int neighborhoodID, int houseID)
	{
		Debug.Log(ManagerScript.S.Owned);
		// LastHouseViewed pairs the neighborhood ID from before the switch with the new house ID.
		ManagerScript.S.LastHouseViewed = new Vector2(ManagerScript.S.CurrentNeighborhoodID,houseID);
		if (!ManagerScript.S.Owned)
		{
			// For a house the player does not own, the starting state is generated once, using the
			// neighborhood ID before it is overwritten below, then stored as the visiting save
			// state and pushed through UpdateUserData.
			if (currentGeneratedHouse == null)
			{
				currentGeneratedHouse = ManagerScript.S.HouseManagerSetupStartingHouseRenovations(ManagerScript.S.CurrentNeighborhoodID, houseID, false, string.Empty);
				ManagerScript.S.VisitingSaveState = currentGeneratedHouse;
				ManagerScript.S.UpdateUserData(false, false, false, false, 0, 0, 0);
			}
		}
		
		ManagerScript.S.CurrentNeighborhoodID = neighborhoodID;
		ManagerScript.S.CurrentHouseID = houseID;
		// The owned house loads its saved template. Any other house loads the template file named
		// in the city data for that neighborhood's city.
		if (ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == houseID)
		{
			ManagerScript.S.CurrentTemplate = ManagerScript.S.SaveState.Template;
		}
		else
		{
			ManagerScript.S.CurrentTemplate = ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[neighborhoodID].NeighborhoodCityName].Houses[houseID].HouseTemplateFileName;
		}
		ManagerScript.S.ChangeScene("House");
		ManagerScript.S.DebugHouse = false;
		ManagerScript.S.InMenu = false;
	}

	public void ShowOfferUI()
	{
		// Setup runs after the panel is active and the currency display has been brought to the
		// front.
		offerUIScript.offerIsShowing = true;
		offerUIScript.gameObject.SetActive(true);
		ManagerUIScript.S.PutCurrencyToFront(true, null, true, true);
		offerUIScript.Setup();

	}

	public void HideOfferUI()
	{
		offerUIScript.offerIsShowing = false;
		offerUIScript.gameObject.SetActive(false);
		ManagerUIScript.S.PutCurrencyToFront(false, null, false, false);
	}
	
	public void ResetOfferUIButtons()
	{
	    offerUIScript.ResetButtons();
	}

	/// <summary>
	/// Switches between paired views on the same level: Exterior and Exterior_Eye, Interior and
	/// Interior_TopDown, Room and Room_Inner. Room_Eye and Room_Person return to Room.
	/// </summary>
	public void CameraStateHorizontalTransfer()
	{
		if(CameraManagerScript.S.IsAutoMove || GameSelectionAnimating())
		{
			return;
		}
		// Allowed when no menu is open, or when selection is the only open panel (uiFlags exactly
		// 1, the PROFILE layer). For example, selection plus buy gives 129 and blocks the move.
		if (!ManagerScript.S.InMenu || uiFlags == FLAG_SELECTION_UI)
		{
			if (!CameraManagerScript.S.IsAutoMove)
			{
				switch (S.CurrentUIState)
				{
				case UIState.Exterior:
					ToggleLights ( false );
					GameManagerScript.S.ExteriorToExterior_Eye();
					break;
				case UIState.Interior:
					ToggleLights ( true );
					GameManagerScript.S.InteriorToInterior_TopDown();
					break;
				case UIState.Interior_TopDown:
					ToggleLights ( true );
					GameManagerScript.S.Interior_TopDownToInterior();
					break;
				case UIState.Exterior_Eye:
					ToggleLights ( false );
					GameManagerScript.S.Exterior_EyeToExterior();
					break;
				case UIState.Room:
					ToggleLights ( true );
					GameManagerScript.S.RoomToRoom_Inner();
					break;
				case UIState.Room_Eye:
					GameManagerScript.S.Room_EyeToRoom();
					ToggleLights ( true );
					break;
				case UIState.Room_Inner:
					ToggleLights ( true );
					GameManagerScript.S.Room_InnerToRoom();
					break;
				case UIState.Room_Person:
					ToggleLights ( true );
					GameManagerScript.S.Room_PersonToRoom();
					break;
				}
			}
		}
	}

	public void ToggleLights(bool interiorOn)
	{
		Debug.Log (DebugInfo.ColorString("ToggleLights in house: " + interiorOn, Color.yellow));
		// The two light objects are always set opposite to each other: true turns the interior on
		// and the exterior off.
		exteriorLights.SetActive(!interiorOn);
		interiorLights.SetActive(interiorOn);
	}

	/// <summary>
	/// Moves inward to Interior from the exterior and room views; the roof is hidden only when
	/// coming from outside. Blocked while a menu is open, during automatic moves and while the
	/// selection is animating.
	/// </summary>
	public void CameraStateVerticalTransfer()
	{
		if(CameraManagerScript.S.IsAutoMove || GameSelectionAnimating())
		{
			return;
		}
		if (!ManagerScript.S.InMenu && !CameraManagerScript.S.IsAutoMove)
		{
			switch (S.CurrentUIState)
			{
			case UIState.Exterior:
				GameManagerScript.S.HideRoof(true, false);
			    GameManagerScript.S.ExteriorToInterior();
				ToggleLights(false);
				break;
			case UIState.Exterior_Eye:
				GameManagerScript.S.HideRoof(true, false);
				GameManagerScript.S.Exterior_EyeToInterior();
				ToggleLights(false);
				break;
			case UIState.Room_Eye:
				GameManagerScript.S.Room_EyeToInterior();
				ToggleLights(true);
				break;
			case UIState.Room_Inner:
				GameManagerScript.S.Room_InnerToInterior();
				ToggleLights(true);
				break;
			case UIState.Room_Person:
				GameManagerScript.S.Room_PersonToInterior();
				ToggleLights(true);
				break;
			case UIState.Room:
				ToggleLights(true);
				GameManagerScript.S.RoomToInterior();
				break;
			}

			// The icons are reset even for states with no case, such as Interior.
			StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
		}
	}

	/// <summary>
	/// Moves outward to Exterior from every interior and room view, showing the roof first. Unlike
	/// the inward transfer, it does not wait for selection animations.
	/// </summary>
	public void CameraStateVerticalTransferExterior()
	{
		if(CameraManagerScript.S.IsAutoMove)
		{
			return;
		}
		if (!ManagerScript.S.InMenu && !CameraManagerScript.S.IsAutoMove)
		{
			switch (S.CurrentUIState)
			{
			case UIState.Interior:
				ToggleLights(true);
				GameManagerScript.S.HideRoof(false, false);
				GameManagerScript.S.InteriorToExterior();
				break;
			case UIState.Interior_TopDown:
				ToggleLights(true);
				GameManagerScript.S.HideRoof(false, false);
				GameManagerScript.S.Interior_TopDownToExterior();
				break;
			case UIState.Room_Eye:
				ToggleLights(true);
				GameManagerScript.S.HideRoof(false, false);
				GameManagerScript.S.Room_EyeToExterior();
				break;
			case UIState.Room_Inner:
				ToggleLights(true);
				GameManagerScript.S.HideRoof(false, false);
				GameManagerScript.S.Room_InnerToExterior();
				break;
			case UIState.Room_Person:
				ToggleLights(true);
				GameManagerScript.S.HideRoof(false, false);
				GameManagerScript.S.Room_PersonToExterior();
				break;
			case UIState.Room:
				ToggleLights(true);
				GameManagerScript.S.HideRoof(false, false);
				GameManagerScript.S.RoomToExterior();
				break;
			}
			// As with the inward transfer, the icon reset runs for every state that passes the
			// menu check.
			StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
		}
	}
	
	public void PlaySound_Select()
	{
		// Each of these wrappers plays one fixed UI sound type.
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
}
