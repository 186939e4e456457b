/*
 * Shows one row of the renovation progress list. The row counts down either a running renovation
 * or an accepted consultation, and shows the room name, a tech-tree icon and a rush cost. SetIndex
 * binds the row to an entry of ManagerScript.S.Renovations, while SetIndexConsultation binds it to
 * an entry of ManagerScript.S.Consultations plus one donor. Update then refreshes the countdown
 * each frame and switches between the running, stopped and done backgrounds. The button handlers
 * take the player to the renovation's room, going through QuickGotoRoom first when another house
 * is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RenovationProgressUIScript : MonoBehaviour {

	int index;
	HFTextUIHelper progressText;
	GameObject background;
	GameObject doneBackground;
	GameObject stoppedBackground;
	GameObject consultationBackground;
	Image consultationFriendIcon;
	Image techTreeIcon;
	HFTextUIHelper renovationRoom;
	Button rushButton;
	HFTextUIHelper rushAmount;

	/// <summary>
	/// Absolute finish time compared with ManagerScript.S.CurrentTime; time holds the remaining
	/// amount that is displayed.
	/// </summary>
	ulong deadline;
	ulong time;
	string donator = string.Empty;
	/// <summary>
	/// isConsultation picks the Update branch. For a normal renovation, complete stops all
	/// refreshing once Done! has been shown.
	/// </summary>
	bool isConsultation = false;
	bool complete = false;
	RenovationInProgress renovation;
	SaveState saveState;

	/// <summary>
	/// Children are read by position: 0 to 3 are the running, done, stopped and consultation
	/// backgrounds. Child 4 holds the tech icon and room label, 5 the progress text, and 6 the rush
	/// button with its cost label.
	/// </summary>
	void Awake () {
		background = transform.GetChild(0).gameObject;
		doneBackground = transform.GetChild(1).gameObject;
		stoppedBackground = transform.GetChild(2).gameObject;
		consultationBackground = transform.GetChild(3).gameObject;
		consultationFriendIcon = transform.GetChild(3).GetChild(0).GetComponent<Image>();
		progressText = transform.GetChild(5).GetChild(0).GetComponent<HFTextUIHelper> ();
		techTreeIcon = transform.GetChild(4).GetChild (0).GetComponent<Image> ();
		renovationRoom = transform.GetChild(4).GetChild(1).GetComponent<HFTextUIHelper> ();
		rushButton = transform.GetChild(6).GetComponent<Button> ();
		rushAmount = transform.GetChild(6).GetChild(1).GetComponent<HFTextUIHelper>();
	}

	void OnEnable() {
		rushButton.gameObject.SetActive (true);
	}

	/// <summary>
	/// Resetting to the running background on disable keeps a reused row from keeping its done,
	/// stopped or consultation look. OnEnable brings the rush button back.
	/// </summary>
	void OnDisable() {
		background.SetActive (true);
		doneBackground.SetActive (false);
		stoppedBackground.SetActive (false);
		consultationBackground.SetActive (false);
	}

	void Update () {
		if (isConsultation) {
			// The consultation countdown is refreshed only while the icon still shows the sprite
			// named assetAccept. The same pass swaps in the donor's avatar.
			if (consultationFriendIcon.sprite.name == "assetAccept") {
				time = deadline - ManagerScript.S.CurrentTime;
				consultationFriendIcon.sprite = ManagerScript.S.GetFriendAvatar(donator);
				progressText.text = ManagerUIScript.S.FormatTime ((float)time);
			}
		} else {
			if (!complete) {
				// deadline and CurrentTime are unsigned, so after the deadline this subtraction
				// wraps. The wrapped value is never displayed, because the done branch returns
				// first.
				time = deadline - ManagerScript.S.CurrentTime;
				// A HadEvents value of 1 shows the stopped background and hides rush. The
				// displayed time then comes from the stored Deadlines value times (1 -
				// MID_RENOVATION_EVENT_TIME), rounded up, plus 2, not from the clock. complete
				// stays false here, so this check repeats every frame.
				if (ManagerScript.S.HadEvents [index] == 1) {
					background.SetActive (false);
					stoppedBackground.SetActive (true);
					rushButton.gameObject.SetActive (false);
					time = (ulong)Mathf.CeilToInt ((float)ManagerScript.S.Deadlines [index] * (1f - RenovationManager.MID_RENOVATION_EVENT_TIME)) + 2;
				} else if (deadline < ManagerScript.S.CurrentTime) {
					rushButton.gameObject.SetActive (false);
					progressText.text = "Done!";
					complete = true;
					background.SetActive (false);
					doneBackground.SetActive (true);
					return;
				}
				// The rush cost is the blood price for the stored Deadlines value multiplied by
				// the renovation's Multiplier.
				rushAmount.text = (ManagerScript.S.AppraiseManagerGetRenoBlood (ManagerScript.S.Deadlines [index]) * ManagerScript.S.Renovations [index].Multiplier).ToString ();
				progressText.text = ManagerUIScript.S.FormatTime ((float)time);
			}
		}
	}

	public void SetIndex(int index, string name) {
		// SetIndex can be called before Awake has run, for instance on a row that has not been
		// active yet, so the child references are looked up here when missing.
		if (renovationRoom == null) {
			Awake();
		}
		this.index = index;
		renovationRoom.text = name;
		renovation = ManagerScript.S.Renovations [index];
		string collectionName = string.Empty;
		string collectionType = string.Empty;
		Sprite tech = null;
		RetrieveCollectionInfo (out collectionName, out collectionType, out tech, false);
		techTreeIcon.sprite = tech;
		deadline = ManagerScript.S.Deadlines [index];
		isConsultation = false;
	}

	/// <summary>
	/// id selects the donor within ManagerScript.S.Donators[index]. The countdown uses
	/// ConsultationDeadlines, rush is hidden, and the consultation background replaces the running
	/// one.
	/// </summary>
	public void SetIndexConsultation(int index, int id, string name) {
		if (renovationRoom == null) {
			Awake();
		}
		this.index = index;
		renovationRoom.text = name;
		renovation = ManagerScript.S.Consultations [index];
		string collectionName = string.Empty;
		string collectionType = string.Empty;
		Sprite tech = null;
		RetrieveCollectionInfo (out collectionName, out collectionType, out tech, false);
		techTreeIcon.sprite = tech;
		donator = ManagerScript.S.Donators[index].List[id];
		consultationFriendIcon.sprite = ManagerScript.S.GetFriendAvatar(donator);
		deadline = ManagerScript.S.ConsultationDeadlines[index];
		rushButton.gameObject.SetActive (false);
		consultationBackground.SetActive (true);
		background.SetActive (false);
		isConsultation = true;
	}

	public void ConfirmRush() {
		AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
		// With no in-house UI, or with the renovation in another house, the player is sent there
		// through QuickGotoRoom and nothing else happens. Otherwise both UIs close and
		// DirectToRoom is called after the target room is set.
		if(GameUIScript.S==null || (ManagerScript.S.CurrentNeighborhoodID != ManagerScript.S.Renovations[index].Neighborhood ||
		    ManagerScript.S.CurrentHouseID != ManagerScript.S.Renovations[index].House)) {
			ManagerUIScript.S.QuickGotoRoom(ManagerScript.S.Renovations[index].Neighborhood, ManagerScript.S.Renovations[index].House, 
			                              renovation.Room, -1, -1, false);
			return;
		}
		ManagerUIScript.S.Cancel ();
		GameUIScript.S.Cancel ();
		GameUIScript.S.CurrentRoom = renovation.Room;
		GameManagerScript.S.DirectToRoom ();
	}

	public void Remove() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Fills the tech-tree icon from the saved template of the renovation's house.
	/// renovation.Collection packs two numbers. From 10000 up, the ten-thousands give the
	/// collection index and the hundreds below them the use case. From 100 to 9999 the index is 0
	/// and the hundreds give the use case. Below 100 both are 0.
	/// </summary>
	void RetrieveCollectionInfo(out string collectionName, out string collectionType, out Sprite techTreeSprite, bool getRenoTime) {
		RetrieveSaveState();
		Template t = ManagerScript.S.Load (ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false);
		collectionName = string.Empty;
		collectionType = string.Empty;
		techTreeSprite = null;
		string techTreeID = string.Empty;
		int index = renovation.Collection;
		int useCase = 0;

		if (renovation.Collection >= 10000) {
			index = Mathf.FloorToInt(renovation.Collection / 10000f);
			// For 20305: index = floor(20305 / 10000) = 2 and useCase = floor((20305 - 20000) /
			// 100) = 3; the last two digits are ignored.
			useCase = Mathf.FloorToInt(((float)renovation.Collection - (float)(index * 10000))/100);
		} else if (renovation.Collection >= 100) {
			index = 0;
			// For 350: index stays 0 and useCase = floor(3.5) = 3.
			useCase = Mathf.FloorToInt(renovation.Collection/100f);
		} else {
			useCase = 0;
			index = 0;
		}
		// A Collection2 of 0 or more replaces the decoded index but keeps the use case.
		if (renovation.Collection2 > -1) {
			index = renovation.Collection2;
		}
		int result = 0;
		MetaData md;
		MetaDataType mdt;
		if (renovation.Type == 1) {
			ManagerScript.S.GetMetaData (t.Rooms [renovation.Room].Props [renovation.Set].Collections [index].FurnitureIndex, out md);
			ManagerScript.S.GetMetaDataType (md.metaTypeID, out mdt, index, md.size, ref result);
			// useCase picks which material type becomes the collection name, while the tech tree
			// always comes from the first required id.
			collectionName = mdt.materialTypes[useCase];
			collectionType = md.renovationCapability;
			techTreeID = mdt.requiredIDs[0];
			if(getRenoTime) {
				int time = 0;
				ManagerScript.S.AppraiseManagerGetRenoTime(md.size, mdt.materialTypes[useCase], out time, null);
			}
		} else if (renovation.Type == 2) {
			ManagerScript.S.GetMetaData (t.Rooms [renovation.Room].WallCollection [index].StructureIndex, out md);
			ManagerScript.S.GetMetaDataType (md.metaTypeID, out mdt, index, md.size, ref result);
			collectionName = mdt.materialTypes[useCase];
			collectionType = md.renovationCapability;
			techTreeID = mdt.requiredIDs[0];
			if(getRenoTime) {
				int time = 0;
				ManagerScript.S.AppraiseManagerGetRenoTime(md.size, mdt.materialTypes[useCase], out time, null);
			}
		} else if (renovation.Type == 3) {
			ManagerScript.S.GetMetaData (t.Rooms [renovation.Room].FloorCollection [index].StructureIndex, out md);
			ManagerScript.S.GetMetaDataType (md.metaTypeID, out mdt, index, md.size, ref result);
			collectionName = mdt.materialTypes[useCase];
			collectionType = md.renovationCapability;
			techTreeID = mdt.requiredIDs[0];
			if(getRenoTime) {
				int time = 0;
				ManagerScript.S.AppraiseManagerGetRenoTime(md.size, mdt.materialTypes[useCase], out time, null);
			}
		} else if(renovation.Type== 4) {
			// Type 4 reads no metadata and uses a fixed name and tech-tree id instead.
			collectionName = "Wall demolition";
			techTreeID = "SPE03";
		}
		if (techTreeID != string.Empty) {
			// Only the first five characters of the id are used for the icon lookup, so the id
			// must be at least five characters long.
			ManagerScript.S.GetTechTreeIcons(techTreeID.Substring(0,5), out techTreeSprite);
		}
	}

	void RetrieveSaveState() {
		// The manager's save state is taken only when the renovation belongs to the owned house,
		// with HouseOwned.x as the neighborhood and HouseOwned.y as the house. Otherwise saveState
		// keeps whatever it held before.
		if (renovation.Neighborhood == (int)ManagerScript.S.SaveState.HouseOwned.x) {
			if (renovation.House == (int)ManagerScript.S.SaveState.HouseOwned.y) {
				saveState = ManagerScript.S.SaveState;
			}
		}
	}

	public void CollectRenovation() {
		AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
		// Same routing as ConfirmRush.
		if(GameUIScript.S==null || (ManagerScript.S.CurrentNeighborhoodID != ManagerScript.S.Renovations[index].Neighborhood ||
		                            ManagerScript.S.CurrentHouseID != ManagerScript.S.Renovations[index].House)) {
			ManagerUIScript.S.QuickGotoRoom(ManagerScript.S.Renovations[index].Neighborhood, ManagerScript.S.Renovations[index].House, 
			                              renovation.Room, -1, -1, false);
			return;
		}
		ManagerUIScript.S.Cancel ();
		GameUIScript.S.Cancel ();
		GameUIScript.S.CurrentRoom = renovation.Room;
		GameManagerScript.S.DirectToRoom ();
	}

	public void ViewEvent() {
		AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
		if(GameUIScript.S==null || (ManagerScript.S.CurrentNeighborhoodID != ManagerScript.S.Renovations[index].Neighborhood ||
		                            ManagerScript.S.CurrentHouseID != ManagerScript.S.Renovations[index].House)) {
			ManagerUIScript.S.QuickGotoRoom(ManagerScript.S.Renovations[index].Neighborhood, ManagerScript.S.Renovations[index].House, 
			                              renovation.Room, -1, -1, false);
			return;
		}
		ManagerUIScript.S.Cancel ();
		GameUIScript.S.Cancel ();
		GameUIScript.S.CurrentRoom = renovation.Room;
		GameManagerScript.S.DirectToRoom ();
	}

	public void ViewConsultation() {
		AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
		// The house check reads Consultations here, because index points into that list for
		// consultation rows.
		if(GameUIScript.S==null || (ManagerScript.S.CurrentNeighborhoodID != ManagerScript.S.Consultations[index].Neighborhood ||
		                            ManagerScript.S.CurrentHouseID != ManagerScript.S.Consultations[index].House)) {
			ManagerUIScript.S.QuickGotoRoom(ManagerScript.S.Consultations[index].Neighborhood, ManagerScript.S.Consultations[index].House, 
			                              renovation.Room, -1, -1, false);
			return;
		}
		ManagerUIScript.S.Cancel ();
		GameUIScript.S.Cancel ();
		GameUIScript.S.CurrentRoom = renovation.Room;
		// ViewConsultation also sets the set type and starts the camera shift. It then opens the
		// selection tool for the renovation type, with type 4 opening the breakable selection.
		GameUIScript.S.CurrentSetType = renovation.Set;
		GameManagerScript.S.DirectToRoom ();
		GameUIScript.S.StartShiftCamera ();
		if(renovation.Type == 1) {
			GameUIScript.S.ShowFurnitureSelection (false, -1, -1, -2, -1, -1, -1);
		} else if (renovation.Type == 2) {
			GameUIScript.S.ShowWallCollectionSelection (false, -1, -2, -1, -1, -1);
		} else if (renovation.Type == 3) {
			GameUIScript.S.ShowFloorCollectionSelection (false, -1, -2, -1, -1, -1);
		} else if (renovation.Type == 4) {
			GameUIScript.S.ShowBreakableSelection (false, -2, -1);
		}
	}
}
