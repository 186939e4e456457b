/*
 * Builds the world-map scene and lets the player pan it and enter unlocked cities. Start
 * instantiates the map prefab, indexes each city child by sibling index and collects Truck
 * animation children, then runs GetBorder, Setup and ResetUI in that order. Setup sets every
 * city's lock, progress bar and mission sign from ManagerScript's neighborhood level and sold
 * list, and picks activeCityButton, which DoMoveStartingMap then pans to. When the EnteredNewCity
 * pref is 1, the pan goes on to the newly unlocked city, shows its truck and fades its lock in
 * DoUnlockCity. Panning and zooming translate the map itself, clamped so it keeps covering the
 * camera's view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Overworld manager script.
/// Script for managing the overworld scene, which consists of the world map and cities that represent neighborhoods.
/// </summary>
public class OverworldManagerScript : MonoBehaviour
{
	// Singleton
	public static OverworldManagerScript S;

	/// <summary>
	/// Handles to one city's child objects, filled in Start from fixed child paths; a city missing
	/// any of those children makes the lookup throw.
	/// </summary>
	public struct WordMapCity
	{
		public GameObject cityButton;
		public GameObject collectibleTree;
		public GameObject progress;
		public Image progressBar;
		public HFTextUIHelper progressBarText;
		public GameObject locked;
		public GameObject sign;
		public GameObject mission;
		public GameObject name;

	}

	private GameObject collectionIconManager;
	private GameObject worldMap;
	private BoxCollider neighborhoodBoxCollider;
	/// <summary>
	/// Filled by SetupNeighborhoods with one city's neighborhood IDs, so a city may have at most
	/// three; a city with fewer leaves IDs from an earlier call in the unused slots.
	/// </summary>
	private int [] neighborhoodIDs = new int[3];
	/// <summary>
	/// Result of the last raycast in Click; a miss leaves its collider null.
	/// </summary>
	private RaycastHit hit;
	private bool unlockingCity;
	private Transform activeCityButton;
	private Transform unlockCityButton;
	private HFTextUIHelper zoomLevel;
	/// <summary>
	/// True for any mission whose ID does not start with FLP, so RemoveAll with it keeps only FLP
	/// missions; every ID must be at least three characters long.
	/// </summary>
	static System.Predicate<MissionDaily> isNotFlipMission = delegate(MissionDaily x) { return x.ID.Substring(0, 3) != "FLP"; };

	// Overworld Borders
	private float max_X_Overworld = Mathf.Infinity;	
	/// <summary>
	/// The X and Z limits start unbounded and are replaced by GetBorder once the map exists.
	/// </summary>
	private float min_X_Overworld = -Mathf.Infinity;	
	/// <summary>
	/// Minimum, maximum and starting height are all 200, so ZoomCamera_Overworld cancels every
	/// height change and the map stays at y = 200.
	/// </summary>
	private float max_Y_Overworld = 200f;
	private float min_Y_Overworld = 200f;
	private float starting_Y_Overworld = 200f;
	private float max_Z_Overworld = Mathf.Infinity;	
	private float min_Z_Overworld = -Mathf.Infinity;

	/// <summary>
	/// City entries are keyed by the child's sibling index under the map, so a Locked or VFX child
	/// placed before a city shifts the keys; Setup compares a key with NeighborhoodLvl as the city
	/// index.
	/// </summary>
	Dictionary<int, WordMapCity> activeCityDictionary = new Dictionary<int, WordMapCity>();
	/// <summary>
	/// Truck objects keyed 0, 1, 2 in the order they are found; DoMoveStartingMap enables entry
	/// NeighborhoodLvl - 2.
	/// </summary>
	Dictionary <int, GameObject> movingTruckAnimations = new Dictionary<int, GameObject>();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Set in Awake so other scripts can reach the instance through S from their own Start.
		S = this;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		collectionIconManager = GameObject.Find("CollectionIconManager");
		// Debug label that GetBorder fills with the map's current height.
		zoomLevel = transform.Find("Debug/Text").GetComponent<HFTextUIHelper>();

		// Setup Overworld
		if (ManagerScript.S.GetWorldMaps("WorldMap", out worldMap))
		{
			// GetWorldMaps hands back the prefab in worldMap, which is then replaced by its
			// instance; the 90° X rotation lays the map flat below the camera at the starting
			// height.
			worldMap = Instantiate(worldMap, new Vector3(0, starting_Y_Overworld, 0), Quaternion.Euler(90, 0, 0));
			neighborhoodBoxCollider = worldMap.GetComponent<BoxCollider>();

			// Create a dictionary where the key is the city number (0-6), and the value is the city itself.
			int j = 0;
			foreach (Transform child in worldMap.transform)
			{
				// Locked and VFX children are not cities, so they get no entry, but they are still
				// searched for trucks below.
				if (child.name != "Locked" && child.name != "VFX") {
					WordMapCity cityButtonTransform = new WordMapCity();
					cityButtonTransform.cityButton = child.gameObject;
					cityButtonTransform.collectibleTree = child.Find ("Collectible_Tree").gameObject;
					cityButtonTransform.progress = child.Find ("Progress").gameObject;
					cityButtonTransform.progressBar = cityButtonTransform.progress.transform.Find ("ProgressBarBackground/ProgressBar").GetComponent<Image> ();
					cityButtonTransform.progressBarText = cityButtonTransform.progressBar.transform.Find ("Text").GetComponent<HFTextUIHelper> ();
					cityButtonTransform.locked = child.Find ("Locked").gameObject;
					cityButtonTransform.sign = cityButtonTransform.locked.transform.Find("Sign").gameObject;
					cityButtonTransform.name = child.Find("Name").gameObject;
					cityButtonTransform.mission = child.Find ("Name/Mission").gameObject;
					activeCityDictionary.Add(child.GetSiblingIndex(), cityButtonTransform);
				}

				// Find any moving truck animations so we can turn them on or off when we level up
				foreach (Transform gc in child)
				{
					// Every grandchild whose name starts with Truck is recorded, whichever child
					// it sits under.
					if (gc.name.StartsWith("Truck")) 
					{
						Debug.Log(DebugInfo.ColorString("!!! Found " + gc.name, Color.magenta));
						movingTruckAnimations.Add(j, gc.gameObject);
						j++;
					}
				}
               
            }
		}

		// Order matters: GetBorder needs the map instance and zoomLevel, and Setup needs the
		// filled dictionary before it starts the camera coroutine.
		GetBorder ();
		Setup();
		ResetUI ();
		ManagerUIScript.S.HideInGameLoadingScreen(true);
	}

	/// <summary>
	/// Setup this instance.
	/// </summary>
	private void Setup()
	{
		int offsetLockCitiesW = 0;
		// A pref value of 1 marks a freshly unlocked city; the offset of 1 makes the level
		// arithmetic below treat that newest city as still locked, so its unlock can be animated.
		unlockingCity = PlayerPrefs.GetInt("EnteredNewCity") == 1 ? true : false;
		if (unlockingCity) 
		{
			ManagerUIScript.S.HideCheckListButton(true, true);
			ManagerUIScript.S.HideMissionButton(true);
			offsetLockCitiesW = 1;
		}
		else
		{
			ManagerUIScript.S.HideHouseSelectionButton(true);
            ManagerUIScript.S.HideCheckListButton(false, force: false);
		}

		// reqHF is overwritten by each TryGetValue (0 when the key is missing), while numSold
		// keeps its last count across cities until a lookup succeeds.
		int reqHF = 0;
		int numSold = 0; 
		int cityCount = -1; // city count = 0, 1, 2,.., 6, 7

		foreach (KeyValuePair<int, WordMapCity> entry in activeCityDictionary) { 
		
			WordMapCity currCity = entry.Value;

			Mission m = ManagerScript.S.MissionManagerCurrentCityUnlockMission();

			// Rebuilt on every pass; after RemoveAll only missions whose ID starts with FLP
			// remain.
			List<MissionDaily> loadedMissions = new List<MissionDaily> (ManagerScript.S.MissionManagerGetAllDailyMission ());
			loadedMissions.RemoveAll(isNotFlipMission);

			cityCount = entry.Key;
			var sprite = currCity.name.GetComponent<Image> ().sprite;
			string name = sprite.name;

			// player is working on cost to unlock
			if (cityCount == ManagerScript.S.NeighborhoodLvl - offsetLockCitiesW)
			{
				// This city is the one the player is earning toward, so its bar is shown on the
				// previous city, which must exist as key cityCount - 1.
				WordMapCity prevCity = activeCityDictionary [cityCount - 1];
				prevCity.progress.SetActive(true);

				if(ManagerScript.S.ReqHFforNeighborhood.TryGetValue(cityCount + offsetLockCitiesW, out reqHF))
				{
					// ReqHFforNeighborhood key n counts sold entries with x from 3n - 2 to 3n; for
					// cityCount 3 and no offset, lower = 7 and upper = 10, so neighborhoods 7, 8
					// and 9 are counted.
					int lower = 1 + (((cityCount + offsetLockCitiesW) - 1) * 3);
					int upper = 1 + ((cityCount + offsetLockCitiesW) * 3);
					var HFslist = ManagerScript.S.SoldList.FindAll(x => x.x >= lower && x.x < upper);
					numSold = HFslist.Count;
				}

				prevCity.progressBarText.text = numSold + "/" + reqHF;
				prevCity.progressBar.fillAmount = (float) numSold / (float)reqHF;

				// New city
				if (unlockingCity)
				{
					// The just-unlocked city shows its lock without the sign so DoUnlockCity can
					// fade it, the bar on the city before it is hidden, and it becomes the second
					// pan target.
					currCity.sign.SetActive (false);
					currCity.locked.SetActive (true);
					activeCityDictionary [ManagerScript.S.NeighborhoodLvl - offsetLockCitiesW - 1].progress.SetActive(false);
					unlockCityButton = currCity.cityButton.transform;

					// The locked sections are 1 positions later if we are unlocking
					if (ManagerScript.S.ReqHFforNeighborhood.TryGetValue(ManagerScript.S.NeighborhoodLvl - offsetLockCitiesW + 1, out reqHF)) 
					{
						// For cityCount 2 this counts x from 4 to 6 against the requirement at key
						// NeighborhoodLvl - offset + 1; the result goes on the new city's own bar.
						int lower = 1 + (((cityCount) - 1) * 3);
						int upper = 1 + ((cityCount) * 3);
						var HFslist = ManagerScript.S.SoldList.FindAll(x => x.x >= lower && x.x < upper);
						numSold = HFslist.Count;
					}

					activeCityDictionary [ManagerScript.S.NeighborhoodLvl - offsetLockCitiesW].progressBarText.text = numSold + "/" + reqHF;
					activeCityDictionary [ManagerScript.S.NeighborhoodLvl - offsetLockCitiesW].progressBar.fillAmount = (float) numSold / (float)reqHF;
				}
			}

			// city that has been unlocked
			if (cityCount < ManagerScript.S.NeighborhoodLvl - offsetLockCitiesW) 
			{
				// HouseOwned.x holds the owned house's neighborhood ID, and -1 means no house is
				// owned.
				if (ManagerScript.S.SaveState.HouseOwned.x > -1) 
				{
					// Neighborhoods 1–3 belong to city 0, 4–6 to city 1 and so on; x = 5 gives
					// floor(4 / 3) = 1. The owning city becomes the pan target only outside an
					// unlock.
					if (Mathf.FloorToInt((ManagerScript.S.SaveState.HouseOwned.x - 1) / 3) == cityCount && offsetLockCitiesW == 0)
					{
						activeCityButton = currCity.cityButton.transform;
					}
				}
				if (ManagerScript.S.SaveState.HouseOwned.x == -1 || unlockingCity)
				{
					// With no house owned, or during an unlock, each unlocked city overwrites the
					// target, so the last unlocked city visited wins.
					activeCityButton = currCity.cityButton.transform;
				}

				// Check to see if front of neighborhood needs mission sign
				bool active = false;
				foreach (MissionDaily dm in loadedMissions)
				{
					// When a current unlock mission exists, characters 4 to 7 of the ID are parsed
					// as a city index; otherwise, or on no match, CityBasedIndex decides. The
					// parse throws on non-digits.
					if ((m != null && int.Parse(dm.ID.Substring(4,4)) == cityCount) || dm.CityBasedIndex == cityCount)
					{
						active = true;
						break;
					}
				}
				currCity.mission.SetActive(active);

				currCity.progress.SetActive (false);
				currCity.locked.SetActive (false);
			}

			// current neighborhood (before unlocking)
			if(ManagerScript.S.ReqHFforNeighborhood.TryGetValue(cityCount + 1, out reqHF)) 
			{
				// This city's own sales toward the next unlock: key cityCount + 1 covers x from
				// 3·cityCount + 1 to 3·cityCount + 3, e.g. 4 to 6 for city 1.
				int lower = 1 + ((cityCount) * 3);
				int upper = 1 + ((cityCount + 1) * 3);
				var HFslist = ManagerScript.S.SoldList.FindAll(x => x.x >= lower && x.x < upper);
				numSold = HFslist.Count;
			}

			// Only when every city is unlocked (the effective level equals the city count) does a
			// city still short of its target show its own bar.
			if (ManagerScript.S.NeighborhoodLvl - offsetLockCitiesW == activeCityDictionary.Count && numSold < reqHF)
			{
				currCity.progress.SetActive (true);
				currCity.progressBarText.text = numSold + "/" + reqHF;
				currCity.progressBar.fillAmount = (float) numSold / (float)reqHF;
			}

			// Cities two or more behind the actual level always hide their bar, overriding
			// anything set above.
			if (ManagerScript.S.NeighborhoodLvl - 1 > cityCount)
			{
				currCity.progress.SetActive(false);
			}				
		}

		// Started after the loop so activeCityButton and unlockCityButton are already chosen.
		StartCoroutine(DoMoveStartingMap());
	}

	/// <summary>
	/// Setups the neighborhoods.
	/// </summary>
	/// <param name="currentCityIndex">Current city index.</param>
	public void SetupNeighborhoods(int currentCityIndex)
	{
		// CityNames maps the city index to the name matched against each Neighborhood.
		string cityName = ManagerScript.S.CityNames[currentCityIndex];
		int count = 0;
		foreach (KeyValuePair<int, Neighborhood> keyValuePair in ManagerScript.S.Neighborhoods)
		{
			if (keyValuePair.Value.NeighborhoodCityName == cityName)
			{
				// Filled in the Neighborhoods dictionary's enumeration order; callers enter
				// neighborhoodIDs[0].
				neighborhoodIDs[count] = keyValuePair.Value.NeighborhoodID;
				count++;
			}
		}
	}

	/// <summary>
	/// Click the specified pos.
	/// </summary>
	/// <param name="pos">Position.</param>
	public void Click(Vector2 pos)
	{
		// Casts from the tapped screen point and stores the result in the hit field.
		Ray ray = Camera.main.ScreenPointToRay(pos);
		Physics.Raycast(ray, out hit);
		Debug.Log(hit.collider);
		// If this is the active menu
		if (!ManagerScript.S.InMenu)
		{
			if (hit.collider != null)
			{
				GameObject go = hit.collider.gameObject;
				if (go.tag == "Landmark")
				{

					// Stop if city is locked
					if (int.Parse(go.name) < ManagerScript.S.TableProgression [ManagerScript.S.NeighborhoodLvl - 1].Neighborhood)
					{
						// Reached only when the landmark's name, parsed as its city index, is
						// below the Neighborhood value of progression row NeighborhoodLvl - 1.
						// SetupNeighborhoods must run first so neighborhoodIDs[0] belongs to this
						// city.
						SetupNeighborhoods (int.Parse (go.name));
						ManagerScript.S.CurrentCityID = int.Parse (go.name);
						ManagerScript.S.CurrentNeighborhoodID = neighborhoodIDs [0];
						ManagerScript.S.ChangeScene ("Neighborhood");
						ManagerScript.S.DebugHouse = false;
					}
				} else if (go.tag == "SpecialStructure")
				{
					go.GetComponent<MagnoliaTreeOverworldCollectScript>().Collect();
				}
			}
		} else {
			// While a menu is open, a tap only closes it and does not reach the map.
			Cancel ();
		}
	}

	public void GoBack()
	{
		// Re-enters the target city's first neighborhood by the same steps as Click, without the
		// lock check; the button's name must parse as a city index.
		SetupNeighborhoods (int.Parse (activeCityButton.name));
		ManagerScript.S.CurrentCityID = int.Parse (activeCityButton.name);
		ManagerScript.S.CurrentNeighborhoodID = neighborhoodIDs [0];
		ManagerScript.S.ChangeScene ("Neighborhood");
		ManagerScript.S.DebugHouse = false;
	}

	public void ResetUI()
	{
		ManagerUIScript.S.HideCurrency (false);
		ManagerUIScript.S.HideHouseSelectionButton (false);
	}

	IEnumerator DoMoveStartingMap()
	{
		// Move Camera to front of neighborhood active
		float camLerpTimer = 0.0f;
		// The start point keeps the camera's x and z at the starting map height, so the pan works
		// in the map's plane.
		Vector3 startPosition = new Vector3(Camera.main.transform.position.x, starting_Y_Overworld, Camera.main.transform.position.z);
		while(camLerpTimer < 1.0f)
		{
			// The target position is read each frame; over about one second of deltaTime the map
			// is translated by startPosition minus the interpolated point, within the clamps of
			// PanCamera_Overworld, whose zero guard the passed 1f never trips.
			Vector3 deltaPosition = Vector3.Lerp (startPosition,  activeCityButton.transform.position, camLerpTimer); 
			PanCamera_Overworld (startPosition, deltaPosition, 1f, true);
			camLerpTimer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		if (unlockingCity) 
		{
			// The first pass ends on the owned or last unlocked city; if that is not the new city,
			// a second pass pans to it, and because the targets then match, its end starts
			// DoUnlockCity.
			if (activeCityButton != unlockCityButton) 
			{
				activeCityButton = unlockCityButton;
				yield return new WaitForSeconds (0.5f); // Small delay to give more of a dramatic effect
				// Truck keys start at 0, so level 3 turns on truck 1.
				movingTruckAnimations [ManagerScript.S.NeighborhoodLvl - 2].SetActive (true);
				StartCoroutine (DoMoveStartingMap ());
				Debug.Log (DebugInfo.ColorString ("NeighborhoodLvl is: " + ManagerScript.S.NeighborhoodLvl, Color.magenta));
			} else {
				StartCoroutine (DoUnlockCity ());
			}
		} 

	}

	IEnumerator DoUnlockCity()
	{
		// "Unlock city by fading out it's locked icon"
		float camLerpTimer = 0.0f;
		// The lock image fades from alpha 1 to 0 over about one second of frames.
		var locked = unlockCityButton.transform.Find ("Locked").GetComponent<Image> ();
		while(camLerpTimer < 1.0f)
		{
			float lerpedAlpha = Mathf.Lerp (1f, 0f, camLerpTimer);
			locked.color = new Color(1f, 1f, 1f, lerpedAlpha); 
			camLerpTimer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// Setting 2 stops Setup from treating the next load as an unlock, since it checks for 1;
		// the check-list and mission buttons hidden in Setup come back.
		PlayerPrefs.SetInt("EnteredNewCity", 2);	
		ManagerUIScript.S.HideCheckListButton(false, true);
		ManagerUIScript.S.HideMissionButton(false);
		locked.gameObject.SetActive(false);
		unlockingCity = false;
	}


	/// <summary>
	/// Gets the border.
	/// </summary>
	void GetBorder (float offset = 0 )
	{
		// Half the visible height on the map plane is the camera-to-map distance times tan(fov /
		// 2), and half the width is that times the aspect ratio. With the camera 200 above the
		// map, a 60° field of view and 16:9 aspect, dist ≈ 115.5 and horizontalDist ≈ 205.3.
		// offset adds a pending height change.
		float dist = (Camera.main.transform.position.y - (worldMap.transform.position.y + offset)) * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float horizontalDist = dist * Camera.main.aspect;
		dist = horizontalDist / Camera.main.aspect;
		max_X_Overworld = horizontalDist;
		min_X_Overworld = -horizontalDist;
		max_Z_Overworld = dist;
		min_Z_Overworld = -dist;
		zoomLevel.text = worldMap.transform.position.y.ToString ();
	}

	public void PanCamera_Overworld(Vector3 startPosition, Vector3 deltaPosition, float deltaTime, bool noTouch = false)
	{
		// Only a zero deltaTime is checked; its value is used nowhere else.
		if (deltaTime == 0)
		{
			return;
		}

		Vector3 p1 = new Vector3 ();
		Vector3 p2 = new Vector3 ();
		if (!noTouch) 
		{
			// Move where our index finger and middle finger... well where they were.
			Ray r1 = Camera.main.ScreenPointToRay (startPosition);           
			Ray r2 = Camera.main.ScreenPointToRay (startPosition + deltaPosition);
			float rayDistance; // the dist traveled by the ray until intersection
			// Touch positions are screen points projected onto the horizontal plane y = 1; a ray
			// that misses it leaves that point at the origin.
			Plane p = new Plane (Vector3.up, -1); // a plane on top of our board
			// make sure we are hitting the plane, float rayDistance is our out param
			if (p.Raycast (r1, out rayDistance)) {   
				p1 = r1.GetPoint (rayDistance);
			}
			if (p.Raycast (r2, out rayDistance)) {
				p2 = r2.GetPoint (rayDistance);
			}
		} else {
			// With noTouch set, the arguments are already world points, as DoMoveStartingMap
			// passes them.
			p1 = startPosition;
			p2 = deltaPosition;
		}

		// points directly to where the object should go
		Vector3 deltaPos = p1 - p2;
		// if (p1 < min)
		if (neighborhoodBoxCollider.bounds.min.x + deltaPos.x > min_X_Overworld) {
			// A move is cancelled on an axis when it would pull the map's left edge, or else its
			// right edge, inside the view border, so the map keeps covering the screen; with min_X
			// -205 and the left edge at -210, a move of +10 is dropped.
			deltaPos.x = 0;
		}
		//else if (p2 > max)
		else if (neighborhoodBoxCollider.bounds.max.x + deltaPos.x < max_X_Overworld) {
			deltaPos.x = 0;
		} 

		// if (p1 < min)
		if (neighborhoodBoxCollider.bounds.min.z + deltaPos.z > min_Z_Overworld) {
			deltaPos.z = 0;
		}
		// if (p2 > max)
		else if (neighborhoodBoxCollider.bounds.max.z + deltaPos.z < max_Z_Overworld) {
			deltaPos.z = 0;
		} 

		worldMap.transform.Translate(deltaPos);
	}

	public void ZoomCamera_Overworld(float deltaY)
	{
		Vector3 deltaPos = new Vector3(0, deltaY, 0);
		// Any height outside the min_Y to max_Y range cancels the vertical step.
		if (worldMap.transform.position.y + deltaY < min_Y_Overworld) {
			deltaPos.y = 0;
		} else if (worldMap.transform.position.y + deltaY > max_Y_Overworld) {
			deltaPos.y = 0;
		} else {
			deltaPos.y += (deltaY);
		}
		// Recalculate border
		GetBorder (deltaPos.y);

		// if (p1 < min)
		if (neighborhoodBoxCollider.bounds.min.x + deltaPos.x > min_X_Overworld) {
			// Unlike panning, zooming snaps an uncovered edge exactly onto the recalculated border
			// instead of dropping the move.
			deltaPos.x = min_X_Overworld - neighborhoodBoxCollider.bounds.min.x;
		}
		//else if (p2 > max)
		else if (neighborhoodBoxCollider.bounds.max.x + deltaPos.x < max_X_Overworld) {
			deltaPos.x = max_X_Overworld - neighborhoodBoxCollider.bounds.max.x;
		} 
	
		// if (p1 < min)
		if (neighborhoodBoxCollider.bounds.min.z + deltaPos.z > min_Z_Overworld) {
			deltaPos.z =  min_Z_Overworld - neighborhoodBoxCollider.bounds.min.z;
		}
		// if (p2 > max)
		else if (neighborhoodBoxCollider.bounds.max.z + deltaPos.z < max_Z_Overworld) {
			deltaPos.z = max_Z_Overworld - neighborhoodBoxCollider.bounds.max.z;
		} 
		
		worldMap.transform.Translate(deltaPos);
		// After translating, the height is clamped again into the allowed range.
		if (worldMap.transform.position.y < min_Y_Overworld) {
			worldMap.transform.position = new Vector3 (worldMap.transform.position.x, min_Y_Overworld, worldMap.transform.position.z);
		} else if (worldMap.transform.position.y > max_Y_Overworld) {
			worldMap.transform.position = new Vector3 (worldMap.transform.position.x, max_Y_Overworld, worldMap.transform.position.z);
		}
	}

	/// <summary>
	/// Hides the UI when going in and out of menus
	/// </summary>
	/// <param name="hide">If set to <c>true</c> hide.</param>
	public void HideUI(bool hide)
	{
	}


	public void Cancel()
	{
		// Clearing InMenu lets the next Click reach the map.
		ManagerScript.S.InMenu = false;
	}

	public GameObject CollectionIconManager
	{
		// Found by name in Start, so it is null before Start runs.
		get {
			return collectionIconManager;
		}
	}

	public bool UnlockingCity
	{
		// True from Setup during an unlock until DoUnlockCity finishes.
		get {
			return unlockingCity;
		}
	}
}
