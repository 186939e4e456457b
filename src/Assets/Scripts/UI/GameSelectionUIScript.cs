using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSelectionUIScript : MonoBehaviour
{
	public enum RenovationUILevel
	{
		Tech,
		Renovation,
		Material,
		Color
	}

	public enum ConstructionState
	{
		Current,
		Construction,
		Staging
	}

	private int poolSize = 8;
	private int tabSize = 8;
	private GameSelectionUIScript.RenovationUILevel renovationUILevel;
	public HFAnimUIObjectScript animator;
	private string title = string.Empty;
	private int roomID;
	public NeighborhoodStatsUIScript neighborhoodInfo;
	private int currentDirectCollection = -1;
	private int currentDirectMaterial = -1;
	private int currentDirectColor = -1;
	private int currentBonusLevel = -2;
	private int currentStagingCollection = -1;
	private int workingRenovationID = -1;
	private int consultedCollection = -1;
	private int confirmButtonIndex = -1;
	private int lastConfirmButtonIndex = -1;
	private int consultationMaterial = -1;
	private float renoListHeight;
	private float renoListWidth;
	public ScrollRect techSelectionScrollPanel;
	public ScrollRect renoSelectionScrollPanel;
	public RectTransform techSelectionList;
	public RectTransform renoSelectionList;
	private List<GameObject> renoButtons;
	private List<GameObject> techButtons;
	public ConfirmStyleUIScript confirmStyleUIScript;
	private int currentType;
	private bool showMin;
	public Transform renovationTab;
	public Transform stagingTab;
	public GameObject exitButton;
	public GameObject backButton;
	public HFTextUIHelper menuTitle;
	public HFTextUIHelper menuTitleCentered;
	public GameObject confirmButton;
	public GameObject confirmRenoPanel;
	public Button confirmRenoButton;
	public GameObject confirmRushPanel;
	public Button confirmRushButton;
	public GameObject confirmConsultationPanel;
	public Button confirmConsultationButton;
	public GameObject confirmDonationPanel;
	public Button confirmDonationButton;
	public GameObject confirmCollectPanel;
	public Button confirmCollectButton;
	public GameObject mutualCostPanel;
	public HFTextUIHelper mutualCostLevelText;
	public HFTextUIHelper mutualCostSoftText;
	public HFTextUIHelper mutualTimerText;
	public HFTextUIHelper mutualExpNeededText;
	public HFTextUIHelper capitalText;
	public HFTextUIHelper sweatText;
	public HFTextUIHelper rushCostText;
	public HFTextUIHelper consultationCostText;
	public HFTextUIHelper donationCostText;
	public GameObject characteristicsPanel;
	public HFTextUIHelper characteristicsText;
	public HFTextUIHelper consultationText;
	public GameObject consultationCostPanel;
	public HFTextUIHelper consultationTimerText;
	public GameObject donationCostPanel;
	public HFTextUIHelper donationSoftCostText;
	public Button stagingButton;
	public Button consultationButton;
	public HFTextUIHelper consultationButtonText;
	bool expiringConsultation;
	int consultationCost;
	int consultationSoftCost;
	int consultationTimer;
	public Image header;
	private int currentIndex;
	private CollectionToolUIScript.CollectionType type;
	private bool onCurrentRenovation;
	private bool returning;
	private bool returningMaterial;
	private bool isConsulting;
	private bool requestingConsultation;
	private string collectionTitle = string.Empty;
	private bool isConstruction = true;
	private bool switchingMaterialCards;
	private bool confirmButtonAnimating;
	private bool cardFlipAnimating;
	private float cardFlipTimer = 0f;
	private float animationResetTime = 5.5f;
	private bool closing;

	// Title is an arbitrary string.
	public string Title
	{
		get
		{
			return this.title;
		}
		set
		{
			this.title = value;
		}
	}
	
	// isConsulting is a boolean that represents if the user is setting up to ask for a consultation or is setting upp a renovation of their own.
	public bool IsConsulting
	{
		get
		{
			return this.isConsulting;
		}
		set
		{
			this.isConsulting = value;
		}
	}
	
	// IsConstruction is a boolean that represents if the user is looking at construction or staging.
	public bool IsConstruction
	{
		get
		{
			return this.isConstruction;
		}
		set
		{
			this.isConstruction = value;
		}
	}

	public GameSelectionUIScript.RenovationUILevel Level
	{
		get
		{
			return this.renovationUILevel;
		}
	}

	public int CurrentStagingCollection
	{
		set
		{
			this.currentStagingCollection = value;
		}
	}

	public int ConfirmButtonIndex
	{
		set
		{
			this.lastConfirmButtonIndex = this.confirmButtonIndex;
			this.confirmButtonIndex = value;
		}
	}

	public bool ConfirmButtonAnimating
	{
		get
		{
			return this.confirmButtonAnimating;
		}
	}

	public bool CardFlipAnimating
	{
		get
		{
			return this.cardFlipAnimating;
		}
		set
		{
			this.cardFlipAnimating = value;
			if (!value)
			{
				this.cardFlipTimer = 0f;
			}
		}
	}

	public bool Closing
	{
		get
		{
			return this.closing;
		}
		set
		{
			this.closing = value;
		}
	}

	public bool RequestingConsultation
	{
		get
		{
			return this.requestingConsultation;
		}
	}

	private void Awake()
	{
		this.renoListHeight = this.renoSelectionList.sizeDelta.y;
		this.renoListWidth = this.renoSelectionList.sizeDelta.x;
		this.animator = base.transform.parent.parent.GetComponent<HFAnimUIObjectScript>();
		this.GrowButtonPool();
		this.exitButton.GetComponent<Button>().onClick.AddListener(delegate()
		{
			ManagerUIScript.S.PlaySound_Close();
		});
	}

	private void Start()
	{
		if (ManagerScript.S.VisitingFriend || !ManagerUIScript.S.IsConnectedToFacebook)
		{
			this.consultationButton.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (ManagerScript.S.ConsultationRequestCooldown > ManagerScript.S.CurrentTime) 	// cooldown > now
		{
			ulong remaining = ManagerScript.S.ConsultationRequestCooldown - ManagerScript.S.CurrentTime;
			TimeSpan ts = TimeSpan.FromMilliseconds(remaining);

			consultationButtonText.text = GameTextManager._instance.GetText("ui_renovation_consultationavailable", GameTextManager.GameTextType.game, "Consultation Available In")+ "\n" + FormatTime(ts);

			consultationButton.interactable = false;
			expiringConsultation = true;
		}
		else				// cooldown < now
		{
			if (ManagerScript.S.Consultations.Count == 0 && expiringConsultation)
			{
				consultationButtonText.text = GameTextManager._instance.GetText("ui_renovation_consultationget", GameTextManager.GameTextType.game, "Get Consultation");
				consultationButton.interactable = true;
				expiringConsultation = false;
			}
		}
		if (closing && !cardFlipAnimating && !confirmButtonAnimating)
		{
			if (this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Renovation || this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Material)
			{
				animator.PlayObjectDisappearAnim(delegate
				{
					GameUIScript.S.ToggleSelectionUI();
					GameUIScript.S.HideRenovationButton(false);
					GameUIScript.S.HideHUD(false);
                    ManagerUIScript.S.HideMenuButton(false);
                    ManagerUIScript.S.HideCheckListButton(false, false);
                    ManagerUIScript.S.HideMissionButton(false);
                    ManagerUIScript.S.HideHouseSelectionButton(false);
				});
			}
		}
		if (cardFlipAnimating)
		{ 
			cardFlipTimer += Time.deltaTime;
			if (cardFlipTimer > animationResetTime)
			{
				cardFlipAnimating = false;
				cardFlipTimer = 0;
			}
		}
		if (GameUIScript.S.CurrentRoom == 0 && stagingButton.interactable)
		{
			stagingButton.interactable = false;
		}
		else if (GameUIScript.S.CurrentRoom > 0 && !stagingButton.interactable)
		{
			stagingButton.interactable = true;
		}
	}
	
	// SetupRenovation is used to setup the renovation selection menu for one of the portions (furniture, walls, floors, breakabe walls) of a room
	public void SetupRenovation(int roomID, bool showMin, int directCollection, int directMaterial, int directColor, int bonusLevel = -2, int workingRenovationID = -1, CollectionToolUIScript.CollectionType renovationType = CollectionToolUIScript.CollectionType.furniture)
	{
		// Setup the UI title and animation controllers
		this.menuTitle.gameObject.SetActive(true);
		this.menuTitleCentered.gameObject.SetActive(false);

        // Setup the footer between the three different transaction types
		if (ManagerScript.S.VisitingFriend)
		{
			this.consultationCostPanel.SetActive(false);
			this.mutualCostPanel.SetActive(false);
			this.donationCostPanel.SetActive(true);
		}
		else if (this.requestingConsultation)
		{
			this.consultationCostPanel.SetActive(true);
			this.mutualCostPanel.SetActive(false);
			this.donationCostPanel.SetActive(false);
		}
		else
		{
			this.consultationCostPanel.SetActive(false);
			this.mutualCostPanel.SetActive(true);
			this.donationCostPanel.SetActive(false);
		}
		this.characteristicsPanel.SetActive(false);

		// Set the UI for room UI
		this.consultationButton.gameObject.SetActive(false);
		this.renoSelectionScrollPanel.gameObject.SetActive(true);
		this.techSelectionScrollPanel.gameObject.SetActive(false);
		this.backButton.gameObject.SetActive(true);

		// Set the UI level to material so that it knows we are at the material selection
		// level and also record the parameters of the UI for if the Material Selection UI
		// exits
		this.renovationUILevel = GameSelectionUIScript.RenovationUILevel.Renovation;
		this.roomID = roomID;
		this.showMin = showMin;
		this.currentBonusLevel = bonusLevel;
		this.workingRenovationID = workingRenovationID;
		this.consultedCollection = -1;

		// Setup the direct variables that is used when a consultation is accepted.
		this.currentDirectCollection = directCollection;
		this.currentDirectMaterial = directMaterial;
		this.currentDirectColor = directColor;
		this.type = renovationType;

		GameUIScript.S.CurrentCollectionType = (int)renovationType;
		this.collectionTitle = string.Empty;

		// Check to see if the consultation will make this the first choice for the current room renovation group
		if (ManagerScript.S.VisitingFriend && ManagerScript.S.FriendConsultationData.Consultations.Count > 0 && ManagerScript.S.FriendConsultationData.Consultations[0].Room == roomID && ManagerScript.S.FriendConsultationData.Consultations[0].Type == (int)renovationType && ManagerScript.S.FriendConsultationData.Consultations[0].Set == GameUIScript.S.CurrentSetType && ManagerScript.S.FriendConsultationData.Consultations[0].Collection >= 10000)
		{
			this.consultedCollection = Mathf.FloorToInt((float)ManagerScript.S.FriendConsultationData.Consultations[0].Collection / 10000);
		}

		switch (type)
		{
		case CollectionToolUIScript.CollectionType.furniture:
			if (!this.closing)
			{
				GameManagerScript.S.HighlightCollection(CollectionToolUIScript.CollectionType.furniture, roomID, GameUIScript.S.CurrentSetType, true);
			}
			this.SetupFurniture(directCollection);
			break;
		case CollectionToolUIScript.CollectionType.walls:
			this.SetupWalls(directCollection);
			break;
		case CollectionToolUIScript.CollectionType.floors:
			this.SetupFloors(directCollection);
			break;
		case CollectionToolUIScript.CollectionType.breakable:
			this.SetupBreakable();
			break;
		default:
			break;
		}
	}

	// SetupMaterials is used to setup the material selection for re-renovations and consultations.
	public void SetupMaterials(int index, bool onCurrentRenovation)
	{
		this.renovationUILevel = GameSelectionUIScript.RenovationUILevel.Material;

		// Setup the title of the page
		this.UpdateTitle();
		this.menuTitle.gameObject.SetActive(true);
		this.menuTitleCentered.gameObject.SetActive(false);
		if (this.collectionTitle == string.Empty)
		{
			this.collectionTitle = this.menuTitle.text;
		}

		// Record the parameters of the user
		this.onCurrentRenovation = onCurrentRenovation;
		this.currentIndex = index;
		int consultationCollectionIndex = 0;
		int consultationStaticTypeIndex = 0;
		int tempRoomSize = 0;
		float height = 0.0f;
		MetaData metaData = new MetaData();
		MetaDataType metaDataType = new MetaDataType();

		// Determine the collection size and static type (for highlighting also) so that the consultation matches
		switch (this.type)
		{
		case CollectionToolUIScript.CollectionType.furniture:
			ManagerScript.S.GetMetaData(GameManagerScript.S.Props[this.roomID][GameUIScript.S.CurrentSetType].Collections[index].FurnitureIndex, out metaData);
			ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, index, metaData.size, ref consultationCollectionIndex);
			tempRoomSize = GameManagerScript.S.CurrentPropMatsID[this.roomID][GameUIScript.S.CurrentSetType];
			break;
		case CollectionToolUIScript.CollectionType.walls:
			ManagerScript.S.GetMetaData(GameManagerScript.S.WallCollections[this.roomID][index].StructureIndex, out metaData);
			ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, index, metaData.size, ref consultationCollectionIndex);
			tempRoomSize = GameManagerScript.S.CurrentWallMatsID[this.roomID];
			if (!this.closing)
			{
				GameManagerScript.S.HighlightCollection(CollectionToolUIScript.CollectionType.walls, this.roomID, -1, true);
			}
			break;
		case CollectionToolUIScript.CollectionType.floors:
			ManagerScript.S.GetMetaData(GameManagerScript.S.FloorCollections[this.roomID][index].StructureIndex, out metaData);
			ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, index, metaData.size, ref consultationCollectionIndex);
			tempRoomSize = GameManagerScript.S.CurrentFloorMatsID[this.roomID];
			if (!this.closing)
			{
				GameManagerScript.S.HighlightCollection(CollectionToolUIScript.CollectionType.floors, this.roomID, -1, true);
			}
			break;
		default:
			break;
		}

		bool flag = false;
		int costSoft = 0;
		int costToReno = 0;
		int time = 0;
		int highlightColorIndex = -1;
		if (ManagerScript.S.VisitingFriend && ManagerScript.S.FriendConsultationData.Consultations.Count > 0 && ManagerScript.S.FriendConsultationData.Consultations[0].Room == this.roomID && ManagerScript.S.FriendConsultationData.Consultations[0].Type == (int)this.type && ManagerScript.S.FriendConsultationData.Consultations[0].Set == GameUIScript.S.CurrentSetType)
		{
			if (ManagerScript.S.FriendConsultationData.Consultations[0].Collection >= 10000)
			{
				int temp = Mathf.FloorToInt((float)ManagerScript.S.FriendConsultationData.Consultations[0].Collection / 10000f);
				highlightColorIndex = Mathf.FloorToInt(((float)ManagerScript.S.FriendConsultationData.Consultations[0].Collection - ((float)temp * 10000)) / 100f);				
			}
			else if (ManagerScript.S.FriendConsultationData.Consultations[0].Collection >= 100)
			{
				highlightColorIndex = Mathf.FloorToInt((float)ManagerScript.S.FriendConsultationData.Consultations[0].Collection / 100f);				
			}
			else
			{
				highlightColorIndex = 0;
			}
		}

		RenovationType.Size size = RenovationType.Size.Small;

		if (roomID - 1 >= 0)
		{
			size = ManagerScript.S.HouseManagerGetRoomSize(GameManagerScript.S.CurrentTemplate.RoomTypes[roomID - 1].RoomName);
		}
		else
		{
			size = metaData.size;
		}

		if (ManagerScript.S.VisitingFriend)
		{
			costSoft = ManagerScript.S.FriendConsultationData.Consultations[0].Cost;
		}
		else
		{
			ManagerScript.S.AppraiseManagerGetRenoSoftPrice(size, metaDataType.requiredIDs[0], out costSoft, out costToReno, metaData.isStaging, null);
		}
		ManagerScript.S.AppraiseManagerGetRenoTime(size, metaDataType.requiredIDs[0], out time, null);

		int consultationIndex = -1;
		if (!ManagerScript.S.VisitingFriend)
		{
			consultationIndex = ManagerScript.S.Consultations.FindIndex(x => x.Room == roomID && x.Type == (int)this.type && x.Set == GameUIScript.S.CurrentSetType);
		}
		if (metaDataType.materialTypes.Count == 1 && !returningMaterial && currentDirectMaterial == -1 && type == CollectionToolUIScript.CollectionType.furniture)	// no switching renos
		{
			// Skip the materials and go directly the colors
			this.SetupColors(index * 10000, (int)ManagerScript.S.AppraiseManagerGetRenoPrice(metaDataType.requiredIDs[0], metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]), costSoft, time, ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]), onCurrentRenovation, -1, -1);
			return;
		}
		else
		{
			this.ClearButtons();
			this.confirmButtonIndex = -1;	// no card holds the confirm button yet on this level
			
			this.confirmButton.transform.parent.SetAsLastSibling();

			if (ManagerScript.S.VisitingFriend)
			{
				this.consultationCostPanel.SetActive(false);
				this.mutualCostPanel.SetActive(false);
				this.donationCostPanel.SetActive(true);
			}
			else if (this.requestingConsultation)
			{
				this.consultationCostPanel.SetActive(true);
				this.mutualCostPanel.SetActive(false);
				this.donationCostPanel.SetActive(false);
			}
			else
			{
				this.consultationCostPanel.SetActive(false);
				this.mutualCostPanel.SetActive(true);
				this.donationCostPanel.SetActive(false);
			}
			this.characteristicsPanel.SetActive(false);

			// Update the consultation time in case the player accepts this consultation.
			if (costSoft > 0)
			{
				this.mutualCostSoftText.text = costSoft.ToString("#,#");
				this.donationSoftCostText.text = costSoft.ToString("#,#");
			}
			else
			{
				this.mutualCostSoftText.text = costSoft.ToString();
				this.donationSoftCostText.text = costSoft.ToString();
			}
			
			TimeSpan ts = TimeSpan.FromMilliseconds((ulong)(time * 1000L));

			this.mutualTimerText.text = FormatTime(ts);
			this.consultationTimerText.text = FormatTime(ts);

			string nextMetaType = string.Empty;
			int nextMetaID = -1;
			int requiredLevel = 1;
			int renoType = 0;
			for (int materialIndex = 0; materialIndex < metaDataType.materialTypes.Count; materialIndex++)
			{
				// "default" is a meta data file for a null selection. It must be at the first index is there is one.
				if (metaDataType.materialTypes[materialIndex] == string.Empty)
				{
					if (materialIndex == 0)
					{
						consultationStaticTypeIndex++;
					}
				}
				else
				{
					// Check to see if we have made more buttons than we had pre-made buttons
					if (renoType >= this.poolSize)
					{
						this.GrowButtonPool();
					}

					// Determine if the material was the clicked one
					bool highlight = false;
					if (onCurrentRenovation && tempRoomSize == materialIndex)
					{
						highlight = true;
					}
					
					// Encode the indices
					int collection = index * 10000 + materialIndex * 100;
					
					// Get the preference chart relative to the data
					RCToBCRow preferenceScores = ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[materialIndex]);
					
					// Determine the cost to perform this renovation by looking at the meta type and the number of required rooms
					RenovationType.Size tempSize = RenovationType.Size.Small;
					
					if (roomID - 1 >= 0)
					{
						tempSize = ManagerScript.S.HouseManagerGetRoomSize(GameManagerScript.S.CurrentTemplate.RoomTypes[roomID - 1].RoomName);
					}
					else
					{
						tempSize = metaData.size;
					}
					
					int costA = 0;
					if (ManagerScript.S.VisitingFriend)
					{
						costA = costSoft;
					}
					else
					{
						costA = (int)ManagerScript.S.AppraiseManagerGetRenoPrice(metaDataType.requiredIDs[0], metaData.size, metaData.renovationCapability, metaDataType.materialTypes[materialIndex]);
					}
					
					// Send this to the prefab and establish the button
					this.renoButtons[renoType].GetComponent<SelectionButtonScript>().Setup(preferenceScores.Name, collection, costA, preferenceScores, tempSize, this.type, metaDataType.requiredIDs[materialIndex], SelectionButtonScript.RenovationChoiceState.material, highlight, metaData.isStaging, this.workingRenovationID);
					height += this.renoButtons[renoType].GetComponent<LayoutElement>().minHeight;
					
					// Determine if the button should be locked based upon if a consultation has already been done or is in progress.
					int renovationFound = ManagerScript.S.Renovations.FindIndex(x => x.Type == (int)this.type && x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Set == GameUIScript.S.CurrentSetType);
					if (renovationFound > -1 && !showMin && !ManagerScript.S.VisitingFriend  && this.currentBonusLevel == -2)
					{
						int uncalculatedCollection = this.GetMaterial(ManagerScript.S.Renovations[renovationFound].Collection);
						if (uncalculatedCollection != materialIndex)
						{
							this.renoButtons[renoType].GetComponent<SelectionButtonScript>().LockButton("Currently renovating", string.Empty, true);
						}
						if (ManagerScript.S.HadEvents[renovationFound] == 1 )
						{
							GameUIScript.S.Cancel();
							GameUIScript.S.ShowRenovationEvent(renovationFound, ManagerScript.S.EventIDs[renovationFound], ManagerScript.S.EventIDs[renovationFound].Substring(0, 1) == "P" ? true : false);
							return;
						}
					}
					// Consultation count
					else if (metaDataType.requiredIDs[materialIndex] != string.Empty)
					{
						// Check to see if the user has unlocked the skill.
						nextMetaType = metaDataType.requiredIDs[materialIndex].Substring(0, 5);
						requiredLevel = int.Parse(metaDataType.requiredIDs[materialIndex].Substring(5, 3));
						nextMetaID = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(nextMetaType));
                        if (consultationIndex > -1)
                        {
                        	int individualConsultation = ManagerScript.S.Donations[consultationIndex].List.FindIndex(x => GetCollection(x) == index && GetMaterial(x) == materialIndex);
                        	if (individualConsultation > -1)
                        	{
                        		this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().IsConsultation(ManagerScript.S.Donators[consultationIndex].List[individualConsultation], consultationIndex, individualConsultation, this.currentBonusLevel > -2);
                        	}
                        }
                        if (nextMetaID == -1 && !this.showMin && !this.requestingConsultation)
                        {
                            this.renoButtons[renoType].GetComponent<Button>().interactable = false;
                            string unlockSkillCode = ManagerScript.S.Abilities[metaDataType.requiredIDs[0].Substring(0, 5) + "000"].ParentID;
                            string unlockSkillTitle = ManagerScript.S.Abilities[unlockSkillCode.Substring(0, 5) + "000"].AbilityName;
                            this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton("Need " + unlockSkillTitle + " level " + int.Parse(unlockSkillCode.Substring(5, 3)) + " unlocked", string.Empty, true);
                        }
                        else if (nextMetaID == -1 && !this.requestingConsultation)
                        {
                            this.renoButtons[renoType].GetComponent<Button>().interactable = false;
                            string unlockSkillCode = ManagerScript.S.Abilities[metaDataType.requiredIDs[0].Substring(0, 5) + "000"].ParentID;
                            string unlockSkillTitle = ManagerScript.S.Abilities[unlockSkillCode.Substring(0, 5) + "000"].AbilityName;
                            this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton("Need " + unlockSkillTitle + " level " + int.Parse(unlockSkillCode.Substring(5, 3)) + " unlocked", string.Empty, true);
                        }
                        else
                        {
                        	int levelAchieved = 0;
                        	if (nextMetaID > -1)
							{
								levelAchieved = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));
							}
							
							if ((levelAchieved >= requiredLevel && currentBonusLevel == -2) || (currentBonusLevel > -1 && currentBonusLevel == requiredLevel) || (currentBonusLevel == 0 && currentDirectMaterial == materialIndex) || (currentBonusLevel == -1) || this.requestingConsultation)
							{
								// Check to see if the method being shown is the same as the consulted material AND there is one
								if (highlightColorIndex > -1 && highlightColorIndex == materialIndex)
								{
									this.renoButtons[renoType].GetComponent<Button>().interactable = true;
								}
								// Check to see if nothing was consulted
								else if (highlightColorIndex == -1)
								{
									this.renoButtons[renoType].GetComponent<Button>().interactable = true;
								}
								else
								{
									this.renoButtons[renoType].GetComponent<Button>().interactable = false;
									this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[materialIndex], false);
								}
							}
							else
							{
								this.renoButtons[renoType].GetComponent<Button>().interactable = false;
								if (currentBonusLevel == -2)
								{
                                    this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[materialIndex], true);
                                }
								else
								{
                                    this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[materialIndex], false);
								}
							}
                        }
                    }

					// Update information tab
					// Set the costs and time for the renovation, but only if the product has a preference requirement to be followed.
					if (!flag)
					{
						if (metaDataType.requiredIDs[materialIndex] != string.Empty)
						{
							this.consultationSoftCost = costSoft;
							this.consultationTimer = time;
							// Determine the required level to be displayed in the mutual version
							nextMetaType = metaDataType.requiredIDs[materialIndex].Substring(0, 5);
							nextMetaID = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(nextMetaType));
							if (nextMetaID > -1)
							{
								int requiredLevelValue = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));
								this.mutualCostLevelText.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " " + requiredLevelValue;
							}
							else
							{
								// Give the default of lvl 0 (absurd)
								this.mutualCostLevelText.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " 0";
							}
							flag = true;
						}
					}

					// Only update button count if a button should be shown. Otherwise hide it
					if (requiredLevel > 0)
					{
						renoType++;
					}
					else
					{
						this.renoButtons[renoType].SetActive(false);
					}
				}
			}
			
			if (nextMetaID > -1)
			{
				this.mutualExpNeededText.text = "Spend " + ManagerScript.S.NextLevel[nextMetaID].ToString("#,#") + " to Level Up!";
			}
			else
			{
				this.mutualExpNeededText.text = "Skill tree is still locked!";
			}
			
			this.ResizeRenoButtons(renoType, height);
        }

		if (metaDataType.requiredIDs.Count == 1 || currentDirectMaterial > -1)
		{
			if (returningMaterial)
			{
				currentDirectCollection = -1;
				currentDirectMaterial = -1;
				currentDirectColor = -1;

				if (closing)
				{
					this.SetupRenovation(roomID, showMin, currentDirectCollection, currentDirectMaterial, currentDirectColor, currentBonusLevel, -1, type);
				}
				else
				{
					this.SetupRenovation(GameUIScript.S.CurrentRoom, showMin, currentDirectCollection, currentDirectMaterial, currentDirectColor, currentBonusLevel, -1, type);
				}
				returningMaterial = false;

			}
			else if (currentDirectMaterial > -1)
			{
				renoButtons[currentDirectMaterial - consultationStaticTypeIndex].GetComponent<SelectionButtonScript>().ClickButton();
			}
		}
		else
		{
			if (returningMaterial)
			{
				returningMaterial = false;
			}
		}
	}

	// MethodName: SetupColors
	// Method Description: The next setup from the material screen options. It gets all of the colors of the current renovation.
	public void SetupColors(int index, int cost, int softCost, int timer, RCToBCRow data, bool onCurrentRenovation, int consultationIndex, int consultationCollectionIndex)
	{
        this.menuTitle.gameObject.SetActive(true);
        this.menuTitleCentered.gameObject.SetActive(false);
        this.mutualCostPanel.SetActive(true);
		this.renovationUILevel = GameSelectionUIScript.RenovationUILevel.Color;
		this.currentType = (int) type;
		int consultationCost = cost;
		int x = Mathf.FloorToInt(index / 10000f);
		int y = Mathf.FloorToInt((index - (x * 10000)) / 100f);
		this.consultationMaterial = index;
		int placement = 0;

		MetaData metaData = new MetaData();
		MetaDataType metaDataType = new MetaDataType();

		// Determine the size and get the index
		switch (this.type)
		{
		case CollectionToolUIScript.CollectionType.furniture:
			ManagerScript.S.GetMetaData(GameManagerScript.S.Props[this.roomID][GameUIScript.S.CurrentSetType].Collections[x].FurnitureIndex, out metaData);
			ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, x, metaData.size, ref placement);
			break;
		case CollectionToolUIScript.CollectionType.walls:
			ManagerScript.S.GetMetaData(GameManagerScript.S.WallCollections[this.roomID][x].StructureIndex, out metaData);
			ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, x, metaData.size, ref placement);
			break;
		case CollectionToolUIScript.CollectionType.floors:
			ManagerScript.S.GetMetaData(GameManagerScript.S.FloorCollections[this.roomID][x].StructureIndex, out metaData);
			ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, x, metaData.size, ref placement);
			break;
		default:
			break;
		}
		// find the button at the same time and remove their subcmponent object of scrolling objects that are no longer selected.
		if (this.lastConfirmButtonIndex > -1)
		{
			this.confirmButtonAnimating = true;
			this.switchingMaterialCards = true;
			this.renoButtons[this.lastConfirmButtonIndex - 1].GetComponent<SelectionButtonScript>().ReturnButtonFromColorState();
			this.confirmButton.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
			{
				this.confirmButtonAnimating = false;
				GameUIScript.S.ResetConfirmButton();
			});
		}
		else
		{
			this.confirmButtonAnimating = true;
			this.switchingMaterialCards = false;
			this.confirmButton.transform.parent.SetSiblingIndex(this.confirmButtonIndex);
			this.confirmButton.transform.parent.gameObject.SetActive(true);
			this.confirmRenoButton.interactable = false;
			this.confirmRushButton.interactable = false;
			this.confirmConsultationButton.interactable = false;
			this.confirmDonationButton.interactable = false;
			this.confirmCollectButton.interactable = false;
			this.confirmButton.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate
			{
				this.confirmButtonAnimating = false;
				this.confirmRenoButton.interactable = true;
				this.confirmRushButton.interactable = true;
				this.confirmConsultationButton.interactable = true;
				this.confirmDonationButton.interactable = true;
				this.confirmCollectButton.interactable = true;
			});
		}

		foreach (GameObject obj in this.renoButtons)
		{
			if (obj.activeSelf)
			{
				obj.GetComponent<SelectionButtonScript>().ClearSwatches();
			}
		}

		if (consultationIndex > -1)
		{
			consultationCost = Mathf.RoundToInt((float) cost * 0.5f);
		}

		if (this.currentBonusLevel > -2)
		{
			consultationCost = Mathf.RoundToInt((float) consultationCost * 0.5f);
		}

		// Set the material arrays and the buttons that need to be consulted			

		RenovationType.Size size = RenovationType.Size.Small;

		if (roomID - 1 >= 0)
		{
			size = ManagerScript.S.HouseManagerGetRoomSize(GameManagerScript.S.CurrentTemplate.RoomTypes[roomID - 1].RoomName);
		}
		else
		{
			size = metaData.size;
		}
		// Set the main Button variables. I grab the metadatatype's required ID from the class which will either be
		// the colorIDs array or the requiredIDs array, we are interested in the colorIDs as they are the things
		// that are actually the requiredID for a renovation that isn't a NULL value.
		if (!this.requestingConsultation)
		{
			this.renoButtons[this.confirmButtonIndex - 1].transform.GetComponent<SelectionButtonScript>().Setup(metaDataType.colorIDs[y][0], index, consultationCost, data, size, this.type, metaDataType.requiredIDs[y], SelectionButtonScript.RenovationChoiceState.color, false, metaData.isStaging, workingRenovationID, this.currentBonusLevel > -2);
			if (consultationIndex > -1)
			{
				this.renoButtons[this.confirmButtonIndex - 1].transform.GetComponent<SelectionButtonScript>().IsConsultation(ManagerScript.S.Donators[consultationIndex].List[consultationCollectionIndex], consultationIndex, consultationCollectionIndex, this.currentBonusLevel > -2);
			}
			
			// Go through and have each element pick which texture it should be.
			GameObject firstToggle = null;
			for (int mc = 0; mc < metaDataType.colorIDs[y].Count; mc++)
			{
				int inserted = index + mc;
				// Create the new button
				GameObject toggle = GameObject.Instantiate(Resources.Load<GameObject>("UI/ColorSwatchButton")) as GameObject;				
				this.renoButtons[this.confirmButtonIndex - 1].GetComponent<SelectionButtonScript>().AddSwatch(toggle, inserted, metaDataType.requiredIDs[y], metaData.isStaging, data);
				if (firstToggle == null)
				{
					firstToggle = toggle;
				}
			}
			
			firstToggle.GetComponent<Toggle>().isOn = true;
		}

		if (consultationCost > 0)
		{
			string castCost = string.Empty;
			int computer = Mathf.RoundToInt(consultationCost);
			
			if (computer > 1000000)
			{
				castCost = ((float) computer / 1000000f).ToString("F1") + "m";
			}
			else if (computer > 1000)
			{
				castCost = ((float) computer / 1000f).ToString("F1") + "k";
				Debug.Log((float) computer / 1000f);
			}
			else
			{
				castCost = computer.ToString();
			}
			
			this.consultationCost = computer;
			this.capitalText.text = castCost;
			this.consultationCostText.text = castCost;
		}
		else
		{
			this.capitalText.text = "0";
			this.consultationCostText.text = "0";
		}

		// Set the constant values for costs and times
		string castSoftCost = string.Empty;
		if (softCost > 1000000)
		{
			castSoftCost = ((float) softCost / 1000000f).ToString("F1") + "m";
		}
		else if (softCost > 1000)
		{
			castSoftCost = ((float) softCost / 1000f).ToString("F1") + "k";
		}
		else
		{
			castSoftCost = softCost.ToString();
		}

		this.sweatText.text = castSoftCost;
		if (ManagerScript.S.VisitingFriend)
		{
			this.donationCostText.text = castSoftCost;
			this.confirmRenoPanel.SetActive(false);
			this.confirmRushPanel.SetActive(false);
			this.confirmConsultationPanel.SetActive(false);
			this.confirmDonationPanel.SetActive(true);
			this.confirmCollectPanel.SetActive(false);
		}
		else if (this.requestingConsultation)
		{
			this.confirmRenoPanel.SetActive(false);
			this.confirmRushPanel.SetActive(false);
			this.confirmConsultationPanel.SetActive(true);
			this.confirmDonationPanel.SetActive(false);
			this.confirmCollectPanel.SetActive(false);
		}
		else
		{
			int renovationFound = ManagerScript.S.Renovations.FindIndex(_x => _x.Type == (int)this.type && _x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && _x.House == ManagerScript.S.CurrentHouseID && _x.Room == roomID && _x.Set == GameUIScript.S.CurrentSetType);
			if (renovationFound == -1)
			{
				if (ManagerScript.S.ConsultedRenovation.Type == (int)this.type && ManagerScript.S.ConsultedRenovation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.ConsultedRenovation.House == ManagerScript.S.CurrentHouseID && ManagerScript.S.ConsultedRenovation.Room == this.roomID && ManagerScript.S.ConsultedRenovation.Set == GameUIScript.S.CurrentSetType)
				{
					this.UpdateConfirmButton(-1);
				}
				else
				{
					this.confirmRenoPanel.SetActive(true);
					this.confirmRushPanel.SetActive(false);
					this.confirmConsultationPanel.SetActive(false);
					this.confirmDonationPanel.SetActive(false);
					this.confirmCollectPanel.SetActive(false);
				}
			}
			else
			{
				this.UpdateConfirmButton(renovationFound);
			}
		}
	}

	// SetupFurniture is used at the beginning of the renovation process where all the renovations are asked.
	public void SetupFurniture(int directCollection)
	{
		int renoType = 0;
		float height = 0.0f;
		int collectionIndex = GameManagerScript.S.CurrentFurnitureCollectionSets[this.roomID][GameUIScript.S.CurrentSetType];
		int availableFurnitureCollections = GameManagerScript.S.Props[this.roomID][GameUIScript.S.CurrentSetType].Collections.Count;
		List<FurnitureCollection> collections = GameManagerScript.S.Props[this.roomID][GameUIScript.S.CurrentSetType].Collections;
		
		// Check to determine if the selection is regarding construction or staging composition.
		bool foundComposit = false;
		for (int i = 0; i < collections.Count; i++)
		{
			FurnitureCollection collection = collections[i];
			MetaData metaData;
			ManagerScript.S.GetMetaData(collection.FurnitureIndex, out metaData);
			
			// Default is the lack of meta data. Cannot obtain it.
			if (metaData.requiredUnlockedID != string.Empty)
			{
				// Prepare the lights for set rendering
				// Collection Name will not be staging/construction at first but instead the material being specialized.
				// Material specialization is only a single level deep.
				// Check to set the label being constructed.
				this.isConstruction = !metaData.isStaging;
				if (metaData.isStaging)
				{
					if (this.currentStagingCollection == -1)
					{
						directCollection = i;
						currentDirectCollection = i;
						if (collections[i].FurnitureIndex == string.Empty || collections[i].CollectionName.ToLower() == "dilapidated")
						{
							directCollection++;
							currentDirectCollection++;
						}
					}
					else
					{
						if (collections[currentStagingCollection].FurnitureIndex == string.Empty || collections[currentStagingCollection].CollectionName.ToLower() == "dilapidated")
						{
							this.currentStagingCollection++;
						}
						directCollection = currentStagingCollection;
						currentDirectCollection = currentStagingCollection;
					}
				}
				if (this.isConstruction)
				{
					this.renovationTab.transform.SetSiblingIndex(4);
					this.stagingTab.transform.SetSiblingIndex(2);
				}
				else
				{
					this.renovationTab.transform.SetSiblingIndex(2);
					this.stagingTab.transform.SetSiblingIndex(4);
				}
				break;
			}
		}
		
		// Check to see the current status of these renovations to determine what should be shown.
		this.DisplayCharacteristics();
		this.ClearButtons();
		
		// If you are a friend:
		// You are allowed to perform consultations. NOTE: Consultations remain PER room.
		// Should block friend as well from performing a consultation if there is an ongoing consultation.
		// Things can be improved after a few steps of checking if one consultation do not show a renovation application.
		// But if one is already be performed it is possible that you may have improved.
		if (ManagerScript.S.VisitingFriend)
		{
			int consultation = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == this.roomID && x.Type == (int) CollectionToolUIScript.CollectionType.furniture && x.Set == GameUIScript.S.CurrentSetType);
			int escrow = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == this.roomID && x.Consultation.Type == (int)CollectionToolUIScript.CollectionType.furniture && x.Consultation.Set == GameUIScript.S.CurrentSetType);
			if (consultation == -1 || escrow > -1)
			{
				this.returning = true;
				this.SetupInitialSelection(this.roomID, this.isConsulting, this.isConstruction);
				return;
			}
		}
		
		if (this.isConsulting)
		{
			this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().Setup(CollectionToolUIScript.CollectionType.furniture, true);
			height += this.renoButtons[renoType].GetComponent<LayoutElement>().minHeight;
			int consultationFound = ManagerScript.S.Consultations.FindIndex(x => x.Room == roomID && x.Type == (int)CollectionToolUIScript.CollectionType.furniture && x.Set == GameUIScript.S.CurrentSetType);
			if (ManagerScript.S.SettingConsultation)
			{				
				this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton("Processing previous consultation", string.Empty, true);
			}
			else if (consultationFound > -1)
			{
				this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton("Currently awaiting consultation", string.Empty, true);
			}
			else if (ManagerScript.S.Consultations.Count == ManagerScript.S.Deadlines.Count)
			{
				this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton("Too many pending consultations", string.Empty, true);
			}
			renoType++;
		}
		else
		{
			int adjacencyPlaceholder = 0;
			for (int i = 0; i < collections.Count; i++)
			{
				// Check to see if we have made more buttons than we had pre-made buttons
				if (renoType >= this.poolSize)
				{
					GrowButtonPool();
				}
				
				// Determine the whether the renovation is asking for a specific renovation.					
				if (collections[i].FurnitureIndex == string.Empty || collections[i].CollectionName.ToLower() == "dilapidated")
				{
					availableFurnitureCollections--;
					Debug.LogWarning("Skipping furniture with index " + collections[i].FurnitureIndex + " currentStagingCollection: " + currentStagingCollection + " == " + i + " chosen collection name: " + collections[i].CollectionName.ToLower());
				}
				else
				{
					if (this.currentDirectCollection > -1)
					{
						i = this.currentDirectCollection;
					}
					// Determine if the renovation clicked onmatches the current renovation.
					bool onCurrentRenovation = false;
					MetaData metaData;
					ManagerScript.S.GetMetaData(collections[i].FurnitureIndex, out metaData);
					MetaDataType metaDataType;
					ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, i + adjacencyPlaceholder, metaData.size, ref adjacencyPlaceholder);

					if (collectionIndex == i)
					{
						onCurrentRenovation = true;
					}
					
					// Prepare the number of required skills to unlock the other options
					bool showFirstMaterialLevel = false;
					int requiredLevel = 0;
					int nextMetaID = -1;
					string nextMetaType = string.Empty;
					string skillTitle = string.Empty;
					if (metaDataType.requiredIDs[0] != string.Empty)
					{
						showFirstMaterialLevel = true;
                        nextMetaType = metaDataType.requiredIDs[0].Substring(0, 5);
                        requiredLevel = int.Parse(metaDataType.requiredIDs[0].Substring(5, 3));
                        nextMetaID = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(nextMetaType));								
						skillTitle = ManagerScript.S.Abilities[nextMetaType + "000"].AbilityName;
					}
					else
					{
						continue;
					}
					
					// Go straight to the materials if only one collection is available or one was requested directly
					if (availableFurnitureCollections == 1 || directCollection > -1)
					{
						if (this.returning)
						{
							this.MakeInitialSelection(this.type, GameUIScript.S.CurrentSetType);
						}
						else
						{
							GameUIScript.S.SelectionTitle(skillTitle, true);
							if (directCollection > -1)
							{
								this.SetupMaterials(directCollection, onCurrentRenovation);
							}
							else
							{
								this.SetupMaterials(i, onCurrentRenovation);
							}
						}
						return;
					}
					// If more than one renovation instance is available... then proceed to unlock the more significant menu.
					
					// Determine the cost to perform this renovation by looking at the meta type and the number of required rooms
					RenovationType.Size size = RenovationType.Size.Small;
					
					if (roomID - 1 >= 0)
					{
						size = ManagerScript.S.HouseManagerGetRoomSize(GameManagerScript.S.CurrentTemplate.RoomTypes[roomID - 1].RoomName);
					}
					else
					{
						size = metaData.size;
					}
					
					int costAFurniture = 0;
					if (!foundComposit)
					{
						int costToReno = 0;
						if (ManagerScript.S.VisitingFriend)
						{
							costAFurniture = ManagerScript.S.FriendConsultationData.Consultations[0].Cost;
						}
						else
						{
							ManagerScript.S.AppraiseManagerGetRenoSoftPrice(size, metaDataType.requiredIDs[0], out costAFurniture, out costToReno, metaData.isStaging, null);
						}
						int consultationTime = 0;
						ManagerScript.S.AppraiseManagerGetRenoTime(size, metaDataType.requiredIDs[0], out consultationTime, null);
						
						// Update this objects consultation cost
						this.consultationSoftCost = costAFurniture;
						this.consultationTimer = consultationTime;
						
						// Update the first PLACEHOLDER menu
						if (nextMetaID > -1)
						{
							int requiredLevelValue = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));
							this.mutualCostLevelText.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " " + requiredLevelValue;
						}
						else
						{
							// Give the default of lvl 0 (absurd)
							this.mutualCostLevelText.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " 0";
						}
						
						if (costAFurniture > 0)
						{
							this.mutualCostSoftText.text = costAFurniture.ToString("#,#");
							this.donationSoftCostText.text = costAFurniture.ToString("#,#");
						}
						else
						{
							this.mutualCostSoftText.text = costAFurniture.ToString();
							this.donationSoftCostText.text = costAFurniture.ToString();
						}
						
						TimeSpan ts = TimeSpan.FromMilliseconds((ulong)(consultationTime * 1000L));
						this.mutualTimerText.text = FormatTime(ts);
						this.consultationTimerText.text = FormatTime(ts);
						foundComposit = true;
					}
                    
					// Prepare the cost values
					int costA = 0;
					if (ManagerScript.S.VisitingFriend)
					{
						costA = costAFurniture;
					}
					else
					{
						costA = (int)ManagerScript.S.AppraiseManagerGetRenoPrice(metaDataType.requiredIDs[0], metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]);
					}
					
					// Send this to the prefab and establish the button
					this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().Setup(collections[i].CollectionName, i * 10000, costA, ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]), size, CollectionToolUIScript.CollectionType.furniture, metaDataType.requiredIDs[0], SelectionButtonScript.RenovationChoiceState.tech, onCurrentRenovation, metaData.isStaging, workingRenovationID);
					height += this.renoButtons[renoType].GetComponent<LayoutElement>().minHeight;
					
					// Determine if the button should be locked based upon if a consultation has already been done or is in progress.
					int consultationCollectionIndex = -1;
					int consultationFound = ManagerScript.S.Consultations.FindIndex(x => x.Room == roomID && x.Type == (int)CollectionToolUIScript.CollectionType.furniture && x.Set == GameUIScript.S.CurrentSetType);
					if (consultationFound > -1)
					{
						consultationCollectionIndex = ManagerScript.S.Donations[consultationFound].List.FindIndex(x => GetCollection(x) == i);
					}
					bool otherRenovationExists = false;
					int renovationFound = ManagerScript.S.Renovations.FindIndex(x => x.Type == (int)CollectionToolUIScript.CollectionType.furniture && x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Set == GameUIScript.S.CurrentSetType);
					if (renovationFound > -1 && !showMin && !ManagerScript.S.VisitingFriend && this.currentBonusLevel == -2)
					{
						int uncalculatedCollection = this.GetCollection(ManagerScript.S.Renovations[renovationFound].Collection);
						if (uncalculatedCollection != i)
						{
							otherRenovationExists = true;
							this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton("Currently renovating", string.Empty, true);
						}
						if (ManagerScript.S.HadEvents[renovationFound] == 1)
						{
							// Show the renovation event (isn't always manged)
							GameUIScript.S.Cancel();
							GameUIScript.S.ShowRenovationEvent(renovationFound, ManagerScript.S.EventIDs[renovationFound], ManagerScript.S.EventIDs[renovationFound].Substring(0, 1) == "P" ? true : false);
							return;
						}
					}
					
					// Consultation count
					if (showFirstMaterialLevel)
					{
						if (nextMetaID == -1 && !this.requestingConsultation)
						{
							this.renoButtons[renoType].transform.GetComponent<Button>().interactable = false;
							string unlockBranchID = metaDataType.requiredIDs[0].Substring(0, 5) + "000";
							string unlockSkillCode = ManagerScript.S.Abilities[unlockBranchID].ParentID;
							string unlockSkillTitle = ManagerScript.S.Abilities[unlockSkillCode.Substring(0, 5) + "000"].AbilityName;
							this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton("Need " + unlockSkillTitle + " level " + int.Parse(unlockSkillCode.Substring(5, 3)) + " unlocked", string.Empty, true);
						}
						else
						{
							// Check to see if they have the advancement
							int levelAchieved = 0;
							if (nextMetaID > -1)
							{
								levelAchieved = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));	
							}
							
							if ((levelAchieved >= requiredLevel && this.currentBonusLevel == -2) || (this.currentBonusLevel > -1 && this.currentBonusLevel == requiredLevel) || (this.currentBonusLevel == -1) || this.requestingConsultation)
							{
								// Check to see if this collection matches the one that was requested if one exists
								// if it doesn't exist then continue forward
								// if it does exist then check to see if it is not a match for the one consulted.
								if (consultedCollection > -1 && consultedCollection == i)
								{
									this.renoButtons[renoType].GetComponent<Button>().interactable = true;
								}
								// Check to see if no consultations are active.
								else if (!otherRenovationExists && this.consultedCollection == -1)
								{
									this.renoButtons[renoType].GetComponent<Button>().interactable = true;
								}
								else
								{
									this.renoButtons[renoType].GetComponent<Button>().interactable = false;
									if (!otherRenovationExists)
									{
										this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], false);
									}
								}
							}
							else
							{
								if (consultationCollectionIndex > -1 || this.requestingConsultation)
								{
									// Consultation is open.
									this.renoButtons[renoType].GetComponent<Button>().interactable = true;
								}
								else
								{
									this.renoButtons[renoType].GetComponent<Button>().interactable = false;
									if (currentBonusLevel == -2)
									{
                                        this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], true);
                                    }
									else
									{
                                        this.renoButtons[renoType].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], false);
									}
								}
							}
						}
					}
					else
					{
						renoType--;
					}
					renoType++;
				}
			}
		}
		// Setup the title to show the most recent item that has a renovation group.
		title = string.Empty;
		if (collections.Count > 0)
		{
			MetaData getLowestRequirement;
			ManagerScript.S.GetMetaData(collections[0].FurnitureIndex, out getLowestRequirement);
			if (getLowestRequirement.requiredUnlockedID != string.Empty)
			{
				string getBranchID = getLowestRequirement.requiredUnlockedID.Substring(0, 5);
				title = ManagerScript.S.Abilities[getBranchID + "000"].AbilityName;	
			}
		}
		this.UpdateTitle();
		
		this.ResizeRenoButtons(renoType, height);
	}

	// SetupWalls is used to setup a new renovation/staging for walls
	public void SetupWalls(int directCollection)
	{
        this.isConstruction = true;
		this.DisplayCharacteristics();
		this.collectionTitle = string.Empty;

		if ((this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Material) || (this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Color))
		{
			this.confirmStyleUIScript.Cancel();
		}

		int tProperties = 0;
		float height = 0.0f;
		int counter = GameManagerScript.S.CurrentWallCollectionSets[this.roomID];
		List<StructureCollection> collections = GameManagerScript.S.WallCollections[this.roomID];
		Sprite sprite = null;

		// Just like in the furniture section, if the user has a consultation then we instead show
		// the option directly while leaving the user with the return ability.
		this.ClearButtons();

		// Wall and floor rooms are softline constructions. This means all wall and floor materials are on the
		// "Renovations" tab in the corner.
		this.renovationTab.transform.SetSiblingIndex(4);
		this.stagingTab.transform.SetSiblingIndex(2);
		
		// If you are a friend:
		// You are allowed to perform consultations. NOTE: Consultations remain PER room.
		// Should block friend as well from performing a consultation if there is an ongoing consultation.
		// Things can be improved after a few steps of checking if one consultation do not show a renovation application.
		// But if one is already be performed it is possible that you may have improved.
		if (ManagerScript.S.VisitingFriend)
		{
			int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == this.roomID && x.Type == (int) CollectionToolUIScript.CollectionType.walls && x.Set == GameUIScript.S.CurrentSetType);
			int escrow = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == this.roomID && x.Consultation.Type == (int)CollectionToolUIScript.CollectionType.walls && x.Consultation.Set == GameUIScript.S.CurrentSetType);
			if (consultationFound == -1 || escrow > -1)
			{
				this.returning = true;
				this.SetupInitialSelection(this.roomID, this.isConsulting, this.isConstruction);
				return;
			}
		}
		
		// Determine if this is a consultation
		if (this.isConsulting)
		{
			this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().Setup(CollectionToolUIScript.CollectionType.walls, false);
			height += this.renoButtons[tProperties].GetComponent<LayoutElement>().minHeight;
			int consultationFound = ManagerScript.S.Consultations.FindIndex(x => x.Room == GameUIScript.S.CurrentRoom && x.Type == (int)CollectionToolUIScript.CollectionType.walls && x.Set == GameUIScript.S.CurrentSetType);
			if (ManagerScript.S.SettingConsultation)
			{				
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Processing previous consultation", string.Empty, true);
			}
			else if (consultationFound > -1)
			{
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Currently awaiting consultation", string.Empty, true);
			}
			else if (ManagerScript.S.Consultations.Count == ManagerScript.S.Deadlines.Count)
			{
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Too many pending consultations", string.Empty, true);
			}
			tProperties++;
		}
		else
		{
			int adjacencyPlaceholder = 0;
			for (int i = 0; i < collections.Count; i++)
			{
				// Check to see if we have made more buttons than we had pre-made buttons
				if (tProperties >= this.poolSize)
				{
					GrowButtonPool();
				}
				if (collections[i].StructureIndex != string.Empty)
				{
					// Determine if the renovation clicked onmatches the current renovation.
					bool onCurrentRenovation = false;
					MetaData metaData;
					ManagerScript.S.GetMetaData(collections[i].StructureIndex, out metaData);

					MetaDataType metaDataType;
					ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, i+adjacencyPlaceholder, metaData.size, ref adjacencyPlaceholder);

					// Check to see if this matches the previous renovation0
					if (counter == i)
					{
						onCurrentRenovation = true;
					}
					
					// Prepare the number of required skills to unlock the other options
					// This is set to false since not all walls require a skill
					bool showFirstMaterialLevel = false;
					int nextMetaID = -1;
					int requiredLevel = 1;
					string nextMetaType = string.Empty;
					string skillTitle = string.Empty;
					if (metaDataType.requiredIDs[0] != string.Empty)
					{
						showFirstMaterialLevel = true;
                        nextMetaType = metaDataType.requiredIDs[0].Substring(0, 5);
                        requiredLevel = int.Parse(metaDataType.requiredIDs[0].Substring(5, 3));
                        nextMetaID = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(nextMetaType));								
						skillTitle = ManagerScript.S.Abilities[nextMetaType + "000"].AbilityName;
						if (sprite == null)
						{
							ManagerScript.S.GetTechTreeIcons(nextMetaType, out sprite);
						}
					}
					
					if (collections.Count == 1 || directCollection > -1)
					{
						if (this.returning)
						{
							this.MakeInitialSelection(this.type, GameUIScript.S.CurrentSetType);
						}
						else
						{
							GameUIScript.S.SelectionTitle(skillTitle, true);
							if (directCollection > -1)
							{
								this.SetupMaterials(directCollection, onCurrentRenovation);
							}
							else
							{
								this.SetupMaterials(i, onCurrentRenovation);
							}
						}
						return;
					}
					this.renoButtons[tProperties].GetComponent<SelectionButtonScript>().Setup(collections[i].CollectionName, i * 10000, (int) ManagerScript.S.AppraiseManagerGetRenoPrice(metaDataType.requiredIDs[0], metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]), ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]), metaData.size, CollectionToolUIScript.CollectionType.walls, metaDataType.requiredIDs[0], SelectionButtonScript.RenovationChoiceState.tech, onCurrentRenovation, false, workingRenovationID);
					height += this.renoButtons[tProperties].GetComponent<LayoutElement>().minHeight;
					int renovationFound = ManagerScript.S.Renovations.FindIndex(x => x.Type == (int)CollectionToolUIScript.CollectionType.walls && x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID);
					if (renovationFound > -1 && !showMin && !ManagerScript.S.VisitingFriend && this.currentBonusLevel == -2)
					{
						int uncalculatedCollection = this.GetCollection(ManagerScript.S.Renovations[renovationFound].Collection);
						if (uncalculatedCollection != i)
						{
							this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Currently renovating", string.Empty, true);
						}
						if (ManagerScript.S.HadEvents[renovationFound] == 1 )
						{
							// Show the renovation event (isn't always manged)
							GameUIScript.S.Cancel();
							GameUIScript.S.ShowRenovationEvent(renovationFound, ManagerScript.S.EventIDs[renovationFound], ManagerScript.S.EventIDs[renovationFound].Substring(0, 1) == "P" ? true : false);
							return;
						}
					}
					
					int consultationIndex = -1;
					int consultationCollectionIndex = -1;
					if (!ManagerScript.S.VisitingFriend)
					{
						consultationIndex = ManagerScript.S.Consultations.FindIndex(x => x.Room == GameUIScript.S.CurrentRoom && x.Type == (int)CollectionToolUIScript.CollectionType.walls && x.Set == GameUIScript.S.CurrentSetType);
					}
					if (consultationIndex > -1)
					{
						consultationCollectionIndex = ManagerScript.S.Donations[consultationIndex].List.FindIndex(x => GetCollection(x) == i);
					}
					
					// Consultation count
					if (showFirstMaterialLevel)
					{
						if (nextMetaID == -1 && !this.requestingConsultation)
						{
							this.renoButtons[tProperties].transform.GetComponent<Button>().interactable = false;
							string unlockSkillCode = ManagerScript.S.Abilities[metaDataType.requiredIDs[0].Substring(0, 5) + "000"].ParentID;
							string unlockSkillTitle = ManagerScript.S.Abilities[unlockSkillCode.Substring(0, 5) + "000"].AbilityName;
							this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Need " + unlockSkillTitle + " level " + int.Parse(unlockSkillCode.Substring(5, 3)) + " unlocked", string.Empty, true);
						}
						else 
						{
							// Check to see if they have the advancement
							int levelAchieved = 0;
							if (nextMetaID > -1)
							{
								levelAchieved = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));
							}

							if ((levelAchieved >= requiredLevel && this.currentBonusLevel == -2) || (this.currentBonusLevel > -1 && this.currentBonusLevel == requiredLevel) || (this.currentBonusLevel == -1) || this.requestingConsultation)
							{
								// Check to see if this collection matches the one that was requested if one exists
								// if it doesn't exist then continue forward
								// if it does exist then check to see if it is not a match for the one consulted.
								if (this.consultedCollection > -1 && this.consultedCollection == i)
								{
									this.renoButtons[tProperties].GetComponent<Button>().interactable = true;
								}
								else if (this.consultedCollection == -1)
								{
									this.renoButtons[tProperties].GetComponent<Button>().interactable = true;
								}
								else
								{
									this.renoButtons[tProperties].GetComponent<Button>().interactable = false;
									this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], false);
								}
							}
							else
							{
								if (consultationCollectionIndex > -1 || this.requestingConsultation)
								{
									// Consultation is open.
									this.renoButtons[tProperties].GetComponent<Button>().interactable = true;
								}
								else
								{
									this.renoButtons[tProperties].GetComponent<Button>().interactable = false;
									if (currentBonusLevel == -2)
									{
                                        this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], true);
                                    }
									else
									{
                                        this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], false);
									}
								}
							}
						}
					}
					else
					{
						tProperties--;
					}
					tProperties++;
				}
			}
		}

		// Setup the title to show the most recent item that has a renovation group.
		title = string.Empty;
		if (collections.Count > 0)
		{
			MetaData getLowestRequirement;
			ManagerScript.S.GetMetaData(collections[0].StructureIndex, out getLowestRequirement);
			if (getLowestRequirement.requiredUnlockedID != string.Empty)
			{
				string getBranchID = getLowestRequirement.requiredUnlockedID.Substring(0, 5);
				title = ManagerScript.S.Abilities[getBranchID + "000"].AbilityName;
			}
		}
		this.UpdateTitle();

		this.ResizeRenoButtons(tProperties, height);
	}

	// SetupFloors is used to setup a new renovation/staging for floors
	public void SetupFloors(int directCollection)
	{
		this.renovationUILevel = GameSelectionUIScript.RenovationUILevel.Renovation;
        this.isConstruction = true;
		this.DisplayCharacteristics();
		this.collectionTitle = string.Empty;

		int tProperties = 0;
		float height = 0;
		int counter = GameManagerScript.S.CurrentFloorCollectionSets[this.roomID];
		List<StructureCollection> collections = GameManagerScript.S.FloorCollections[this.roomID];
		Sprite sprite = null;

		// Just like in the furniture section, if the user has a consultation then we instead show
		// the option directly while leaving the user with the return ability.
		this.ClearButtons();

		// Wall and floor rooms are softline constructions. This means all wall and floor materials are on the
		// "Renovations" tab in the corner.
		this.renovationTab.transform.SetSiblingIndex(4);
		this.stagingTab.transform.SetSiblingIndex(2);
		
		// If you are a friend:
		// You are allowed to perform consultations. NOTE: Consultations remain PER room.
		// Should block friend as well from performing a consultation if there is an ongoing consultation.
		// Things can be improved after a few steps of checking if one consultation do not show a renovation application.
		// But if one is already be performed it is possible that you may have improved.
		if (ManagerScript.S.VisitingFriend)
		{
			int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == this.roomID && x.Type == (int) CollectionToolUIScript.CollectionType.floors && x.Set == GameUIScript.S.CurrentSetType);
			int escrow = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == this.roomID && x.Consultation.Type == (int)CollectionToolUIScript.CollectionType.floors && x.Consultation.Set == GameUIScript.S.CurrentSetType);
			if (consultationFound == -1 || escrow > -1)
			{
				this.returning = true;
				this.SetupInitialSelection(this.roomID, this.isConsulting, this.isConstruction);
				return;
			}
		}
		
		// Determine if this is a consultation
		if (this.isConsulting)
		{
			this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().Setup(CollectionToolUIScript.CollectionType.floors, false);
			height += this.renoButtons[tProperties].GetComponent<LayoutElement>().minHeight;
			int consultationFound = ManagerScript.S.Consultations.FindIndex(x => x.Room == GameUIScript.S.CurrentRoom && x.Type == (int)CollectionToolUIScript.CollectionType.floors && x.Set == GameUIScript.S.CurrentSetType);
			if (ManagerScript.S.SettingConsultation)
			{				
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Processing previous consultation", string.Empty, true);
			}
			else if (consultationFound > -1)
			{
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Currently awaiting consultation", string.Empty, true);
			}
			else if (ManagerScript.S.Consultations.Count == ManagerScript.S.Deadlines.Count)
			{
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Too many pending consultations", string.Empty, true);
			}
			tProperties++;
		}
		else
		{
			int adjacencyPlaceholder = 0;
			for (int i = 0; i < collections.Count; i++)
			{
				// Check to see if we have made more buttons than we had pre-made buttons
				if (tProperties >= this.poolSize)
				{
					GrowButtonPool();
				}
				
				// Determine if the renovation clicked onmatches the current renovation.
				bool onCurrentRenovation = false;

				MetaData metaData;
				ManagerScript.S.GetMetaData(collections[i].StructureIndex, out metaData);

				MetaDataType metaDataType;
				ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, i+adjacencyPlaceholder, metaData.size, ref adjacencyPlaceholder);

				// Check to see if this matches the previous renovation0
				if (counter == i)
				{
					onCurrentRenovation = true;
				}
					
				// Prepare the number of required skills to unlock the other options
				// This is set to false since not all walls require a skill
				bool showFirstMaterialLevel = false;
				int nextMetaID = -1;
				int requiredLevel = 1;
				string nextMetaType = string.Empty;
				string skillTitle = string.Empty;
				if (metaDataType.requiredIDs[0] != string.Empty)
				{
					showFirstMaterialLevel = true;
                    nextMetaType = metaDataType.requiredIDs[0].Substring(0, 5);
                    requiredLevel = int.Parse(metaDataType.requiredIDs[0].Substring(5, 3));
                    nextMetaID = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(nextMetaType));								
					skillTitle = ManagerScript.S.Abilities[nextMetaType + "000"].AbilityName;
					if (sprite == null)
					{
						ManagerScript.S.GetTechTreeIcons(nextMetaType, out sprite);
					}
				}
				
				if (collections.Count == 1 || directCollection > -1)
				{
					if (this.returning)
					{
						this.MakeInitialSelection(this.type, GameUIScript.S.CurrentSetType);
					}
					else
					{
						GameUIScript.S.SelectionTitle(skillTitle, true);
						if (directCollection > -1)
						{
							this.SetupMaterials(directCollection, onCurrentRenovation);
						}
						else
						{
							this.SetupMaterials(i, onCurrentRenovation);
						}
					}
					return;
				}
				this.renoButtons[tProperties].GetComponent<SelectionButtonScript>().Setup(collections[i].CollectionName, i * 10000,  (int) ManagerScript.S.AppraiseManagerGetRenoPrice(metaDataType.requiredIDs[0], metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]), ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]), metaData.size, CollectionToolUIScript.CollectionType.floors, metaDataType.requiredIDs[0], SelectionButtonScript.RenovationChoiceState.tech, onCurrentRenovation, false, workingRenovationID);
				height += this.renoButtons[tProperties].GetComponent<LayoutElement>().minHeight;
				int renovationFound = ManagerScript.S.Renovations.FindIndex(x => x.Type == (int)CollectionToolUIScript.CollectionType.floors && x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID);
				if (renovationFound > -1 && !showMin && !ManagerScript.S.VisitingFriend && this.currentBonusLevel == -2)
				{
					int uncalculatedCollection = this.GetCollection(ManagerScript.S.Renovations[renovationFound].Collection);
					if (uncalculatedCollection != i)
					{
						this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Currently renovating", string.Empty, true);
					}
					if (ManagerScript.S.HadEvents[renovationFound] == 1 )
					{
						// Show the renovation event (isn't always manged)
						GameUIScript.S.Cancel();
						GameUIScript.S.ShowRenovationEvent(renovationFound, ManagerScript.S.EventIDs[renovationFound], ManagerScript.S.EventIDs[renovationFound].Substring(0, 1) == "P" ? true : false);
						return;
					}
				}
				
				int consultationIndex = -1;
				int consultationCollectionIndex = -1;
				if (!ManagerScript.S.VisitingFriend)
				{
					consultationIndex = ManagerScript.S.Consultations.FindIndex(x => x.Room == GameUIScript.S.CurrentRoom && x.Type == (int)CollectionToolUIScript.CollectionType.floors && x.Set == GameUIScript.S.CurrentSetType);
				}
				if (consultationIndex > -1)
				{
					consultationCollectionIndex = ManagerScript.S.Donations[consultationIndex].List.FindIndex(x => GetCollection(x) == i);
				}

				// Consultation count
				if (showFirstMaterialLevel)
				{
					if (nextMetaID == -1 && !this.requestingConsultation)
					{
						this.renoButtons[tProperties].transform.GetComponent<Button>().interactable = false;
						string unlockSkillCode = ManagerScript.S.Abilities[metaDataType.requiredIDs[0].Substring(0, 5) + "000"].ParentID;
						string unlockSkillTitle = ManagerScript.S.Abilities[unlockSkillCode.Substring(0, 5) + "000"].AbilityName;
						this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Need " + unlockSkillTitle + " level " + int.Parse(unlockSkillCode.Substring(5, 3)) + " unlocked", string.Empty, true);
					}
					else 
					{
						// Check to see if they have the advancement
						int levelAchieved = 0;
						if (nextMetaID > -1)
						{
							levelAchieved = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));	
						}

						if ((levelAchieved >= requiredLevel && this.currentBonusLevel == -2) || (this.currentBonusLevel > -1 && this.currentBonusLevel == requiredLevel) || (this.currentBonusLevel == -1) || this.requestingConsultation)
						{
							// Check to see if this collection matches the one that was requested if one exists
							// if it doesn't exist then continue forward
							// if it does exist then check to see if it is not a match for the one consulted.
							if (this.consultedCollection > -1 && this.consultedCollection == i)
							{
								this.renoButtons[tProperties].GetComponent<Button>().interactable = true;
							}
							else if (this.consultedCollection == -1)
							{
								this.renoButtons[tProperties].GetComponent<Button>().interactable = true;
							}
							else
							{
								this.renoButtons[tProperties].GetComponent<Button>().interactable = false;
								this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], false);
							}
						}
						else
						{
							if (consultationCollectionIndex > -1 || this.requestingConsultation)
							{
								// Consultation is open.
								this.renoButtons[tProperties].GetComponent<Button>().interactable = true;
							}
							else
							{
								this.renoButtons[tProperties].GetComponent<Button>().interactable = false;
								if (currentBonusLevel == -2)
								{
                                    this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], true);
                                }
								else
								{
                                    this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, metaDataType.requiredIDs[0], false);
								}
							}
						}
					}
				}
				else
				{
					tProperties--;
				}
				tProperties++;
			}
		}

		// Setup the title to show the most recent item that has a renovation group.
		title = string.Empty;
		if (collections.Count > 0)
		{
			MetaData getLowestRequirement;
			ManagerScript.S.GetMetaData(collections[0].StructureIndex, out getLowestRequirement);
			if (getLowestRequirement.requiredUnlockedID != string.Empty)
			{
				string getBranchID = getLowestRequirement.requiredUnlockedID.Substring(0, 5);
				title = ManagerScript.S.Abilities[getBranchID + "000"].AbilityName;	
			}
		}
		this.UpdateTitle();
		
		this.ResizeRenoButtons(tProperties, height);
	}

	// SetupBreakable is used to setup the possible renovation of the breakable walls
	public void SetupBreakable()
	{
		this.renovationUILevel = GameSelectionUIScript.RenovationUILevel.Renovation;
		int renovationCost = 1000;
        this.isConstruction = true;
		this.DisplayCharacteristics();
		int tProperties = 0;
		float height = 0.0f;
		int index = GameManagerScript.S.Breakables.FindIndex(x => x.connectedRooms.FindIndex(y => y == GameUIScript.S.CurrentRoom) > -1);
		BreakableWallMarker breakable = GameManagerScript.S.Breakables[index];
		List<int> groupA = GameManagerScript.S.Rooms[breakable.connectedRooms[0] - 1].CanConvertToRoomID;
		List<int> groupB = GameManagerScript.S.Rooms[breakable.connectedRooms[1] - 1].CanConvertToRoomID;
		GameUIScript.S.CurrentCollectionType = (int)CollectionToolUIScript.CollectionType.breakable;
		Sprite sprite = null;
		this.ClearButtons();
		
		bool statsUpdated = false;

		this.renovationTab.transform.SetSiblingIndex(4);
		this.stagingTab.transform.SetSiblingIndex(2);

		int consultationSoftCost = 0;
		int common = 0;
		int consultationDuration = 0;
		if (ManagerScript.S.VisitingFriend)
		{
			consultationSoftCost = ManagerScript.S.FriendConsultationData.Consultations[0].Cost;
		}
		else
		{
			ManagerScript.S.AppraiseManagerGetRenoSoftPrice(GameManagerScript.S.WallObjects[breakable.wallID].GetComponent<RenovationType>().size, breakable.requiredID, out consultationSoftCost, out common, false, null);
		}
		ManagerScript.S.AppraiseManagerGetRenoTime(GameManagerScript.S.WallObjects[breakable.wallID].GetComponent<RenovationType>().size, breakable.requiredID, out consultationDuration, null);
		
		this.consultationSoftCost = consultationSoftCost;
		this.consultationTimer = consultationDuration;
		
		if (this.currentBonusLevel > -2)
		{
			renovationCost = Mathf.RoundToInt((float)renovationCost * 0.5f);
		}
		
		if (consultationSoftCost > 0)
		{
			this.mutualCostSoftText.text = consultationSoftCost.ToString("#,#");
			this.donationSoftCostText.text = consultationSoftCost.ToString("#,#");
		}
		else
		{
			this.mutualCostSoftText.text = consultationSoftCost.ToString();
			this.donationSoftCostText.text = consultationSoftCost.ToString();
		}

		TimeSpan ts = TimeSpan.FromMilliseconds((ulong)(consultationDuration * 1000L));

		this.mutualTimerText.text = FormatTime(ts);
		this.consultationTimerText.text = FormatTime(ts);
		
		if (ManagerScript.S.VisitingFriend)
		{
			int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == this.roomID && x.Type == (int) CollectionToolUIScript.CollectionType.breakable);
			int escrow = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == this.roomID && x.Consultation.Type == (int)CollectionToolUIScript.CollectionType.breakable);
			if (consultationFound == -1 || escrow > -1)
			{
				this.returning = true;
				this.SetupInitialSelection(this.roomID, this.isConsulting, this.isConstruction);
				return;
			}
		}
		
		if (this.isConsulting)
		{
			this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().Setup(CollectionToolUIScript.CollectionType.breakable, false);
			height += this.renoButtons[tProperties].GetComponent<LayoutElement>().minHeight;
			int consultationFound = ManagerScript.S.Consultations.FindIndex(x => x.Room == GameUIScript.S.CurrentRoom && x.Type == (int)CollectionToolUIScript.CollectionType.breakable && x.Set == GameUIScript.S.CurrentSetType);
			if (ManagerScript.S.SettingConsultation)
			{				
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Processing previous consultation", string.Empty, true);
			}
			else if (consultationFound > -1)
			{
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Currently awaiting consultation", string.Empty, true);
			}
			else if (ManagerScript.S.Consultations.Count == ManagerScript.S.Deadlines.Count)
			{
				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Too many pending consultations", string.Empty, true);
			}
			tProperties++;
		}
		else
		{
			int requiredLevel = 1;
			string nextMetaType = string.Empty;
			int nextMetaID = -1;
			for (int l = 0; l < groupA.Count; l++)
			{
				// Check to see if we have made more buttons than we had pre-made buttons
				if (tProperties >= this.poolSize)
				{
					GrowButtonPool();
				}
				
				// Create the lists needed and convey it and the group.
				List<int> group = new List<int>();
				List<List<RCToBCRow>> preferences = new List<List<RCToBCRow>>();
				List<List<bool>> preferenceCount = new List<List<bool>>();
				List<bool> highlighted = new List<bool>();
				preferences.Add(ManagerScript.S.AppraiseManagerGetRenoPreferencesForRoom(groupA[l], out highlighted));
				
				preferenceCount.Add(highlighted);
				group.Add(groupA[l]);
				
				if (groupB[l] != groupA[l])
				{
					preferences.Add(ManagerScript.S.AppraiseManagerGetRenoPreferencesForRoom(groupB[l], out highlighted));
					preferenceCount.Add(highlighted);
					group.Add(groupB[l]);
				}
				else
				{
					group.Add(-groupB[l] - 1);
				}

				int consultationCost = 0;
				if (ManagerScript.S.VisitingFriend)
				{
					consultationCost = consultationSoftCost;
				}
				else
				{
					consultationCost = renovationCost;
				}

				this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().Setup(GameManagerScript.S.Rooms[groupA[l]].RoomName, group, index, l, this.roomID, CollectionToolUIScript.CollectionType.breakable, consultationCost, GameManagerScript.S.WallObjects[breakable.wallID].GetComponent<RenovationType>().size, breakable.requiredID, preferences, preferenceCount, workingRenovationID, this.currentBonusLevel > -2);
				height += this.renoButtons[tProperties].GetComponent<LayoutElement>().minHeight;

				if (!statsUpdated)
				{
					// Update the first PLACEHOLDER menu
					if (nextMetaID > -1)
					{
						int requiredLevelValue = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));
						this.mutualCostLevelText.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " " + requiredLevelValue;
					}
					else
					{
						// Give the default of lvl 0 (absurd)
						this.mutualCostLevelText.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " 0";
					}
					statsUpdated = true;
				}

				int consultationFound = -1;
				if (!ManagerScript.S.VisitingFriend)
				{
					consultationFound = ManagerScript.S.Consultations.FindIndex(x => x.Room == GameUIScript.S.CurrentRoom && x.Type == (int)CollectionToolUIScript.CollectionType.breakable && x.Set == GameUIScript.S.CurrentSetType);
				}
				if (consultationFound > -1)
				{
					int collection = ManagerScript.S.Donations[consultationFound].List.FindIndex(x => x == l);
					if (collection > -1)
					{
						this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().IsConsultation(ManagerScript.S.Donators[consultationFound].List[collection], consultationFound, collection, this.currentBonusLevel > -2);
					}
				}
				
				int renovationFound = ManagerScript.S.Renovations.FindIndex(x => x.Type == (int)CollectionToolUIScript.CollectionType.breakable && x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID);
				if (renovationFound > -1 && !showMin && !ManagerScript.S.VisitingFriend && this.currentBonusLevel == -2)
				{
					int uncalculatedCollection = this.GetCollection(ManagerScript.S.Renovations[renovationFound].Collection);
					if (uncalculatedCollection != l)
					{
						this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Currently renovating", string.Empty, true);
					}
					if (ManagerScript.S.HadEvents[renovationFound] == 1)
					{
						// Show the renovation event (isn't always manged)
						GameUIScript.S.Cancel();
						GameUIScript.S.ShowRenovationEvent(renovationFound, ManagerScript.S.EventIDs[renovationFound], ManagerScript.S.EventIDs[renovationFound].Substring(0, 1) == "P" ? true : false);
						return;
					}
				}

				// ASSUMPTION. A breakable requires a skill to be unlocked freeing a certain wall.
				nextMetaType = breakable.requiredID.Substring(0, 5);
				requiredLevel = int.Parse(breakable.requiredID.Substring(5, 3));
				nextMetaID = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(nextMetaType));
				if (sprite == null)
				{
					ManagerScript.S.GetTechTreeIcons(nextMetaType, out sprite);
				}
				if (nextMetaID == -1)
				{
					this.renoButtons[tProperties].transform.GetComponent<Button>().interactable = false;
					string unlockSkillCode = ManagerScript.S.Abilities[breakable.requiredID.Substring(0, 5) + "000"].ParentID;
					string unlockSkillTitle = ManagerScript.S.Abilities[unlockSkillCode.Substring(0, 5) + "000"].AbilityName;
					this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton("Need " + unlockSkillTitle + " level " + int.Parse(unlockSkillCode.Substring(5, 3))  + " unlocked", string.Empty, true);
				}
				else
				{
					// Check to see if they have the advancement
					int levelAchieved = int.Parse(ManagerScript.S.UnlockedAbilities[nextMetaID].Substring(5, 3));
					if ((levelAchieved >= requiredLevel && this.currentBonusLevel == -2) || (this.currentBonusLevel > -1 && this.currentBonusLevel == requiredLevel) || (this.currentBonusLevel == -1))
					{
						this.renoButtons[tProperties].GetComponent<Button>().interactable = true;
					}
					else
					{
						this.renoButtons[tProperties].GetComponent<Button>().interactable = false;
						if (currentBonusLevel == -2)
						{
                            this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, breakable.requiredID, true);
                        }
						else
						{
                            this.renoButtons[tProperties].transform.GetComponent<SelectionButtonScript>().LockButton(string.Empty, breakable.requiredID, false);
						}
					}
				}
				tProperties++;
			}
			
			if (nextMetaID > -1)
			{
				this.mutualExpNeededText.text = "Spend " + ManagerScript.S.NextLevel[nextMetaID].ToString("#,#") + " to Level Up!";
			}
			else
			{
				this.mutualExpNeededText.text = "Skill tree is still locked!";
			}
		}
		
		// Setup the title to show the most recent item that has a renovation group.
		title = string.Empty;
		if (breakable.requiredID != string.Empty)
		{
			string getBranchID = breakable.requiredID.Substring(0, 5);
			title = ManagerScript.S.Abilities[getBranchID + "000"].AbilityName;
		}

		this.UpdateTitle();
		
		this.ResizeRenoButtons(tProperties, height);
	}

	// BreakableConfirm is used to activate the cost for breaking down a wall or to confirm the target.
	public void BreakableConfirm(int cost, int softCost, int timer, int calcScore, int calcScore2, int consultationIndex)
	{
		if (cost > 0)
		{
			this.capitalText.text = "$" + Mathf.RoundToInt(((float)cost * ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID))).ToString("#,#");
		}
		else
		{
			this.capitalText.text = "$0";
		}

		if (ManagerScript.S.VisitingFriend)
		{
			this.capitalText.text = "$0";
		}
	}

	// SetupInitialSelection is used when the player selects a room in the middle of construction, firstly.
	// Method starts selection of walls, floors, and furniture etc. If room is empty for confirming two rooms on a breakable wall.
	public void SetupInitialSelection(int roomID, bool isConsulting, bool isConstruction)
	{
		this.roomID = roomID;
		this.isConsulting = isConsulting;
		this.isConstruction = isConstruction;
		this.currentDirectCollection = -1;
		this.currentDirectMaterial = -1;
		this.currentDirectColor = -1;
		this.currentBonusLevel = -2;
		this.currentStagingCollection = -1;
		
		// Setup the initial status of the user so that we can rollback the information later.
		this.renovationUILevel = GameSelectionUIScript.RenovationUILevel.Tech;
		GameManagerScript.S.HighlightCollection((CollectionToolUIScript.CollectionType)GameUIScript.S.CurrentCollectionType, roomID, GameUIScript.S.CurrentSetType, false);
		if (isConsulting)
		{
			title = GameTextManager._instance.GetText("ui_renovation_consultation", GameTextManager.GameTextType.game, "Consultation");
		}
		else
		{
			if (!isConstruction)
			{
				title = GameTextManager._instance.GetText("staging", GameTextManager.GameTextType.game, "Staging");
			}
			else
			{
				title = GameTextManager._instance.GetText("construction", GameTextManager.GameTextType.game, "Construction");
			}
		}
		
		UpdateTitle();
		this.ClearButtons();
		
		// NOTE: in the case of a friend only the box is shown themselves, other people are only shown weather or not the consultation
		// button should be shown.
		
		this.DisplayCharacteristics();
		// Determine if a friend has an active consultation in this room that is not yet in escrow.
		bool foundActive = false;
		if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].WallCollection.Count > 0)
		{
			string unlockedID = string.Empty;
			
			// "default" is a meta data file for a null selection. It must be at the first index is there is one.
			for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms[roomID].WallCollection.Count; i++)
			{
				// Determine if there exists a skill required to select one of these options
				// All collections will have the same tag to express the requirement or no tag, so we simply have to check the first option
					GameObject gameObject = null;
				string key = GameManagerScript.S.CurrentTemplate.Rooms[roomID].WallCollection[i].StructureIndex;
				if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].WallCollection[i].StructureIndex == string.Empty)
				{
					key = "default";
				}
				ManagerScript.S.GetMaterials(key, out gameObject);
				unlockedID = gameObject.GetComponent<RenovationType>().requiredUnlockedID;
				if (unlockedID != string.Empty)
				{
					break;
				}
			}
			if (unlockedID != string.Empty)
			{
				Ability _ability = null;
				string unlockedIDSkill = unlockedID.Substring(0, 5) + "000";
				if (ManagerScript.S.Abilities.TryGetValue(unlockedIDSkill, out _ability))
				{
					int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Type == (int) CollectionToolUIScript.CollectionType.walls);
					int escrowID = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == roomID && x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.walls);
					if (consultationFound > -1 && escrowID == -1)
					{
						foundActive = true;
					}
				}
			}
		}
		if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].FloorCollection.Count > 0)
		{
			string unlockedID = string.Empty;
			
			// "default" is a meta data file for a null selection. It must be at the first index is there is one.
			for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms[roomID].FloorCollection.Count; i++)
			{
				// Determine if there exists a skill required to select one of these options
				// All collections will have the same tag to express the requirement or no tag, so we simply have to check the first option
					GameObject gameObject = null;
				string key = GameManagerScript.S.CurrentTemplate.Rooms[roomID].FloorCollection[i].StructureIndex;
				if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].FloorCollection[i].StructureIndex == string.Empty)
				{
					key = "default";
				}
				ManagerScript.S.GetMaterials(key, out gameObject);
				unlockedID = gameObject.GetComponent<RenovationType>().requiredUnlockedID;
				if (unlockedID != string.Empty)
				{
					break;
				}
			}
			if (unlockedID != string.Empty)
			{
				Ability _ability = null;
				string unlockedIDSkill = unlockedID.Substring(0, 5) + "000";
				if (ManagerScript.S.Abilities.TryGetValue(unlockedIDSkill, out _ability))
				{
					int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Type == (int) CollectionToolUIScript.CollectionType.floors);
					int escrowID = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == roomID && x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.floors);
					if (consultationFound > -1 && escrowID == -1)
					{
						foundActive = true;
					}
				}
			}
		}
		
		if (GameManagerScript.S.BreakableWalls[roomID] > -1)
		{
			BreakableWallMarker breakable = GameManagerScript.S.Breakables.Find(x => x.wallID == GameManagerScript.S.BreakableWalls[roomID]);
			string unlockedID = breakable.requiredID;
			if (unlockedID != string.Empty)
			{
				Ability _ability = null;
				string unlockedIDSkill = unlockedID.Substring(0, 5) + "000";
				if (ManagerScript.S.Abilities.TryGetValue(unlockedIDSkill, out _ability))
				{
					int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Type == (int) CollectionToolUIScript.CollectionType.breakable);
					int escrowID = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == roomID && x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.breakable);
					if (consultationFound > -1 && escrowID == -1)
					{
						foundActive = true;
					}
				}
			}
		}
		
		for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props.Count; i++)
		{
			if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections.Count > 0)
			{
				for (int x = 0; x < GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections.Count; x++)
				{
					MetaData metaData;
					string tempCollection = GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections[x].FurnitureIndex;
					if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections[x].FurnitureIndex == string.Empty)
					{
						tempCollection = "default";
					}
					ManagerScript.S.GetMetaData(tempCollection, out metaData);
						
					// Acquire the first required ID and see if it is meeting requirements.
					if (metaData.requiredUnlockedID != string.Empty)
					{
						string unlockedID = metaData.requiredUnlockedID.Substring(0, 5) + "000";
						Ability _ability = null;
						if (ManagerScript.S.Abilities.TryGetValue(unlockedID, out _ability))
						{
							if ((metaData.isStaging && (isConsulting || !isConstruction)) || (!metaData.isStaging && (isConsulting || isConstruction)))
							{
								int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(_x => _x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && _x.House == ManagerScript.S.CurrentHouseID && _x.Room == roomID && _x.Type == (int) CollectionToolUIScript.CollectionType.furniture && _x.Set == i);
								int escrowID = ManagerScript.S.Escrows.FindIndex(_x => _x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && _x.Consultation.House == ManagerScript.S.CurrentHouseID && _x.Consultation.Room == roomID && _x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.furniture && _x.Consultation.Set == i);
								if (consultationFound > -1 && escrowID == -1)
								{
									foundActive = true;
								}
							}
						}
					}
				}
			}
		}
		
		if (foundActive)
		{
			this.MakeInitialSelection(this.techButtons[0].transform.GetComponent<SelectionTabScript>().Selection, this.techButtons[0].transform.GetComponent<SelectionTabScript>().Index, true, techButtons[0].transform.GetComponent<SelectionTabScript>().CollectionIndex);
		}
		else
		{
			GameUIScript.S.Cancel();
		}
	}

	public void DoSetupTechSelection(int state)
	{
		DoSetupTechSelection((ConstructionState) state);
	}

	// The second page to setup when changing conditions about what the page should return (construction vs staging mode)
	public void DoSetupTechSelection(GameSelectionUIScript.ConstructionState constructionState = GameSelectionUIScript.ConstructionState.Current)
	{
		if (this.confirmButtonAnimating || this.cardFlipAnimating || this.returningMaterial)
		{
			return;
		}

		bool shifted = false;
		this.roomID = GameUIScript.S.CurrentRoom;

		if (renovationUILevel == GameSelectionUIScript.RenovationUILevel.Color)
		{
			this.Cancel();
			this.cardFlipAnimating = true;
		}

		if (this.roomID == 0)
		{
			constructionState = GameSelectionUIScript.ConstructionState.Construction;
		}
		
		StartCoroutine(SetupTechSelection(shifted, constructionState));
	}

	// The second page to setup when changing conditions about what the page should return (construction vs staging mode)
	IEnumerator SetupTechSelection(bool shifted, GameSelectionUIScript.ConstructionState constructionState = GameSelectionUIScript.ConstructionState.Current)
	{
		yield return new WaitForEndOfFrame();
		while (this.cardFlipAnimating || this.confirmButtonAnimating || this.returningMaterial)
		{
			yield return new WaitForEndOfFrame();
		}
		this.renovationUILevel = GameSelectionUIScript.RenovationUILevel.Tech;
		this.mutualCostPanel.SetActive(false);
		this.consultationCostPanel.SetActive(false);
		this.donationCostPanel.SetActive(false);

		switch (constructionState)
		{
		case GameSelectionUIScript.ConstructionState.Construction:
			this.isConstruction = true;
			break;
		case GameSelectionUIScript.ConstructionState.Staging:
			this.isConstruction = false;
			break;
		default:
			// Do nothing, keep the current value.
			break;
		}
		
		// Slide the UI piece in no matter the mode.
		GameUIScript.S.HideSelection(false);
		
		if (shifted)
		{
			GameUIScript.S.StartShiftCamera();
		}
		
		if (ManagerScript.S.VisitingFriend || !ManagerUIScript.S.IsConnectedToFacebook)
		{
			consultationButton.gameObject.SetActive(false);
		}
		else
		{
			consultationButton.gameObject.SetActive(true);
		}
		
		// When a friend is visiting IN ANY ROOM that has their building, they should not be given the option to consult the room themselves.
		// IN ADDITION... Friends have their own "Skip to next..." function which will "Renovate" the room using consultation, this will also be automatically completed by another script.
		consultationButton.interactable = !(ManagerScript.S.Consultations.Count == 1);

		
		if (this.isConstruction)
		{
			this.renovationTab.transform.SetSiblingIndex(4);
			this.stagingTab.transform.SetSiblingIndex(2);
			this.menuTitle.text = GameTextManager._instance.GetText("construction", GameTextManager.GameTextType.game, "Construction");
			this.menuTitleCentered.text = GameTextManager._instance.GetText("construction", GameTextManager.GameTextType.game, "Construction");
			this.menuTitle.gameObject.SetActive(false);
			this.menuTitleCentered.gameObject.SetActive(true);
		}
		else
		{
			this.renovationTab.transform.SetSiblingIndex(2);
			this.stagingTab.transform.SetSiblingIndex(4);
			this.menuTitle.text = GameTextManager._instance.GetText("staging", GameTextManager.GameTextType.game, "Staging");
			this.menuTitleCentered.text = GameTextManager._instance.GetText("staging", GameTextManager.GameTextType.game, "Staging");
			this.menuTitle.gameObject.SetActive(false);
			this.menuTitleCentered.gameObject.SetActive(true);
		}
		
		this.DisplayCharacteristics();
		
		this.renoSelectionScrollPanel.gameObject.SetActive(false);
		this.techSelectionScrollPanel.gameObject.SetActive(true);
		this.backButton.gameObject.SetActive(false);
		
		int numObjects = 0;
		this.ClearTechButtons();
		
		// Check to where these are unlocked by keeping track on whether or not they can be accessed.
		List<Ability> ability = new List<Ability>();
		List<Vector4> unlocked = new List<Vector4>();
		
		// Load up the Wall and Floor materials for renovation and staging
		if (this.IsConsulting || this.isConstruction)
		{
			if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].WallCollection.Count > 0 && roomID > 0)
			{
				string unlockedID = string.Empty;
				
				// "default" is a meta data file for a null selection. It must be at the first index is there is one.
				for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms[roomID].WallCollection.Count; i++)
				{
					// Determine if there exists a skill required to select one of these options
					// All collections will have the same tag to express the requirement or no tag, so we simply have to check the first option
					GameObject gameObject = null;
					ManagerScript.S.GetMaterials(GameManagerScript.S.CurrentTemplate.Rooms[roomID].WallCollection[i].StructureIndex, out gameObject);
					
					unlockedID = gameObject.GetComponent<RenovationType>().requiredUnlockedID;
					if (unlockedID != string.Empty)
					{
						break;
					}
				}
				if (unlockedID != string.Empty)
				{
					string unlockedIDSkill = unlockedID.Substring(0, 5) + "000";
					Ability foundAbility = null;
					if (ManagerScript.S.Abilities.TryGetValue(unlockedIDSkill, out foundAbility))
					{
						if (ManagerScript.S.VisitingFriend)
						{
							int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Type == (int) CollectionToolUIScript.CollectionType.walls);
							int escrowID = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == roomID && x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.walls);
							if (consultationFound > -1 && escrowID == -1)
							{
								ability.Add(foundAbility);
								unlocked.Add(new Vector3(ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.walls, -1));
							}
						}
						else
						{
							ability.Add(foundAbility);
							unlocked.Add(new Vector3(ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.walls, -1));
						}
					}
				}
			}
			if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].FloorCollection.Count > 0 && roomID > 0)
			{
				string unlockedID = string.Empty;
				
				// "default" is a meta data file for a null selection. It must be at the first index is there is one.
				for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms[roomID].FloorCollection.Count; i++)
				{
					// Determine if there exists a skill required to select one of these options
					// All collections will have the same tag to express the requirement or no tag, so we simply have to check the first option
					GameObject gameObject = null;
					ManagerScript.S.GetMaterials(GameManagerScript.S.CurrentTemplate.Rooms[roomID].FloorCollection[i].StructureIndex, out gameObject);
					
					unlockedID = gameObject.GetComponent<RenovationType>().requiredUnlockedID;
					if (unlockedID != string.Empty)
					{
						break;
					}
				}
				if (unlockedID != string.Empty)
				{
					string unlockedIDSkill = unlockedID.Substring(0, 5) + "000";
					Ability foundAbility = null;
					if (ManagerScript.S.Abilities.TryGetValue(unlockedIDSkill, out foundAbility))
					{
						if (ManagerScript.S.VisitingFriend)
						{
							int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Type == (int) CollectionToolUIScript.CollectionType.floors);
							int escrowID = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == roomID && x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.floors);
							if (consultationFound > -1 && escrowID == -1)
							{
								ability.Add(foundAbility);
								unlocked.Add(new Vector3(ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.floors, -1));
							}
						}
						else
						{
							ability.Add(foundAbility);
							unlocked.Add(new Vector3(ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.floors, -1));
						}
					}
				}
			}
			// Load up the breakables in the room
			if (GameManagerScript.S.BreakableWalls[roomID] > -1 && roomID > 0)
			{
				BreakableWallMarker breakable = GameManagerScript.S.Breakables.Find(x => x.wallID == GameManagerScript.S.BreakableWalls[roomID]);
				string unlockedID = breakable.requiredID;
				if (unlockedID != string.Empty)
				{
					string unlockedIDSkill = unlockedID.Substring(0, 5) + "000";
					Ability foundAbility = null;
					if (ManagerScript.S.Abilities.TryGetValue(unlockedIDSkill, out foundAbility))
					{
						if (ManagerScript.S.VisitingFriend)
						{
							int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID && x.Room == roomID && x.Type == (int) CollectionToolUIScript.CollectionType.breakable);
							int escrowID = ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == roomID && x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.breakable);
							if (consultationFound > -1 && escrowID == -1)
							{
								ability.Add(foundAbility);
								unlocked.Add(new Vector3(ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.breakable, -1));
							}
						}
						else
						{
							ability.Add(foundAbility);
							unlocked.Add(new Vector3(ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.breakable, -1));
						}
					}
				}
			}
		}			

		for (int i = 0; i < GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props.Count; i++)
		{
			int counter = 0;
			if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections.Count > 0)
			{
				List<string> unlockedIDs = new List<string>();
				bool isAllowed = false;
				for (int x = 0; x < GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections.Count; x++)
				{
					int placement = 0;
					if (GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections[x].FurnitureIndex == string.Empty || GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections[x].CollectionName.ToLower() == "dilapidated")
					{
						counter++;
					}
					else
					{
						MetaData metaData;
						MetaDataType metaDataType;
						if (!ManagerScript.S.GetMetaData(GameManagerScript.S.CurrentTemplate.Rooms[roomID].Props[i].Collections[x].FurnitureIndex, out metaData))
						{
							continue;
						}
						
						if (!ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, x + placement, metaData.size, ref placement))
						{
							continue;
						}
						
						string unlockedMetaID = metaDataType.requiredIDs[0];
						isAllowed = metaData.isStaging;
						unlockedIDs.Add(unlockedMetaID);
						if (unlockedMetaID != string.Empty && !isAllowed)
						{
							break;
						}
					}
				}

				for (int x = 0; x < unlockedIDs.Count; x++)
				{
					string unlockedID = unlockedIDs[x];
					if (unlockedID != string.Empty)
					{
						string unlockedIDSkill = unlockedID.Substring(0, 5) + "000";
						Ability foundAbility = null;
						if (ManagerScript.S.Abilities.TryGetValue(unlockedIDSkill, out foundAbility))
						{
							// Staging props are shown in staging or consultation mode, construction props in construction or consultation mode.
							if ((isAllowed && (isConsulting || !isConstruction)) || (!isAllowed && (isConsulting || isConstruction)))
							{
								// Collections can be out of bounds, therefore this is not enough
								if (ManagerScript.S.VisitingFriend)
								{
									int consultationFound = ManagerScript.S.FriendConsultationData.Consultations.FindIndex(_x => _x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && _x.House == ManagerScript.S.CurrentHouseID && _x.Room == roomID && _x.Type == (int) CollectionToolUIScript.CollectionType.furniture && _x.Set == i);
									int escrowID = ManagerScript.S.Escrows.FindIndex(_x => _x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && _x.Consultation.House == ManagerScript.S.CurrentHouseID && _x.Consultation.Room == roomID && _x.Consultation.Type == (int) CollectionToolUIScript.CollectionType.furniture && _x.Consultation.Set == i);
									if (consultationFound > -1 && escrowID == -1)
									{
										if (isAllowed)
										{
											if (x == ManagerScript.S.FriendConsultationData.Consultations[consultationFound].Collection2)
											{
												ability.Add(foundAbility);
												unlocked.Add(new Vector4(ManagerScript.S.UnlockedAbilities.FindIndex(_x => _x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.furniture, i, x + counter));
											}
										}
										else
										{
											ability.Add(foundAbility);
											unlocked.Add(new Vector4(ManagerScript.S.UnlockedAbilities.FindIndex(_x => _x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.furniture, i, x + counter));
										}
									}
								}
								else
								{
									ability.Add(foundAbility);
									unlocked.Add(new Vector4(ManagerScript.S.UnlockedAbilities.FindIndex(_x => _x.Contains(foundAbility.ID.Substring(0, 5))), (int) CollectionToolUIScript.CollectionType.furniture, i, x + counter));
								}
							}
						}
					}
				}
			}
		}
		
		List<Vector4> currentProblemAreas = new List<Vector4>(ManagerScript.S.SaveState.ProblemAreas);
		List<Vector4> needsImprovement = new List<Vector4>(ManagerScript.S.SaveState.NeedsImprovements);

		foreach (Vector4 reno in needsImprovement)
		{
			if (this.roomID == (int) reno.x)
			{
				int result = unlocked.FindIndex(x => (x.y == reno.z && x.z == reno.y));
				if (result > -1)
				{
					// If the reno is not done, then move it to the front of the stack to be viewed first.
					Renovation renoConsultationInfo = ManagerScript.S.SaveState.Renovations.Find(x => x.Room == this.roomID && x.Set == reno.y && x.Type == reno.z);
					if (!renoConsultationInfo.Renovated)
					{
						Vector4 push = new Vector4(unlocked[result].x, unlocked[result].y, unlocked[result].z, unlocked[result].w);
						Ability newAbility = new Ability(ability[result]);
						unlocked.RemoveAt(result);
						ability.RemoveAt(result);
						
						unlocked.Insert(0, push);
						ability.Insert(0, newAbility);
					}
				}
			}
		}
		
		foreach (Vector4 reno in currentProblemAreas)
		{
			if (this.roomID == (int) reno.x)
			{
				int result = unlocked.FindIndex(x => (x.y == reno.z && x.z == reno.y));
				if (result > -1)
				{
					// If the reno is not done, then move it to the front of the stack to be viewed first.
					Renovation renoConsultationInfo = ManagerScript.S.SaveState.Renovations.Find(x => x.Room == this.roomID && x.Set == reno.y && x.Type == reno.z);
					if (!renoConsultationInfo.Renovated)
					{
						Vector4 push = new Vector4(unlocked[result].x, unlocked[result].y, unlocked[result].z, unlocked[result].w);
						Ability newAbility = new Ability(ability[result]);
						unlocked.RemoveAt(result);
						ability.RemoveAt(result);

						unlocked.Insert(0, push);
						ability.Insert(0, newAbility);
					}
				}
			}
		}
		
		for (int i = 0; i < unlocked.Count; i++)
		{
			if (unlocked[i].x == -1)
			{
				Vector4 push = new Vector4(unlocked[i].x, unlocked[i].y, unlocked[i].z, unlocked[i].w);
				Ability newAbility = new Ability(ability[i]);
				unlocked.RemoveAt(i);
				ability.RemoveAt(i);
				
				unlocked.Add(push);
				ability.Add(newAbility);	
			}
		}

		numObjects = ability.Count;
		while (numObjects >= this.tabSize)
		{
			this.GrowTabPool();
		}

		for (int i = 0; i < ability.Count; i++)
		{
			// If the renovation ID is -1 then it is for a consultation instead.
			if (unlocked[i].z > -1)
			{
				this.techButtons[i].transform.Find("Base/TechButton").GetComponent<SelectionTabScript>().Setup((CollectionToolUIScript.CollectionType)((int) unlocked[i].y), ability[i], (int) unlocked[i].z, (int) unlocked[i].w);
			}
			else
			{
				this.techButtons[i].transform.Find("Base/TechButton").GetComponent<SelectionTabScript>().Setup((CollectionToolUIScript.CollectionType)((int) unlocked[i].y), ability[i], -1, -1);
			}
		}
		
		this.ResizeTechButtons(numObjects);
		yield return null;
	}
	
	// MethodName: MakeInitialSelection
	// Method Description: When the user selects one of the options in the SetupTech method in order to 
	// pick/layout a consultation or style incrementation for a given room.
	public void MakeInitialSelection(CollectionToolUIScript.CollectionType selection, int index, bool reset = false, int collectionIndex = -1)
	{
		this.confirmStyleUIScript.Cancel();
		this.type = selection;
		if (reset)
		{
			this.currentDirectCollection = -1;
			this.currentDirectMaterial = -1;
			this.currentDirectColor = -1;
			this.currentStagingCollection = -1;
		}
		
		if (selection == CollectionToolUIScript.CollectionType.furniture)
		{
			GameUIScript.S.CurrentSetType = index;
			this.currentStagingCollection = collectionIndex;
		}
		
		this.Return();
	}
	
	// MethodName: UpdateConfirmButton
	// Method Description: Determines how the confirm button animates and looks based upon the renovationFound variable. This variable is used to determine
	// the progression of the renovation since the user has already queued one up.
	public void UpdateConfirmButton(int renovationFound)
	{
		if (renovationUILevel == GameSelectionUIScript.RenovationUILevel.Color)
		{
			if (renovationFound > -1)
			{
				RenovationInProgress tempRenovation = ManagerScript.S.Renovations[renovationFound];
				if (tempRenovation.Type == currentType && tempRenovation.Room == roomID)
				{
					// Case where the renovation has an event pending or has already finished.
					if (ManagerScript.S.HadEvents[renovationFound] == 1 || (ManagerScript.S.HadEvents[renovationFound] == 2 && ManagerScript.S.Deadlines[renovationFound] < ManagerScript.S.CurrentTime))
					{
						// The option should collect the the renovation and/or the event should be stopped in both cases
						// Donations cannot be collected unless in reality the event has terminated.
						// Nonetheless both consultations and finished style improvements have the same result.
						this.confirmRenoPanel.SetActive(false);
                        this.confirmRushPanel.SetActive(false);
                        this.confirmConsultationPanel.SetActive(false);
                        this.confirmDonationPanel.SetActive(false);
                        this.confirmCollectPanel.SetActive(true);
					}
					else
					{
						// Case where the user has queued up a renovation and is now able to either continue or rush the renovation.
						if (this.currentBonusLevel > -2)
						{
							this.confirmRenoPanel.SetActive(true);
                            this.confirmRushPanel.SetActive(false);
                            this.confirmConsultationPanel.SetActive(false);
                            this.confirmDonationPanel.SetActive(false);
                            this.confirmCollectPanel.SetActive(false);
						}
						else if (ManagerScript.S.HadEvents[renovationFound] != 0)
						{
							this.rushCostText.text = (ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.Deadlines[renovationFound]) * ManagerScript.S.Renovations[renovationFound].Multiplier).ToString();
							this.confirmRushPanel.transform.Find("Base/Rush").GetComponent<Button>().onClick.RemoveAllListeners();
							this.confirmRenoPanel.SetActive(false);
							this.confirmRushPanel.SetActive(true);
							this.confirmConsultationPanel.SetActive(false);
							this.confirmDonationPanel.SetActive(false);
							this.confirmCollectPanel.SetActive(false);
							this.confirmRushPanel.transform.Find("Base/Rush").GetComponent<Button>().onClick.AddListener(delegate()
							{
								ManagerScript.S.RenovationManagerRushRenovation(renovationFound, false);
								GameUIScript.S.Cancel();
							});
						}
					}
				}
			}
			else
			{
				RenovationInProgress tempConsultation = ManagerScript.S.ConsultedRenovation;
				if (tempConsultation.Type == currentType && tempConsultation.Room == roomID)
				{
					// Case where the consultation has an event pending or has already finished.
					if (ManagerScript.S.ConsultedHadEvent == 1 || (ManagerScript.S.ConsultedHadEvent == 2 && ManagerScript.S.ConsultedDeadline < ManagerScript.S.CurrentTime))
					{
						// The option should collect the the renovation and/or the event should be stopped in both cases
						// Donations cannot be collected unless in reality the event has terminated.
						// Nonetheless both consultations and finished style improvements have the same result.
						this.confirmRenoPanel.SetActive(false);
						this.confirmRushPanel.SetActive(false);
						this.confirmConsultationPanel.SetActive(false);
						this.confirmDonationPanel.SetActive(false);
						this.confirmCollectPanel.SetActive(true);
					}
					else
					{
						// Case where the user has queued up a renovation and is now able to either continue or rush the renovation.
						if (this.currentBonusLevel > -2)
						{
							this.confirmRenoPanel.SetActive(true);
							this.confirmRushPanel.SetActive(false);
							this.confirmConsultationPanel.SetActive(false);
							this.confirmDonationPanel.SetActive(false);
							this.confirmCollectPanel.SetActive(false);
						}
						else if (ManagerScript.S.ConsultedHadEvent != 0)
						{
							this.rushCostText.text = ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.ConsultedDeadline).ToString();
							this.confirmRushPanel.transform.Find("Base/Rush").GetComponent<Button>().onClick.RemoveAllListeners();
							this.confirmRenoPanel.SetActive(false);
							this.confirmRushPanel.SetActive(true);
							this.confirmConsultationPanel.SetActive(false);
							this.confirmDonationPanel.SetActive(false);
							this.confirmCollectPanel.SetActive(false);
							this.confirmRushPanel.transform.Find("Base/Rush").GetComponent<Button>().onClick.AddListener(delegate()
							{
								ManagerScript.S.RenovationManagerRushRenovation(renovationFound, false);
								GameUIScript.S.Cancel();
							});
						}
					}
				}
			}
		}
	}

	// MethodName: DisplayCharacteristics
	// Method Description: Shows the tab or panel that shows the characteristics of a bulding... such as their average income and their architecture
	public void DisplayCharacteristics()
	{
		if (this.requestingConsultation)
		{
			this.characteristicsPanel.SetActive(true);
			GameUIScript.S.neighborhoodInfo.Hide(false);
			this.characteristicsText.text = "Consultation Mode";
		}
		else
		{
			this.characteristicsPanel.SetActive(false);
			if (this.isConstruction)
			{
				GameUIScript.S.neighborhoodInfo.ShowAvgIncome();
			}
			else
			{
				GameUIScript.S.neighborhoodInfo.ShowArchitecture();
			}
		}
	}
	
	// MethodName: ResetConfirmButton
	// Method Description: When the CancelButton is pressed, we need to know which one the user navigated from, simultaneously
	// the setup process will not necessarily set it off with a "ReturnMaterial" call, so that case is also evaluated.
	public void ResetConfirmButton()
	{
		if (this.switchingMaterialCards)
		{
			this.confirmButtonAnimating = true;
			this.switchingMaterialCards = false;
			this.confirmButton.transform.parent.SetSiblingIndex(this.confirmButtonIndex);
			this.confirmButton.transform.parent.gameObject.SetActive(true);
			this.confirmRenoButton.interactable = false;
			this.confirmRushButton.interactable = false;
			this.confirmConsultationButton.interactable = false;
			this.confirmDonationButton.interactable = false;
			this.confirmCollectButton.interactable = false;
			this.confirmButton.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate
			{
				this.confirmButtonAnimating = false;
				this.confirmRenoButton.interactable = true;
				this.confirmRushButton.interactable = true;
				this.confirmConsultationButton.interactable = true;
				this.confirmDonationButton.interactable = true;
				this.confirmCollectButton.interactable = true;
			});
		}
		else
		{
			if (this.currentBonusLevel == -2)
			{
				this.confirmButton.transform.parent.transform.SetAsLastSibling();
				this.confirmButton.transform.parent.gameObject.SetActive(false);
				this.returningMaterial = true;
				ReturnMaterial();
			}
			else if (this.lastConfirmButtonIndex == -1 && this.confirmButtonIndex == -1)
			{
				this.confirmButton.transform.parent.transform.SetAsLastSibling();
				this.confirmButton.transform.parent.gameObject.SetActive(false);
				this.returningMaterial = true;
				this.currentBonusLevel = -2;
				ReturnMaterial();
			}
		}
	}
	
	// MethodName: Cancel
	// Method Description: Closes the UI piece that any one of the seven depth pages of the UI.
	public void Cancel(bool rapidClose = false)
	{
		if (this.confirmButtonAnimating || this.cardFlipAnimating)
		{
			return;
		}
		this.confirmStyleUIScript.Cancel();
		if (this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Tech)
		{
			if (!this.closing)
			{
				this.animator.PlayObjectDisappearAnim(delegate
				{
					GameUIScript.S.ToggleSelectionUI();
					GameUIScript.S.HideRenovationButton(false);
                    ManagerUIScript.S.HideMenuButton(false);
                    ManagerUIScript.S.HideCheckListButton(false, false);
                    ManagerUIScript.S.HideMissionButton(false);
                    ManagerUIScript.S.HideHouseSelectionButton(false);
				});
				GameUIScript.S.Cancel();
				this.closing = true;
			}
		}
		else if (this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Renovation)
		{
			if (this.currentBonusLevel > -2)
			{
				ManagerScript.S.Deadlines[this.workingRenovationID] = ManagerScript.S.CurrentTime + ManagerScript.S.RenovationTime[this.workingRenovationID];
				ManagerScript.S.HadEvents[workingRenovationID] = 2;
				ManagerScript.S.UpdateUserData(false, false, false, false, 0, 0, 0);
			}
			
			GameManagerScript.S.HighlightCollection((CollectionToolUIScript.CollectionType)GameUIScript.S.CurrentCollectionType, this.roomID, GameUIScript.S.CurrentSetType, false);
			
			StartCoroutine(SetupTechSelection(false, GameSelectionUIScript.ConstructionState.Current));
		}
		else if (this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Material)
		{	
			if (this.currentBonusLevel > -2)
			{
				ManagerScript.S.Deadlines[this.workingRenovationID] = ManagerScript.S.CurrentTime + ManagerScript.S.RenovationTime[this.workingRenovationID];
				ManagerScript.S.HadEvents[workingRenovationID] = 2;
				ManagerScript.S.UpdateUserData(false, false, false, false, 0, 0, 0);
			}
			GameManagerScript.S.HighlightCollection((CollectionToolUIScript.CollectionType)GameUIScript.S.CurrentCollectionType, this.roomID, GameUIScript.S.CurrentSetType, false);
			
			StartCoroutine(SetupTechSelection(false, GameSelectionUIScript.ConstructionState.Current));
		}
		else if (this.renovationUILevel == GameSelectionUIScript.RenovationUILevel.Color)
		{
			this.lastConfirmButtonIndex = -1;
			this.confirmButtonIndex = -1;
			
			this.confirmButton.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
			{	
				GameUIScript.S.ResetConfirmButton();
			});

			if (rapidClose)
			{
				this.exitButton.GetComponent<Button>().interactable = false;
				this.closing = true;
			}
		}
	}

	// MethodName: Return
	// Method Description: Returns from the materials screen to the renovation screen again.
	public void Return()
	{
		GameManagerScript.S.HighlightCollection((CollectionToolUIScript.CollectionType)GameUIScript.S.CurrentCollectionType, this.roomID, GameUIScript.S.CurrentSetType, false);
		this.returning = false;
		this.SetupRenovation(this.roomID, this.showMin, this.currentDirectCollection, this.currentDirectMaterial, this.currentDirectColor, -2, -1, type);	
	}

	// MethodName: ReturnMaterial
	// Method Description: Returns from the colors screen to the materials screen.
	public void ReturnMaterial()
	{
		switch (this.type)
		{
		case CollectionToolUIScript.CollectionType.furniture:
			this.SetupMaterials(this.currentIndex, this.onCurrentRenovation);
			break;
		case CollectionToolUIScript.CollectionType.walls:
			this.SetupMaterials(this.currentIndex, this.onCurrentRenovation);
			break;
		case CollectionToolUIScript.CollectionType.floors:
			this.SetupMaterials(this.currentIndex, this.onCurrentRenovation);
			break;
		case CollectionToolUIScript.CollectionType.breakable:
			this.SetupBreakable();
			break;
		}
	}
	
	// MethodName: UpdateTitle
	// Method Description: Update the title of the page itself by updating both the Constructing and Staging replacements for the header.
	public void UpdateTitle()
	{
		this.menuTitle.text = title;
		this.menuTitleCentered.text = title;
	}
	
	// MethodName: ResizeRenoButtons
	// Method Description: If you have under or more than the max amount of renovation buttons, they are resized and then fixed so they are aligned to the top.
	public void ResizeRenoButtons(int numItems, float newHeight)
	{
		if (numItems == 0)
		{
			return;
		}
		
		// Make sure they are horizontally aligned left and vertically aligned top
		this.renoSelectionList.sizeDelta = new Vector2(this.renoListWidth, newHeight + 240 + this.renoSelectionList.GetComponent<VerticalLayoutGroup>().spacing * numItems);

		for (int i = 0; i < numItems; i++)
		{
			this.renoButtons[i].SetActive(true);
		}
		
		this.StartCoroutine("TopAlignButtons");
	}
	
	// MethodName: ResizeTechButtons
	// Method Description: If you have under or more than the max amount of renovation buttons, they are resized and then fixed so they are aligned to the top.
	public void ResizeTechButtons(int numItems)
	{
		// Make sure they are horizontally aligned left and vertically aligned top
		this.renoListHeight = Mathf.CeilToInt(((float)numItems + 4f) / 2f) * 350;
		this.techSelectionList.sizeDelta = new Vector2(this.renoListWidth, this.renoListHeight);
		
		for (int i = 0; i < numItems; i++)
		{
			this.techButtons[i].SetActive(true);
		}

		this.StartCoroutine("TopAlignTabs");
	}
	
	// MethodName: ClearButtons
	// Method Description: Call to remove all of the unused buttons from the page
	private void ClearButtons()
	{
		if (this.renoButtons == null)
		{
			this.GrowButtonPool();
		}
		else
		{
			for (int i = 0; i < this.renoButtons.Count && this.renoButtons[i].activeInHierarchy; i++)
			{
				this.renoButtons[i].SetActive(false);
			}
		}
		this.consultationButton.interactable = true;
		this.confirmButton.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate
		{	
			GameUIScript.S.ResetConfirmButton();
		});
	}

	// MethodName: ClearTechButtons
	// Method Description: Call to remove all of the unused buttons from the page
	private void ClearTechButtons()
	{
		if (this.techButtons == null)
		{
			this.GrowTabPool();
		}
		else
		{
			for (int i = 0; i < this.techButtons.Count && this.techButtons[i].activeInHierarchy; i++)
			{
				this.techButtons[i].SetActive(false);
			}
		}
	}

	// MethodName: ConsultationSwitch
	// Method Description: Shows the current text of the consultation button and if the user is requesting a consultation or not.
	public void ConsultationSwitch(int mode = -1)
	{
		switch (mode)
		{
			// default toggle
		case -1:
			this.requestingConsultation = !this.requestingConsultation;
			break;
			// False
		case 0:
			this.requestingConsultation = false;
			break;
			// True
		case 1:
			this.requestingConsultation = true;
			break;
		default:
			break;
		}
		
		if (this.requestingConsultation)
		{
			this.consultationButtonText.text = GameTextManager._instance.GetText("ui_renovation_consultationdoityourself", GameTextManager.GameTextType.game, "Do it Yourself");
			// RGB 59 89 152 255
			this.header.color = new Color32(59, 89, 152, 255);
			this.characteristicsText.gameObject.SetActive(false);
			this.consultationText.gameObject.SetActive(true);
		}
		else
		{
			this.consultationButtonText.text = GameTextManager._instance.GetText("ui_renovation_consultationget", GameTextManager.GameTextType.game, "Get Consultation");
			this.header.color = new Color(1f, 1f, 1f);
			this.characteristicsText.gameObject.SetActive(true);
			this.consultationText.gameObject.SetActive(false);
		}
		for (int i = 0; i < this.techButtons.Count; i++)
		{
			this.techButtons[i].transform.Find("Base/TechButton").GetComponent<SelectionTabScript>().ShowMax(requestingConsultation);
		}
		this.DisplayCharacteristics();
	}
	
	// MethodName: GetHelp
	// Method Description: Leaves the request mode, cancels the UI, and then asks for the consultation with the current costs and time.
	public void GetHelp()
	{
		// Always guaranteed a XX0000 HIGHLIGHT since we need the consultation UI view to return.
		this.ConsultationSwitch(0);
		GameUIScript.S.Cancel();
		if (this.type == CollectionToolUIScript.CollectionType.furniture)
		{
			ManagerScript.S.SetConsultation(GameUIScript.S.CurrentRoom, this.type, GameUIScript.S.CurrentSetType, this.consultationMaterial, this.consultationCost, this.currentStagingCollection, this.consultationSoftCost, this.consultationTimer);
		}
		else
		{
			ManagerScript.S.SetConsultation(GameUIScript.S.CurrentRoom, this.type, -1, this.consultationMaterial, this.consultationCost, -1, this.consultationSoftCost, this.consultationTimer);
		}
	}

	// MethodName: LeftAlignButtons
	// Method Description: Waits for a frame, then sets the scroll bar horizontally all the way to the left.
	private IEnumerator LeftAlignButtons()
	{
		yield return new WaitForEndOfFrame();
		this.renoSelectionScrollPanel.horizontalNormalizedPosition = 0f;
	}
	
	// MethodName: TopAlignButtons
	// Method Description: Waits for a frame, then sets the scroll bar vertically all the way to the top.
	private IEnumerator TopAlignButtons()
	{
		yield return new WaitForEndOfFrame();
		this.renoSelectionScrollPanel.verticalNormalizedPosition = 1f;
	}
	
	// MethodName: LeftAlignTabs
	// Method Description: Waits for a frame, then sets the scroll bar horizontally all the way to the left.
	private IEnumerator LeftAlignTabs()
	{
		yield return new WaitForEndOfFrame();
		this.techSelectionScrollPanel.horizontalNormalizedPosition = 0f;
	}
	
	// MethodName: TopAlignTabs
	// Method Description: Waits for a frame, then sets the scroll bar vertically all the way to the top.
	private IEnumerator TopAlignTabs()
	{
		yield return new WaitForEndOfFrame();
		this.techSelectionScrollPanel.verticalNormalizedPosition = 1f;
	}
	
	// MethodName: GrowButtonPool
	// Method Description: increments the pool size of the button pool
	private void GrowButtonPool()
	{
		if (this.renoButtons == null)
		{
			this.renoButtons = new List<GameObject>();
			for (int i = 0; i < this.poolSize; i++)
			{
				this.renoButtons.Add(Instantiate(Resources.Load("UI/SelectionButton")) as GameObject);
				this.renoButtons[i].transform.SetParent(this.renoSelectionList, false);
				this.renoButtons[i].SetActive(false);
			}
		}
		else
		{
			this.renoButtons.Add(Instantiate(Resources.Load("UI/SelectionButton")) as GameObject);
			this.renoButtons[this.poolSize].transform.SetParent(this.renoSelectionList, false);
			this.renoButtons[this.poolSize].SetActive(false);
			this.poolSize++;
		}
		this.confirmButton.transform.parent.SetAsLastSibling();
	}
	
	// MethodName: GrowTabPool
	// Method Description: increments the pool size of the button pool
	private void GrowTabPool()
	{
		if (this.techButtons == null)
		{
			this.techButtons = new List<GameObject>();
			for (int i = 0; i < this.poolSize; i++)
			{
				this.techButtons.Add(Instantiate(Resources.Load("UI/TechSelectButton")) as GameObject);
				this.techButtons[i].transform.SetParent(this.techSelectionList.transform, false);
				this.techButtons[i].SetActive(false);
				this.techButtons[i].transform.Find("Base/TechButton").GetComponent<SelectionTabScript>().ShowMax(requestingConsultation);
			}
		}
		else
		{
			this.techButtons.Add(Instantiate(Resources.Load("UI/TechSelectButton")) as GameObject);
			this.techButtons[this.tabSize].transform.SetParent(this.techSelectionList.transform, false);
			this.techButtons[this.tabSize].SetActive(false);
			techButtons[this.tabSize].transform.Find("Base/TechButton").GetComponent<SelectionTabScript>().ShowMax(requestingConsultation);
			this.tabSize++;
		}
	}
	
	// MethodName: OnEnable
	// Method Description: When the UI is redrawn again, we need to make sure that the variables are reset so that we can properly animate the UI
	private void OnEnable()
	{
		this.closing = false;
		this.cardFlipAnimating = false;
		this.confirmButtonAnimating = false;
		this.cardFlipTimer = 0;
		this.animator.PlayObjectAppearAnim(delegate
		{
		}, 0);
		this.exitButton.GetComponent<Button>().interactable = true;
	}

	private string FormatTime(TimeSpan ts)
	{
		if (ts.Days > 0)
		{
			return string.Format("{0}{1}  {2}{3}", ts.Days, GameTextManager._instance.GetText("days", GameTextManager.GameTextType.game, "d"), ts.Hours, GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h"));
		}
		if (ts.Hours > 0)
		{
			return string.Format("{0}{1}  {2}{3}", ts.Hours, GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, "h"), ts.Minutes, GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m"));
		}
		if (ts.Minutes > 0)
		{
			return string.Format("{0}{1}  {2}{3}", ts.Minutes, GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, "m"), ts.Seconds, GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s"));
		}
		return string.Format("{0}{1}", ts.Seconds, GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, "s"));
	}

	private int GetCollection(int uncalculatedCollection)
	{
		int collection = uncalculatedCollection;
		if (collection >= 10000)
		{
			collection = Mathf.FloorToInt(uncalculatedCollection / 10000f);
		}
		else
		{
			collection = 0;
		}
		return collection;
	}
	
	private int GetMaterial(int uncalculatedCollection)
	{
		int material = 0;
		if (uncalculatedCollection >= 10000)
		{
			material = Mathf.FloorToInt(((uncalculatedCollection % 10000f) / 100f));
		}
		else if (uncalculatedCollection >= 100)
		{
			material = Mathf.FloorToInt(uncalculatedCollection / 100f);
		}
		else
		{
			material = 0;
		}
		return material;
	}
}
