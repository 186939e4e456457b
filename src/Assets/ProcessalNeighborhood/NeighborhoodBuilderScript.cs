using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// This is the editor for a city: a base map, lots placed on it, and neighborhoods whose houses get
/// templates assigned. houses, houseObjs and the keys of houseLabels share one index space, which
/// every add, delete and load keeps aligned.
/// </summary>
public class NeighborhoodBuilderScript : MonoBehaviour {

    public static NeighborhoodBuilderScript S;

    /// <summary>
    /// Click handles placing, placingSpecial, deleting and assign, and UnClick finishes placing and
    /// placingSpecial.
    /// </summary>
    private enum EditMode
    {
        none = 0, // Unspecified, no functions.
        placing = 1, // Placing a lot. (E,g, full house)
        placingSpecial = 2, // Placing a work/officespace/school/retail/junk lot.
        assign = 3, // Assigning a house template to a house lot.
        marking = 4, // Marking as non-sellable.
        unmarking = 5, // Marking as sellable.
        deleting = 6, // Delete a lot and its house.
        disabled = 7, // Used when in UI.
    }

    private ConfirmUIScript confirmUIScript; // Confirm UI.
    private SaveLoadNeighborhoodUIScript saveLoadNeighborhoodUIScript; // Save Load Neighborhood UI.
    private CharacteristicsToolUIScript characteristicsToolUIScript; // Characteristic Tool UI.
    private TechTreeToolUIScript techTreeToolUIScript; // Tech Tree Tool UI.
    private Text fileNameText; // City's or neighborhood's file name.
    private Dropdown currentNeighborhoodDropdown; // City's current selected neighorhood.

    private List<GameObject> houseObjs = new List<GameObject>(); // All housing game objects currrently in city.
    private Dictionary<int, GameObject> houseLabels = new Dictionary<int, GameObject>(); // All house label UI connected to housing game objs.
    private List<House> houses = new List<House>(); // All houses currently in city.
    private List<string> allocatedHouseFileName = new List<string>(); // All names of house templates.
    private List<Template> templates = new List<Template>(); // All templates, to get access to the house style and such.

    private GameObject currentPlacingObj = null; // Current lot obj being placed.
    private GameObject map = null; // The city's current map.
    private SelectionNeighborhoodUIScript selectionNeighborhoodUIScipt; // Selection Neighborhood UI.
    private GameObject panel; // The Building Panel.

    List<string> neighborhoodFileNames = new List<string>();// All file names of neighborhoods in city.
    List<string> neighborhoodNames = new List<string>();// All names of neighborhoods in city.
    List<int> neighborhoodIDs = new List<int>();// All ids of neighborhoods in city.

    private EditMode editMode = EditMode.none; // Current edit mode.

    public Material markedMaterial; // Material of non-sellable lots.
    public Material unmarkedMaterial; // Material of sellable lots.

    // All characteristics for neighborhood.
    private int[] charFamilySize = new int[5];
    private int[] charJob = new int[5];
    private int[] charLifestyle = new int[10];
    private int[] charAesthetics = new int[4];
    private int schoolRating;
    private int avgIncomeRating;
    private int growthRating;
    private int minHousePrice;
    private int maxHousePrice;
    private int secondPerOffer;

    private RaycastHit hit; // Hit from raycasting from camera view.
    public LayerMask mask; // Mask used for building placement.
    private bool canRotate = false; // Whether the object can rotate.
    private bool heldDown = false; // Whether the object is being held down. (Mouse down)

    private float lastAngle = 0f; // The last angle used when rotating. (To make movement in 45 degrees)
    private Vector3 startRotationPos = Vector3.zero; // Start rotation position of the lot.

    private ErrorTextUIScript errorTextUIScript; // Error text UI. 
    
	// Used for Neighborhood Representation.
	private int maxRooms = 1;
	private string architecture = string.Empty;
	private string neighborhoodType = string.Empty;
	private string medianRange = string.Empty;

	// Used for saving.
	private Vector3 mapPosition = new Vector3 (0f, 0f, 0f);
	private string level = "1";
	private string mapType = string.Empty;
	private int currentNeighborhoodID = -1;
	private int currentAllocatedHouseIndex = -1;

    // Used in resetting lot placement.
	private Vector3 movingLastPos = new Vector3 (-1f, -1f, -1f);
	private Quaternion movingLastRot = Quaternion.identity;

    // Used for saving and loading.
	private string cityFileName = string.Empty;
	private string cityName = string.Empty;
	private string neighborhoodName = string.Empty;
	private string currentNeighborhoodFilename = string.Empty;
	private string currentNeighborhoodName = string.Empty;

    // Used for swapping/moving a lot placement.
	private int currentlyMovingHouseID = -1;

    // ID filter, used for allowable buildout.
	private string idFilter = string.Empty;

    /// <summary>
    /// S is set in Awake so that other scripts can reach it from their Start.
    /// </summary>
    private void Awake() {
        S = this;
    }

    // Use this for initialization
    void Start () {

		// The child indexes below follow this object's hierarchy, and reordering its children
		// changes what they find. The tool panels start hidden.
		errorTextUIScript = ErrorTextUIScript.S;

		// Get and save all components.
		fileNameText = transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Text> ();
		panel = transform.GetChild (0).gameObject;
		selectionNeighborhoodUIScipt = transform.GetChild(0).GetChild(2).GetComponent<SelectionNeighborhoodUIScript>();
		confirmUIScript = transform.GetChild(2).GetComponent<ConfirmUIScript>();
		saveLoadNeighborhoodUIScript = transform.GetChild(1).GetComponent<SaveLoadNeighborhoodUIScript>();
		characteristicsToolUIScript = transform.GetChild(4).GetComponent<CharacteristicsToolUIScript>();
		techTreeToolUIScript = transform.GetChild(5).GetComponent<TechTreeToolUIScript>();

		currentNeighborhoodDropdown = transform.GetChild(0).GetChild(1).GetChild(7).GetComponent<Dropdown>();

		// Disable various UI components.
        confirmUIScript.gameObject.SetActive(false);
        saveLoadNeighborhoodUIScript.gameObject.SetActive(false);
        characteristicsToolUIScript.gameObject.SetActive(false);
		techTreeToolUIScript.gameObject.SetActive(false);

        // Get all file names for house templates.
		allocatedHouseFileName = ManagerScript.S.FileNames;
        // templates[i] is loaded from allocatedHouseFileName[i], and assign mode relies on the two
        // lists sharing indexes.
        for (int i = 0; i < allocatedHouseFileName.Count; i++)
        {
            // Load all templates.
            templates.Add(ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, allocatedHouseFileName[i], false));
        }


		// Add a listener to a change to the current neighborhood dropdown.
        currentNeighborhoodDropdown.onValueChanged.AddListener(delegate {
			// This guards against an empty list or an out-of-range selection such as -1. The
			// options are neighborhoodFileNames in the same order, so the index maps straight into
			// that list.
			if (currentNeighborhoodDropdown.options.Count > 0 && currentNeighborhoodDropdown.value > -1 && currentNeighborhoodDropdown.value < currentNeighborhoodDropdown.options.Count)
	        {
	            LoadNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, neighborhoodFileNames[currentNeighborhoodDropdown.value], true);
	        }
		});
    }

    /// <summary>
    /// UI function that is called whenever mouse moves.
    /// </summary>
    /// <param name="pos"></param>
	public void MouseMove(Vector3 pos) {

		Ray ray = Camera.main.ScreenPointToRay (pos);
		
		// While placing, only layers in mask are hit, so the preview follows those. In other modes
		// any collider counts, such as a placed Structure to delete or assign.
		if (editMode == EditMode.placing || editMode == EditMode.placingSpecial) {
            // Raycast and only get objects in the mask.
            Physics.Raycast(ray, out hit, 1000f, mask);
		} else {
            // Raycast without checking any mask.
            Physics.Raycast(ray, out hit, 1000f);
		}

		if (heldDown) {
			if (editMode == EditMode.placing || editMode == EditMode.placingSpecial) {
				if (canRotate) {
                    // If mouse distance from where you first clicked > 150, set object to look at raycast position.
					if (Vector3.Distance (startRotationPos, pos) > 150f) {
						// The target keeps the lot's own y, so LookAt only turns the lot about the
						// vertical axis.
						currentPlacingObj.transform.LookAt (new Vector3(hit.point.x, currentPlacingObj.transform.position.y, hit.point.z));
					} else if (Vector3.Distance (startRotationPos, pos) > 10f) {
						// Else, get the rotation angle and round it by 45 degrees.
						Vector3 rotationVec = (startRotationPos - pos);
						rotationVec.Normalize ();

						float angle = Vector3.Angle (Vector3.right, rotationVec);
						float direction = Mathf.Sign(Vector3.Dot(Vector3.forward, Vector3.Cross(Vector3.right, rotationVec)));
						// Vector3.Angle gives 0 to 180, and the sign of the cross product picks
						// the side, so this maps the drag onto 0 to 360. For example, rotationVec
						// (1,0,0) gives 180, (0,1,0) gives 90 + 180 = 270, (0,-1,0) gives -90 +
						// 180 = 90, and (-1,0,0) gives (180 + 180) % 360 = 0. Mathf.Sign returns 1
						// for zero, so the two horizontal cases count as positive.
						angle = (angle * direction + 180) % 360;

						// Make angle have a circularity of 8 (45 degrees each)
						if (angle > lastAngle + 45f) {
							lastAngle += 45f;
							// lastAngle moves only one 45-degree step per call, starting from 0. A
							// drag that crosses to just under 360 first steps lastAngle to 45 and
							// then 90. At 90, with the angle above 315, lastAngle is reset to 360
							// so that stepping continues downwards from the seam.
							if (lastAngle == 90f && angle > 315f) {
								lastAngle = 360f;
							}
							// Only multiples of 45 are applied, so the lot snaps to one of 8
							// headings.
							currentPlacingObj.transform.rotation = Quaternion.Euler (0, -lastAngle, 0);
						} else if (angle < lastAngle - 45f) {
							lastAngle -= 45f;
							// This is the mirror case. Stepping down to 270 while the angle is
							// under 45 resets lastAngle to 0.
							if (lastAngle == 270f && angle < 45f) {
								lastAngle = 0f;
							}
							currentPlacingObj.transform.rotation = Quaternion.Euler (0, -lastAngle, 0);
						}
					}
				} else {
					// Check if mouse distance from start rotation position > 50, set canRotate to true.
					if (Vector3.Distance (startRotationPos, pos) > 50f) {
						lastAngle = 0f;
						canRotate = true;
					}
				}
			}
		} else {
			// Not held down, move along ghost position.
			if (hit.collider != null) {
				if (editMode == EditMode.placing || editMode == EditMode.placingSpecial)
                {
                    // Follow preview object to hit point if there is one.
					if (currentPlacingObj != null) {
						currentPlacingObj.transform.position = hit.point;
					}
				}
			}
		}
	}

    /// <summary>
    /// UI function that is called whenever mouse is clicked.
    /// </summary>
    /// <param name="pos"></param>
	public void Click(Vector3 pos) {
        // hit is the raycast stored by the last MouseMove, not one cast from pos, so Click acts on
        // wherever the cursor was last moved.
        if (hit.collider != null) {
            GameObject hitobj = hit.collider.gameObject;

			if (editMode == EditMode.placing || editMode == EditMode.placingSpecial) {

				// The overlap radius is the preview's x scale. Any Structure or SpecialStructure
				// other than the preview itself inside that radius blocks placement, and heldDown
				// stays false, so UnClick does nothing.
				Collider[] hitColliders = Physics.OverlapSphere (hit.point, currentPlacingObj.transform.localScale.x);

				foreach (Collider col in hitColliders) {
					if (col.gameObject != currentPlacingObj) {
                        if (col.tag == "Structure" || col.tag == "SpecialStructure") {
                            errorTextUIScript.Error = "Space occupied!";
                            return;
						}
                    }
				}

				// Set start rotation position to pos, cannot rotate, heldDown is true.
				startRotationPos = pos;
				canRotate = false;
				heldDown = true;
			} else if (editMode == EditMode.deleting) {
				// Remove house from list of houses and housing game objs.
				// Then destroy the game object.
				if (hitobj.tag == "Structure") {
					// Houses are matched to the clicked object by position, so each House's
					// MapPosition has to track its object. UnClick, SaveCity and SaveNeighborhood
					// copy positions back for this.
					int houseID = houses.FindIndex (x => x.MapPosition == hitobj.transform.position);
					houseObjs.RemoveAt (houseObjs.FindIndex (x => x == hitobj));
					// houses and houseObjs must lose the same lot to stay index-aligned. The label
					// keys above houseID then shift down by one.
					houses.RemoveAt (houseID);
                    RemoveHouseLabel(houseID);
                    Destroy(hitobj);
                }
            } else if (editMode == EditMode.assign) {
                if (hitobj.tag == "Structure") {
                    if (currentNeighborhoodID > -1) {
                        // Assign a house's stats and template with the clicked on house obj.
                        int houseID = houses.FindIndex(x => x.MapPosition == hitobj.transform.position);
                        // currentAllocatedHouseIndex indexes both templates and
                        // allocatedHouseFileName, which Start fills in the same order.
                        houses[houseID].HouseName = templates[currentAllocatedHouseIndex].Style;
                        houses[houseID].HouseTemplateFileName = allocatedHouseFileName[currentAllocatedHouseIndex];
                        Debug.LogError("Assigning house from " + houses[houseID].NeighborhoodID + " to " + currentNeighborhoodID);
                        houses[houseID].NeighborhoodID = currentNeighborhoodID;
                        GameObject outVal = null;
                        // Labels are keyed by the house's index in houses. An existing label is
                        // relabelled instead of a second one being created.
                        houseLabels.TryGetValue(houseID, out outVal);
                        if (outVal != null) {
                            houseLabels[houseID].transform.GetChild(0).GetComponent<Text>().text = allocatedHouseFileName[currentAllocatedHouseIndex];
                        } else {
                            // Display a label above house of the house's template's file name.
                            GameObject houseLabelObj = Instantiate(Resources.Load<GameObject>("UI/HouseLabel"), Vector3.zero, Quaternion.identity) as GameObject;
                            houseLabelObj.GetComponent<HouseLabelUIScript>().SetHouse(hitobj);
                            houseLabelObj.transform.GetChild(0).GetComponent<Text>().text = allocatedHouseFileName[currentAllocatedHouseIndex];
                            houseLabels.Add(houseID, houseLabelObj);
                        }
                    } else {
                        ErrorTextUIScript.S.Error = "Not currently selecting a city's neighborhood!";
                    }
                }
            }
        }
    }

    /// <summary>
    /// UI function that is called when user unfocuses mouse key (I.E, Unclick the mouse)
    /// </summary>
    public void UnClick() {
		if (heldDown) {
			if (editMode == EditMode.placing) {
				// A currentlyMovingHouseID of -1 means a new lot, appended to houses and houseObjs
				// at the same index. Otherwise the existing entry is moved and its object is not
				// added again.
				if (currentlyMovingHouseID == -1) {
					// Get the current positiona and rotation of the placed obj, and add it to a house obj to keep for data.
					// Also save the game obj instance into the container.
					House newHouse = new House ();
					newHouse.MapPosition = currentPlacingObj.transform.position;
					newHouse.MapRotation = currentPlacingObj.transform.rotation;
					newHouse.LotTypeID = currentPlacingObj.name;
					houses.Add (newHouse);
					houseObjs.Add (currentPlacingObj);
					currentPlacingObj = null;
					editMode = EditMode.none;
					panel.SetActive (true);
				} else {
                    // Changing a house's current position.
                    houses[currentlyMovingHouseID].MapPosition = currentPlacingObj.transform.position;
					houses[currentlyMovingHouseID].MapRotation = currentPlacingObj.transform.rotation;
					currentPlacingObj = null;
					editMode = EditMode.none;
					panel.SetActive (true);
					currentlyMovingHouseID = -1;
				}
				// (-1,-1,-1) marks "no stored position". Cancel checks only its x.
				movingLastPos = new Vector3 (-1f, -1f, -1f);
			} else if (editMode == EditMode.placingSpecial) {
                // Set current obj to null, and reenable UI.
                currentPlacingObj = null;
				editMode = EditMode.none;
				panel.SetActive (true);
				movingLastPos = new Vector3 (-1f, -1f, -1f);
			}
        }
        heldDown = false;
    }

    /// <summary>
    /// Cancel any action being done. (If you're moving something, it'll reset it to where it was)
    /// </summary>
	public void Cancel() {
		if (editMode == EditMode.placing || editMode == EditMode.placingSpecial) {
			// With no stored position, the preview object is destroyed. With one, the lot returns
			// to its stored position and rotation.
			if (movingLastPos.x == -1) {
                // If no previous position is saved, destroy the instantiated game object.
				Destroy (currentPlacingObj);
				currentPlacingObj = null;
			} else {
                // Else set position and rotate to the previously saved position and rotation to the stored one.
                currentPlacingObj.transform.position = movingLastPos;
				currentPlacingObj.transform.rotation = movingLastRot;
			}
		}
		editMode = EditMode.none;
		panel.SetActive (true);
        saveLoadNeighborhoodUIScript.gameObject.SetActive(false);
        confirmUIScript.gameObject.SetActive(false);
		movingLastPos = new Vector3 (-1f, -1f, -1f);
	}

    /// <summary>
    /// UI functin ot enter deleting mode.
    /// </summary>
    public void Deleting() {
        Cancel();
        editMode = EditMode.deleting;
        panel.SetActive(false);
    }

    /// <summary>
    /// Destroy the label of a removed house and shift the labels of the following houses down by one.
    /// </summary>
    /// <param name="houseID"></param>
    private void RemoveHouseLabel(int houseID) {
        // houseLabels is keyed by index into houses, so after a house is removed every key above
        // houseID must drop by one. For example, keys {0, 2, 3} with houseID 2 destroy label 2 and
        // leave {0, 2}, where the new 2 is the old 3. A fresh dictionary is built because keys
        // cannot be renamed while enumerating.
        GameObject label = null;
        if (houseLabels.TryGetValue(houseID, out label)) {
            Destroy(label);
            houseLabels.Remove(houseID);
        }
        Dictionary<int, GameObject> shifted = new Dictionary<int, GameObject>();
        foreach (KeyValuePair<int, GameObject> pair in houseLabels) {
            shifted.Add(pair.Key > houseID ? pair.Key - 1 : pair.Key, pair.Value);
        }
        houseLabels = shifted;
    }

    /// <summary>
    /// Called by UI selection to switch maps.
    /// Also instantiate and enable all lot objects and save them into the array.
    /// </summary>
    /// <param name="map"></param>
    public void SwitchMap(GameObject map, string id) {
        // The map's own lots under "Lots" are appended to houses and houseObjs in child order.
        // LoadCity relies on this order: saved houses beyond that count are lots placed by hand.
        mapType = id;
        Destroy(this.map);
        this.map = Instantiate(map);
        this.map.transform.position = Vector3.zero;
        this.map.transform.rotation = Quaternion.identity;
        if (this.map.transform.Find("Lots") != null)
        {
            foreach (Transform lot in this.map.transform.Find("Lots"))
            {
                House h = new House();
                h.MapPosition = new Vector3(lot.position.x, lot.position.y, lot.position.z);
                h.MapRotation = new Quaternion(lot.rotation.x, lot.rotation.y, lot.rotation.z, lot.rotation.w);
                h.LotTypeID = lot.name;
                houses.Add(h);
                houseObjs.Add(lot.gameObject);
            }
        }
    }

    /// <summary>
    /// Called by UI selection to place a full house.
    /// </summary>
    /// <param name="lottype"></param>
    /// <param name="id"></param>
    public void PlaceLot(GameObject lottype, string id) {
        // The clone takes the prefab's name instead of Instantiate's suffixed one, because UnClick
        // stores the name as LotTypeID and LoadCity passes it to GetLots to recreate the lot.
        currentPlacingObj = Instantiate(lottype, Vector3.zero, Quaternion.identity);
        currentPlacingObj.name = lottype.name;
        editMode = EditMode.placing;
        panel.SetActive (false);
    }

    /// <summary>
    /// Called by UI selection to place a special lot (E,g, junk, retail)
    /// </summary>
    /// <param name="obj"></param>
    public void PlaceSpecialLot(GameObject obj) {
		currentPlacingObj = obj;
		editMode = EditMode.placingSpecial;
        panel.SetActive(false);
	}

    /// <summary>
    /// Called by UI selection to switch to mark lots as non-sellable.
    /// </summary>
    public void AssignUnsellable() {
        editMode = EditMode.marking;
        panel.SetActive(false);
    }

    /// <summary>
    /// Called by UI selection to switch to mark lots as sellable.
    /// </summary>
    public void AssignSellable() {
        editMode = EditMode.unmarking;
        panel.SetActive(false);
    }

    /// <summary>
    /// Called by UI selection to enter assignment mode.
    /// </summary>
    /// <param name="id"></param>
    public void AssignHouse(int id) {
        currentAllocatedHouseIndex = id;
        editMode = EditMode.assign;
		panel.SetActive (false);
	}

    /// <summary>
    /// Called to reset all structure currently built.
    /// All game objs will be destroyed.
    /// </summary>
    public void ResetNeighborhood() {

        // Reset the UI choice.
        ShowMaps();

        // Destroy the current map.
        Destroy(map);
        map = null;

        // Destroy and clear all house texts.
        int[] houseLabelKeys = new int[houseLabels.Count];
        houseLabels.Keys.CopyTo(houseLabelKeys, 0);
        for (int i = 0; i < houseLabels.Count;i ++)
        {
            Destroy(houseLabels[houseLabelKeys[i]]);
        }

        // CLear out all containers.
        houseLabels.Clear();
        foreach (GameObject obj in houseObjs) {
            Destroy(obj);
        }
        houseObjs.Clear();
        houses.Clear();
        neighborhoodNames.Clear();
        neighborhoodFileNames.Clear();
        neighborhoodIDs.Clear();
        currentNeighborhoodDropdown.ClearOptions();

        // Reset all miscellaneous info.
        neighborhoodName = string.Empty;
        cityName = string.Empty;
        cityFileName = string.Empty;
        mapType = string.Empty;
        currentNeighborhoodID = -1;
        currentNeighborhoodFilename = string.Empty;
        currentNeighborhoodName = string.Empty;
        mapPosition = new Vector3(0f, 0f, 0f);
        level = "1";
        ManagerScript.S.CurrentNeighborhood = string.Empty;
        ManagerScript.S.CurrentNeighborhoodID = -1;
        fileNameText.text = "Untitled";
    }

    /// <summary>
    /// UI function to set save a city with a given path, filename, and city name.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="filename"></param>
    /// <param name="name"></param>
    public void SaveCity(string path, string filename, string name) {
		cityName = name;
		// The name is lowercased, and the lowered form is what gets shown and kept in
		// cityFileName.
		filename = filename.ToLower ();

        City c = new City();
        
        // houses[i] and houseObjs[i] are the same lot, so positions are copied from the scene
        // objects before saving. maxRooms only grows here, while SaveNeighborhood resets it to 0.
        for (int i = 0; i < houses.Count; i++)
        {
            House h = houses[i];

            // Save the house's current position.
            h.MapPosition = houseObjs[i].transform.position;

            // Save the maximum amount of rooms.
            int roomAmount = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, h.HouseTemplateFileName, false).RoomTypes.Count;
            if (roomAmount > maxRooms) {
                maxRooms = roomAmount;
            }
        }

        // Save basic city info.
		c.MapID = mapType;
		c.MapPosition = mapPosition;
		c.Level = level;
		c.CityName = name;
		c.Neighborhoods = neighborhoodFileNames;
		c.Houses = houses;

        // Loading each neighborhood below overwrites all these fields and ManagerScript's current
        // neighborhood, so they are captured here and restored after the loop. Holding the array
        // references is enough, because LoadNeighborhood assigns new references rather than
        // writing into these arrays.
        int prevID = ManagerScript.S.CurrentNeighborhoodID;
        string prevCurrentNeighborhood = ManagerScript.S.CurrentNeighborhood;
        string prevNeighborhoodName = neighborhoodName;
        int[] prevCharFamilySize = charFamilySize;
        int[] prevCharJob = charJob;
        int[] prevCharLifestyle = charLifestyle;
        int[] prevCharAesthetics = charAesthetics;
        int prevSchoolRating = schoolRating;
        int prevAvgIncomeRating = avgIncomeRating;
        int prevGrowthRating = growthRating;
        int prevMinHousePrice = minHousePrice;
        int prevMaxHousePrice = maxHousePrice;
        string prevArchitecture = architecture;
        string prevNeighborhoodType = neighborhoodType;
        string prevMedianRange = medianRange;
        int prevSecondPerOffer = secondPerOffer;
        string prevNeighborhoodFilename = currentNeighborhoodFilename;
        string prevCurrentNeighborhoodName = currentNeighborhoodName;
        string prevLevel = level;
        
        // Save each individual neighborhood house positions by loading the filename, and editing and saving it back into the file.
        for (int i = 0; i < neighborhoodNames.Count;i ++)
        {
            // With newFile false, SaveNeighborhood writes CurrentNeighborhoodID as the file's ID
            // and refreshes only houses with that ID.
            ManagerScript.S.CurrentNeighborhoodID = neighborhoodIDs[i];
            LoadNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, neighborhoodFileNames[i], false);
            SaveNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, neighborhoodFileNames[i], neighborhoodNames[i], name, false);
        }

        ManagerScript.S.CurrentNeighborhoodID = prevID;
        ManagerScript.S.CurrentNeighborhood = prevCurrentNeighborhood;
        neighborhoodName = prevNeighborhoodName;
        charFamilySize = prevCharFamilySize;
        charJob = prevCharJob;
        charLifestyle = prevCharLifestyle;
        charAesthetics = prevCharAesthetics;
        schoolRating = prevSchoolRating;
        avgIncomeRating = prevAvgIncomeRating;
        growthRating = prevGrowthRating;
        minHousePrice = prevMinHousePrice;
        maxHousePrice = prevMaxHousePrice;
        architecture = prevArchitecture;
        neighborhoodType = prevNeighborhoodType;
        medianRange = prevMedianRange;
        secondPerOffer = prevSecondPerOffer;
        currentNeighborhoodFilename = prevNeighborhoodFilename;
        currentNeighborhoodName = prevCurrentNeighborhoodName;
        level = prevLevel;
        ManagerScript.S.Save(path, filename, c);
        fileNameText.text = filename;
        cityFileName = filename;
    }

    /// <summary>
    /// Save a neighborhood with a given path, filename, name, and city name. (Persevere each characteristics)
    /// </summary>
    /// <param name="path"></param>
    /// <param name="filename"></param>
    /// <param name="name"></param>
    /// <param name="city"></param>
    public void SaveNeighborhood(string path, string filename, string name, string city, bool newFile) {
        maxRooms = 0;
		neighborhoodName = name;
		filename = filename.ToLower ();

        Neighborhood n = new Neighborhood();

        if (newFile)
        {
            // If it's a new file, get a new ID.
            int[] neighborhoodIDsArr = new int[ManagerScript.S.Neighborhoods.Keys.Count];
            ManagerScript.S.Neighborhoods.Keys.CopyTo(neighborhoodIDsArr, 0);
            int max = -1;
            foreach (int i in neighborhoodIDsArr)
            {
                if (i > max)
                    max = i;
            }
            n.NeighborhoodID = max + 1;
        } else {
            // Else take the one saved in the neighborhood manager.
            n.NeighborhoodID = ManagerScript.S.CurrentNeighborhoodID;
        }

        // Save the position and rotation of each house structure to save.
        for (int i = 0; i < houses.Count; i ++)
        {
            House h = houses[i];

            // Only houses assigned to the neighborhood being saved are refreshed, and that ID
            // comes from ManagerScript, not from n.
            if (h.NeighborhoodID == ManagerScript.S.CurrentNeighborhoodID)
            {
                h.MapPosition = houseObjs[i].transform.position;

                // Save template style and the maximum room count.
                Template t = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, h.HouseTemplateFileName, false);
                h.HouseName = t.Style;
                int roomAmount = t.RoomTypes.Count;
                    if (roomAmount > maxRooms) {
                    maxRooms = roomAmount;
                }
            }
        }

        // Save all characteristics and positions.
        n.NeighborhoodCityName = city;
        n.Level = level;
        n.NeighborhoodName = name;
        n.CharFamilySize = charFamilySize;
        n.CharJob = charJob;
        n.CharLifestyle = charLifestyle;
        n.CharAesthetics = charAesthetics;
        n.SchoolRating = schoolRating;
        n.AvgIncomeRating = avgIncomeRating;
        n.GrowthRating = growthRating;
        n.MinHousePrice = minHousePrice;
        n.MaxHousePrice = maxHousePrice;
        n.MaxRooms = maxRooms;
        n.Architecture = architecture;
        n.NeighborhoodType = neighborhoodType;
        n.MedianRange = medianRange;
        n.SecondPerOffer = secondPerOffer;
        ManagerScript.S.Save(path, filename, n);
        // The label keeps showing the city file name even after a neighborhood save.
        fileNameText.text = cityFileName;
        // After a new-file save, this makes the new ID current, so later saves with newFile false
        // reuse it.
        ManagerScript.S.CurrentNeighborhoodID = n.NeighborhoodID;
    }

    /// <summary>
    /// Load a city at a given path and filename.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="filename"></param>
    public void LoadCity(string path, string filename) {

        // Destroy all house labels.
        int[] houseLabelKeys = new int[houseLabels.Count];
        houseLabels.Keys.CopyTo(houseLabelKeys, 0);
        for (int i = 0; i < houseLabels.Count; i++)
        {
            Destroy(houseLabels[houseLabelKeys[i]]);
        }
        
        // Clear all containers.
        houseLabels.Clear();
        houses.Clear();
        neighborhoodNames.Clear();
        neighborhoodFileNames.Clear();
        neighborhoodIDs.Clear();
        foreach (GameObject obj in houseObjs) {
            Destroy(obj);
        }
        houseObjs.Clear();

        // Load the city.
        City c = ManagerScript.S.LoadCity(path, filename);

        // Set basic city info.
        cityName = c.CityName;
        mapType = c.MapID;
        mapPosition = c.MapPosition;
        level = c.Level;
        currentNeighborhoodID = -1;
        currentNeighborhoodFilename = string.Empty;
        currentNeighborhoodName = string.Empty;
        currentNeighborhoodDropdown.ClearOptions();

        // Add all neighborhood filenames, get the IDs and names and store into respected containers.
        neighborhoodFileNames = c.Neighborhoods;

        foreach (string s in neighborhoodFileNames) {
            // Each load overwrites the characteristic fields and ManagerScript's current
            // neighborhood. Passing false leaves currentNeighborhoodID alone until it is set
            // below.
            Neighborhood n = LoadNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, s, false);
            neighborhoodNames.Add(n.NeighborhoodName);
            neighborhoodIDs.Add(n.NeighborhoodID);
        }

        // Set the current neighborhood ID to the first of the array.
        if (neighborhoodNames.Count > 0) {
            // The first neighborhood becomes current. With none, the ID stays -1.
            currentNeighborhoodID = neighborhoodIDs[0];
        }

        // Add neighborhood filenames to current neighborhood dropdown.
        currentNeighborhoodDropdown.AddOptions(neighborhoodFileNames);

        // Switch the map.
        GameObject b = null;
		ManagerScript.S.GetMaps (c.MapID, out b);
		SwitchMap (b, c.MapID);

        // Place the lots placed beyond the map's own.
		for (int i = houses.Count; i < c.Houses.Count; i++) {
			GameObject lot = null;
			ManagerScript.S.GetLots (c.Houses [i].LotTypeID, out lot);
			houseObjs.Add (Instantiate (lot, c.Houses [i].MapPosition, c.Houses [i].MapRotation));
			houses.Add (c.Houses [i]);
		}

        // Save the house stats into the pre-loaded houses.
        for (int i = 0; i < c.Houses.Count; i++) {
			// Stats are copied for every entry, including the map lots, whose House objects
			// SwitchMap created without them.
			houses [i].NeighborhoodID = c.Houses [i].NeighborhoodID;
			houses [i].HouseName = c.Houses [i].HouseName;
			houses [i].HouseTemplateFileName = c.Houses [i].HouseTemplateFileName;
		}

        // Instantiate all house labels in the scene.
		string[] keys = new string[ManagerScript.S.Lots.Keys.Count];
		ManagerScript.S.Lots.Keys.CopyTo (keys, 0);

		for (int i = 0; i < c.Houses.Count; i++) {
			House h = c.Houses [i];
			if (h.HouseTemplateFileName != string.Empty) {
				GameObject displayLabelObj = Instantiate (Resources.Load<GameObject> ("UI/HouseLabel"), Vector3.zero, Quaternion.identity) as GameObject;
				displayLabelObj.transform.GetChild (0).GetComponent<Text> ().text = h.HouseTemplateFileName;
				displayLabelObj.GetComponent<HouseLabelUIScript> ().SetHouse (houseObjs[i]);
				// Label keys are indexes into houses, matching houseObjs[i].
				houseLabels.Add (i, displayLabelObj);
			}
		}

        fileNameText.text = filename;
        cityFileName = filename;
    }

    /// <summary>
    /// Load a single neighborhood.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="filename"></param>
    /// <returns></returns>
    public Neighborhood LoadNeighborhood(string path, string filename, bool isInCity = false) {

        // Load the neighborhood.
        Neighborhood n = ManagerScript.S.LoadNeighborhood(path, filename);

        // Save all info about the neighborhood.
        neighborhoodName = n.NeighborhoodName;
		charFamilySize = n.CharFamilySize;
		charJob = n.CharJob;
		charLifestyle = n.CharLifestyle;
		charAesthetics = n.CharAesthetics;
		schoolRating = n.SchoolRating;
		avgIncomeRating = n.AvgIncomeRating;
		growthRating = n.GrowthRating;
		minHousePrice = n.MinHousePrice;
		maxHousePrice = n.MaxHousePrice;
		architecture = n.Architecture;
		neighborhoodType = n.NeighborhoodType;
		medianRange = n.MedianRange;
        secondPerOffer = n.SecondPerOffer;
        currentNeighborhoodFilename = filename;
        currentNeighborhoodName = n.NeighborhoodName;
        level = n.Level;

        // Only the dropdown listener passes true. SaveCity and LoadCity pass false, so the
        // selected neighborhood ID is kept. ManagerScript's current neighborhood is updated either
        // way.
        if (isInCity) {
            currentNeighborhoodID = n.NeighborhoodID;
        }

        ManagerScript.S.CurrentNeighborhood = neighborhoodName;
        ManagerScript.S.CurrentNeighborhoodID = n.NeighborhoodID;
        return n;
    }

    /// <summary>
    /// Add a neighborhood to the current city.
    /// Save the info including: Filename, name, id.
    /// </summary>
	public void AddNeighborhood() {
		// Only the list side is lowercased before comparing, and currentNeighborhoodFilename is
		// compared as stored. A neighborhood already in the list is refused.
		if (currentNeighborhoodFilename != string.Empty && neighborhoodFileNames.FindIndex(x => x.ToLower() == currentNeighborhoodFilename) == -1) {
            currentNeighborhoodID = ManagerScript.S.CurrentNeighborhoodID;
            neighborhoodFileNames.Add(currentNeighborhoodFilename);
            neighborhoodNames.Add(currentNeighborhoodName);
            neighborhoodIDs.Add(currentNeighborhoodID);
            currentNeighborhoodDropdown.ClearOptions();
            currentNeighborhoodDropdown.AddOptions(neighborhoodFileNames);
			// Selecting the new last entry raises onValueChanged when the value changes, which
			// loads it through the listener set in Start.
			currentNeighborhoodDropdown.value = neighborhoodFileNames.Count - 1;
        } else {
            ErrorTextUIScript.S.Error = "Current neighborhood already present!";
        }
	}

    /// <summary>
    /// Remove the current neighborhood from city, and unassign the houses.
    /// </summary>
	public void RemoveNeighborhood() {
        if (currentNeighborhoodFilename != string.Empty && neighborhoodFileNames.FindIndex(x => x.ToLower() == currentNeighborhoodFilename) > -1) {
		
			// Destroy all labels, remove all house stats concerning theis neighborhood, recreate all labels.
			// Remove from containers.
			foreach (House h in houses) {
				// Houses of the removed neighborhood get ID -1 and an empty template, so the
				// rebuild below gives them no label.
				if (h.NeighborhoodID == currentNeighborhoodID) {
					h.NeighborhoodID = -1;
					h.HouseName = string.Empty;
					h.HouseTemplateFileName = string.Empty;
				}
			}

			int[] houseLabelIDs = new int[houseLabels.Count];
			houseLabels.Keys.CopyTo (houseLabelIDs, 0);

			for (int i = 0; i < houseLabels.Count; i++) {
                Destroy(houseLabels[houseLabelIDs[i]]);
			}
            houseLabels.Clear();

			// Labels are rebuilt for every house that still has a template, keyed by index as
			// elsewhere.
			for (int i = 0; i < houses.Count; i++) {
				House h = houses [i];
				if (h.HouseTemplateFileName != string.Empty) {
					GameObject displayLabelObj = Instantiate (Resources.Load<GameObject> ("UI/HouseLabel"), Vector3.zero, Quaternion.identity) as GameObject;
					displayLabelObj.transform.GetChild (0).GetComponent<Text> ().text = h.HouseTemplateFileName;
					displayLabelObj.GetComponent<HouseLabelUIScript> ().SetHouse (houseObjs[i]);
					houseLabels.Add (i, displayLabelObj);
				}
			}

			neighborhoodFileNames.Remove (currentNeighborhoodFilename);
			neighborhoodNames.Remove (currentNeighborhoodName);
			neighborhoodIDs.Remove (currentNeighborhoodID);
			currentNeighborhoodID = -1;
			currentNeighborhoodDropdown.ClearOptions ();
			currentNeighborhoodDropdown.AddOptions (neighborhoodFileNames);
			// -1 fails the listener's guard, so no neighborhood is loaded.
			currentNeighborhoodDropdown.value = -1;
        } else {
            ErrorTextUIScript.S.Error = "Current neighborhood not found in city!";
        }
    }

    /// <summary>
    /// Call the SelectionNeighborhoodUIScript to show all map selections.
    /// </summary>
    public void ShowMaps() {
        selectionNeighborhoodUIScipt.SetupMap();
    }

    /// <summary>
    /// Call the SelectionNeighborhoodUIScript to show all lot selections.
    /// </summary>
    public void ShowLots() {
		selectionNeighborhoodUIScipt.SetupLots ();
    }

    /// <summary>
    /// Call the SelectionNeighborhoodUIScript to show all allocation selections.
    /// </summary>
	public void ShowAllocated() {
		selectionNeighborhoodUIScipt.SetupAllocated ();
	}

	public void ShowSpecialLots() {
	}

    /// <summary>
    /// Call the techTreeToolUIScript to show ability.
    /// </summary>
    /// <param name="ability"></param>
    public void ShowAbility(Ability ability) {
        techTreeToolUIScript.ShowAbility(ability);
    }

    /// <summary>
    /// Call the techTreeToolUIScript to reposition ability.
    /// </summary>
    public void RepositionAbilities() {
        techTreeToolUIScript.RepositionAbilities();
    }

    /// <summary>
    /// UI function to enable the TechTreeToolUIScript.
    /// </summary>
    public void TechTreeTool() {
		// Click and UnClick have no branch for disabled, so map clicks do nothing while a tool
		// panel is open.
		editMode = EditMode.disabled;
		techTreeToolUIScript.Setup ();
		techTreeToolUIScript.gameObject.SetActive (true);
	}

    /// <summary>
    /// UI function to enable the CharacteristicsToolUIScript.
    /// </summary>
	public void CharacteristicsTool() {
		editMode = EditMode.disabled;
		characteristicsToolUIScript.Setup ();
		characteristicsToolUIScript.gameObject.SetActive (true);
	}

    /// <summary>
    /// UI function to switch to Build Tool.
    /// </summary>
    public void BuildTool() {
		SceneManager.LoadScene ("BuildTool");
	}

    /// <summary>
    /// UI function to save the current neighborhood on file.
    /// Prompts user to enter a file name.
    /// </summary>
    public void SaveNeighborhood()
    {
        // An empty name means no neighborhood has been loaded, so the user is asked for a file
        // name instead.
        if (currentNeighborhoodName != string.Empty)
        {
            SaveNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, currentNeighborhoodFilename, currentNeighborhoodName, cityName, false);
        } else {
            SaveAs(true);
        }
    }

    /// <summary>
    /// UI function to save a city.
    /// </summary>
    public void Save() {
		if (mapType == string.Empty) {
			errorTextUIScript.Error = "No map base instantiated!";
			return;
		}
		// cityName is set only by a city save or load, and fileNameText then holds the city file
		// name, which is reused as the target.
		if (cityName != string.Empty) {
            SaveCity(ManagerScript.SAVE_CITY_FOLDER_PATH, fileNameText.text, cityName);
        } else {
            SaveAs(false);
        }
    }

    /// <summary>
    /// UI function  to enable the SaveLoadNeighborhooodScript to save a neighborhood or a city.
    /// </summary>
    /// <param name="neighborhood"></param>
	public void SaveAs(bool neighborhood) {
		// A neighborhood can be saved without a map, but a city cannot.
		if (mapType == string.Empty && !neighborhood) {
			errorTextUIScript.Error = "No map base instantiated!";
			return;
		}
        saveLoadNeighborhoodUIScript.gameObject.SetActive (true);
		saveLoadNeighborhoodUIScript.Setup (true, neighborhood);
	}

    /// <summary>
    ///  UI function to enable the SaveLoadNeighborhoodScript to load a neighborhood or a city.
    /// </summary>
    /// <param name="isNeighborhood"></param>
	public void Load(bool isNeighborhood) {
		saveLoadNeighborhoodUIScript.gameObject.SetActive (true);
		saveLoadNeighborhoodUIScript.Setup (false, isNeighborhood);
	}

    public void ConfirmSaveLoad(ConfirmUIScript.SaveMode saveMode, string filename, string name, string city, bool isNeighborhood) {
        confirmUIScript.gameObject.SetActive(true);
        confirmUIScript.Setup(saveMode, filename, name, city, isNeighborhood);
    }

    #region Getters/Setters

    public List<string> AllocatedHouseFileName {
        get {
			return allocatedHouseFileName;
		}
		set {
			allocatedHouseFileName = value;
		}
	}

	public int[] CharFamilySize {
		get {
			return charFamilySize;
		}
		set {
			charFamilySize = value;
		}
	}

	public int[] CharJob {
		get {
			return charJob;
		}
		set {
			charJob = value;
		}
	}

	public int[] CharLifestyle {
		get {
			return charLifestyle;
		}
		set {
			charLifestyle = value;
		}
	}

	public int[] CharAesthetics {
		get {
			return charAesthetics;
		}
		set {
			charAesthetics = value;
		}
	}

	public int SchoolRating {
		get {
			return schoolRating;
		}
		set {
			schoolRating = value;
		}
	}

	public int AvgIncomeRating {
		get {
			return avgIncomeRating;
		}
		set {
			avgIncomeRating = value;
		}
	}

	public int GrowthRating {
		get {
			return growthRating;
		}
		set {
			growthRating = value;
		}
	}

	public string Architecture {
		get {
			return architecture;
		}
		set {
			architecture = value;
		}
	}

	public string NeighborhoodType {
		get {
			return neighborhoodType;
		}
		set {
			neighborhoodType = value;
		}
	}

	public string MedianRange {
		get {
			return medianRange;
		}
		set {
			medianRange = value;
		}
	}

	public int SecondPerHour {
		get {
			return secondPerOffer;
		}
		set {
			secondPerOffer = value;
		}
	}

	public Vector3 MapPosition {
		get {
			return mapPosition;
		}
		set {
			mapPosition = value;
		}
	}

	public string Level {
		get {
			return level;
		}
		set {
			level = value;
		}
	}

	public int MaxHousePrice {
		get {
			return maxHousePrice;
		}
		set {
			maxHousePrice = value;
		}
	}

	public string IDFilter {
		get {
			return idFilter;
		}
		set {
			idFilter = value;
            // Changing the filter refreshes the allocated list immediately.
            ShowAllocated();
		}
	}

	public string CityName {
		get {
			return cityName;
		}
    }

    #endregion
}
