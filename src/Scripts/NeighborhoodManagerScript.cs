/*
 * Runs the neighborhood scene. On Start it instantiates the current city's map and chooses which
 * friend lots and open-house lots to show, adding new random picks to
 * ManagerScript.S.AvailableHouses and saving them. It then places beams, signs and icons on those
 * lots and starts rim-glow coroutines. The camera is modelled as circling a ground point, using an
 * orbit origin, a look-at point, a radius r, a height c and an angle; the init, pan, zoom, rotate,
 * teleport and fly methods all update these and clamp the origin to bounds from GetBorder. Click
 * turns taps into panels for houses, the market and landmarks, and Goto switches to the House
 * scene. A static flag set by queuePostSaleUpdate before the scene loads makes Start run a delayed
 * reward sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

public class NeighborhoodManagerScript : MonoBehaviour {
	
	/// <summary>
	/// Applied to Camera.main in Start before initCamera places the camera.
	/// </summary>
	private readonly static float MAIN_CAMERA_FOV = 20.0f;
	
	/// <summary>
	/// Set to this instance in Awake. Being static, it keeps pointing at the last instance that
	/// woke, even after that scene unloads.
	/// </summary>
	public static NeighborhoodManagerScript S;
	
	/// <summary>
	/// While true, Click returns at once, so no tap is handled. Goto sets it before visiting a
	/// friend home, and other scripts can reset it through the WaitingForLoadFriend setter.
	/// </summary>
	private bool waitingForLoadFriend = false;
	
	/// <summary>
	/// These flags are static so they survive the scene load: queuePostSaleUpdate sets both, Start
	/// reads the first, and UpdateHUDPostSale clears both. While postSaleUpdateRequired is true,
	/// ShowHouse returns without opening any panel.
	/// </summary>
	private static bool postSaleUpdateRequired = false;
	private static bool requiredBoostTo70k = false;
	//House stuff
	
	private City currentCity;
	/// <summary>
	/// Chosen in SetupNeighborhood from ManagerScript.S.CurrentNeighborhoodID; only its city name
	/// is used to find currentCity.
	/// </summary>
	private Neighborhood currentNeighborhood;
	/// <summary>
	/// Maps a lot index to the child count of collectionIconManager at the moment the lot was
	/// chosen as an open house. ShowHouse opens the open-house panel only for lot indices present
	/// here.
	/// </summary>
	private Dictionary<int, int> houseIDs = new Dictionary<int, int>();
	/// <summary>
	/// Maps a lot index to an index into the key array of ManagerScript.S.Friends, or -1 when no
	/// friend house is attached. SetupNeighborhood writes -1 for every lot; InsertFriendHouse and
	/// RetrieveFriendHouse then fill in real indices.
	/// </summary>
	private Dictionary<int, int> friendHouse = new Dictionary<int, int>();
	/// <summary>
	/// Gets every friend lot index, meaning every index below NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD,
	/// during SetupNeighborhood.
	/// </summary>
	private List<int> unsellableHouses = new List<int>();
	/// <summary>
	/// Holds lot GameObjects in child order of the map's Lots object, so markers[i] is the lot for
	/// currentCity.Houses[i].
	/// </summary>
	private List<GameObject> markers = new List<GameObject>();
	/// <summary>
	/// Beams placed over open-house lots. RefreshAvailableHouses destroys and rebuilds them; friend
	/// beams created in InsertFriendHouse are not kept here.
	/// </summary>
	private List<GameObject> openHouseBeams = new List<GameObject>();
	/// <summary>
	/// IDs of every neighborhood in the current city. The global lists (available, sold, visited)
	/// are filtered by comparing their x component against these IDs.
	/// </summary>
	private List<int> neighborhoodIDs = new List<int>();

	public Canvas neighborhoodUICanvas;
	/// <summary>
	/// Holds the canvas's starting sorting order. ShowHouse raises the order above
	/// ManagerUIScript's canvas, and Cancel puts it back from this field.
	/// </summary>
	private int canvasSortOrder = 0;
	
	public GameObject openHouseUI;
	public HFTextUIHelper openHouseUITypeText;
	public Image openHouseUIBudgetImage;
	public Image openHouseUIStyleImage;
	public Image openHouseUIFamilyImage;
	public HFTextUIHelper openHouseUIBudgetText;
	public HFTextUIHelper openHouseUIStyleText;
	public HFTextUIHelper openHouseUIFamilyText;

	public GameObject friendHouseUI;
	public HFTextUIHelper friendHouseUINameText;
	public Image friendHouseUIAvatarImage;

	public GameObject ownedHouseUI;

	public GameObject landmarkUI;
	public HFAnimUIObjectScript landmarkAnimUIScript;
	public HFTextUIHelper landmarkUINameText;
	public Image landmarkUILogoImage;
	public HFTextUIHelper landmarkUIDescriptionText;

	public GameObject capitalRestoredUI;

	public GameObject sponsorshipLandmarkUI;
	public HFAnimUIObjectScript sponsorshipLandmarkAnimUIScript;
	
	public GameObject newCityNotificationIcon;
	
	private GameObject map;
	/// <summary>
	/// Filled by Click's raycast. When nothing is hit, its collider is null.
	/// </summary>
	private RaycastHit hit;
	private ErrorTextUIScript errorTextUIScript;
	/// <summary>
	/// The house state generated by Goto for a lot the player does not own. Goto generates only
	/// while this is null; HideHouseUI and Cancel reset it so the next visit generates afresh.
	/// </summary>
	private SaveState currentGeneratedHouse = null;
	public Button viewButton;
	public GameObject progressBar;

	private GameObject currentClickedObj;
	/// <summary>
	/// These three lists feed the matching Show*Houses coroutines. GetAllRenderers picks the list
	/// from its type string.
	/// </summary>
	private List<Renderer> availableHousesRenderers = new List<Renderer>();
	private List<Renderer> ownedHousesRenderers = new List<Renderer>();
	private List<Renderer> friendHousesRenderers = new List<Renderer>();
	/// <summary>
	/// Four market beams. RefreshSoftCurrencyCollectors lights between one and four of them from
	/// the collection ratio; a collection turns all four off.
	/// </summary>
	private GameObject[] marketVFX = new GameObject[4];
	private GameObject market;
	private GameObject[] heartsLandmarkVFX = new GameObject[4];
	private GameObject heartsLandmark;
	/// <summary>
	/// Pre-made signs assigned in the inspector. Each open landmark lot takes the next one by
	/// signCount, so the list needs at least as many entries as open lots chosen (at most three).
	/// </summary>
	public List<GameObject> openHouseSigns = new List<GameObject>();
	/// <summary>
	/// Parent for collection icons. Child 0 is always the soft-currency collector, because it is
	/// created first and reinserted as first sibling on refresh. IsSoftCurrencyCollectable,
	/// ForceGetSweat, Click, RefreshSoftCurrencyCollectors and SoftCurrencyIconAnchor all rely on
	/// that index.
	/// </summary>
	private GameObject collectionIconManager;

	/// <summary>
	/// World positions of the open-house lots now shown. The CurrentOpenHousePos property exposes
	/// this list itself, not a copy.
	/// </summary>
	private List<Vector3> currentOpenHousePos = new List<Vector3>();
	
	/// <summary>
	/// Set from the sponsorship row when a landmark is tapped. OpenSponsorshipLink and its
	/// analytics call read these values later.
	/// </summary>
	private string landmarkLink = string.Empty;
	private string landmarkSponsor = string.Empty;
	
	/// <summary>
	/// friendSearchStart is the value LastFriendInNeighborhood had at setup. RetrieveFriendHouse
	/// steps through friends and sets expendedFriendSearch once it wraps back to that start; after
	/// that, no further friend lookups are made.
	/// </summary>
	private bool expendedFriendSearch = false;
	private int friendSearchStart;
	/// <summary>
	/// Holds the last seed fetched from the house manager. ShowHouse feeds it to
	/// UnityEngine.Random.InitState.
	/// </summary>
	private int seed;
	
	//Camera
	float cameraDefaultHight = 60;
	float cameraAngle = 28.2043f;
	
	/// <summary>
	/// Bounds for the orbit origin. They stay unbounded until InitCameraParameterNeighborhood sets
	/// Y and GetBorder sets X and Z.
	/// </summary>
	float max_X_Neighborhood = float.MaxValue;
	float min_X_Neighborhood = float.MinValue;
	float max_Y_Neighborhood = float.MaxValue;
	float min_Y_Neighborhood = float.MinValue;
	float max_Z_Neighborhood = float.MaxValue;
	float min_Z_Neighborhood = float.MinValue;
	
	/// <summary>
	/// Inset of the X/Z bounds from the map edges. GetBorder interpolates between them: 15 at the
	/// lowest zoom height and 35 at the highest.
	/// </summary>
	float maxOffset_Neighborhood = 35;
	float minOffset_Neighborhood = 15;
	
	/// <summary>
	/// How far the orbit origin may rise above or drop below its starting height. With both at 25,
	/// Y may range over start ±25.
	/// </summary>
	float cameraOrbit_offset_Y_Neighborhood_Max = 25;
	float cameraOrbit_offset_Y_Neighborhood_Min = 25;
	
	/// <summary>
	/// The cameraOrbit_* corners are camera positions over the four corners of the orbit square;
	/// only rightTop is used to place the camera. The plain *_Neighborhood corners come from the
	/// map collider bounds at its top height.
	/// </summary>
	Vector3 cameraOrbit_rightTop_Neighborhood = default(Vector3);
	Vector3 cameraOrbit_rightBottom_Neighborhood = default(Vector3);
	Vector3 cameraOrbit_leftBottom_Neighborhood = default(Vector3);
	Vector3 cameraOrbit_leftTop_Neighborhood = default(Vector3);
	Vector3 cameraOrbit_origin_Neighborhood = default(Vector3);
	Vector3 cameraOrbit_lookAtPoint_Neighborhood = default(Vector3);
	Vector3 leftTop_Neighborhood = default(Vector3);
	Vector3 rightTop_Neighborhood = default(Vector3);
	Vector3 leftBottom_Neighborhood = default(Vector3);
	Vector3 rightBottom_Neighborhood = default(Vector3);
	
	/// <summary>
	/// r is the horizontal radius of the camera's circle around the origin. c is the height of the
	/// origin above the look-at point. The angle, in degrees within [0, 360), is measured from +X
	/// toward +Z.
	/// </summary>
	float cameraOrbit_r_Neighborhood = 0;
	float cameraOrbit_c_Neighborhood = 0;
	float lastCameraAngel_Neighborhood = 0;
	
	/// <summary>
	/// Holds the last pan's screen delta and frame time, so PanCameraEnd can turn the final drag
	/// into a fling velocity.
	/// </summary>
	Vector2 lastDeltaPosition = default(Vector2);
	float lastDeltaTime = 0;
	
	/// <summary>
	/// Snapshot of the last in-bounds camera state. updateAndCheckCameraPositionAndOrigin restores
	/// from it when the fling carries the origin out of bounds.
	/// </summary>
	Vector3 lastValidPosition = default(Vector3);
	Vector3 lastValidOrigin = default(Vector3);
	Vector3 lastValidCameraOrbit_lookAtPoint_Neighborhood = default(Vector3);
	
	/// <summary>
	/// Assigning S here, before any Start runs, lets other scripts' Start methods reach this
	/// instance.
	/// </summary>
	void Awake () {
		S = this;
		AudioManager.S.PlaySong (AudioManager.SongType.MAIN);
	}

	// Use this for initialization
	void Start () {
		// The original order is stored before ShowHouse can change it. SetupNeighborhood must run
		// before initCamera, because it instantiates the map and initCamera searches the scene for
		// the anchor objects by name.
		canvasSortOrder = neighborhoodUICanvas.sortingOrder;
		errorTextUIScript = ErrorTextUIScript.S;
		errorTextUIScript.gameObject.SetActive(false);

		openHouseUI.SetActive(false);
		friendHouseUI.SetActive(false);

		ManagerUIScript.S.HideCheckListButton (false);
		SetupNeighborhood ();
		
		CameraManagerScript.S.ResetCamera();
		Camera.main.fieldOfView = MAIN_CAMERA_FOV;
		Camera.main.nearClipPlane = 1.0f;
		Camera.main.farClipPlane = 1000.0f;
		initCamera();
		
		ManagerScript.S.CurrentHouseID = -1;
		
		ManagerUIScript.S.HideInGameLoadingScreen(true);
		// Adds an event at time 0 of the open-house panel's SlideIn clip, passing the SELECT_HOUSE
		// sound id. Unity sends animation events to a method of that name on scripts attached to
		// the animated object.
		Animator anim = openHouseUI.transform.GetComponent<Animator>();
		foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips) {
			if (clip.name == "SlideIn")
			{
				AnimationEvent eAnimEvent = new AnimationEvent();
				eAnimEvent.functionName = "PlayAnimationWithSound";
				eAnimEvent.intParameter = (int) AudioManager.UISoundType.SELECT_HOUSE;
				eAnimEvent.time = 0.0f;
				clip.AddEvent(eAnimEvent);
			}
		}
		
		// Runs the reward sequence queued by queuePostSaleUpdate before this scene loaded.
		if(postSaleUpdateRequired) {
			DoUpdateHUDPostSale();
		}
		
		// The icon shows only when the stored int is exactly 1. A missing key reads as 0, so the
		// icon stays hidden.
		newCityNotificationIcon.SetActive(PlayerPrefs.GetInt("EnteredNewCity") == 1);
	}
	
	// Update is called once per frame
	void Update () {
		CameraManagerScript.S.UpdateCamera();
	}
	
	/// <summary>
	/// Loops every frame until stopped. Mathf.PingPong(Time.time, 0.8) moves the rim alpha 0 → 0.8
	/// → 0 over a 1.6-second cycle. The null check skips renderers whose objects have since been
	/// destroyed.
	/// </summary>
	IEnumerator ShowAvailableHouses () {
		
		while (true) {
			
			float emission = Mathf.PingPong (Time.time, 0.8f);
			foreach (Renderer curRenderer in availableHousesRenderers) {
				if (curRenderer != null) {
					curRenderer.material.SetColor("_RimColor", new Color(0,0.75f,1,emission) );
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Same pulse as ShowAvailableHouses, but grey and over the owned-house renderers.
	/// </summary>
	IEnumerator ShowOwnedHouses () {
		
		while (true) {
			
			float emission = Mathf.PingPong (Time.time, 0.8f);
			
			foreach (Renderer curRenderer in ownedHousesRenderers) {
				if (curRenderer != null) {
					curRenderer.material.SetColor("_RimColor", new Color(0.5f,0.5f,0.5f,emission) );
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Same pulse again, in blue, over the friend-house renderers.
	/// </summary>
	IEnumerator ShowFriendHouses () {
		
		while (true) {
			
			float emission = Mathf.PingPong (Time.time, 0.8f);
			
			foreach (Renderer curRenderer in friendHousesRenderers) {
				if (curRenderer != null) {
					curRenderer.material.SetColor("_RimColor", new Color(0.23f,0.35f,0.59f,emission) );
				}
			}
			yield return null;
		}
	}
	
	public bool IsSoftCurrencyCollectable () {
		if (collectionIconManager != null) {
			// Reads whether the collector icon's Icon child is active, which is how the market
			// shows that currency can be collected. Before SetupNeighborhood creates the manager,
			// the method returns false.
			return collectionIconManager.transform.GetChild(0).Find("Icon").gameObject.activeSelf;	
		} else {
			return false;	
		}
	}

	/// <summary>
	/// Narrows the X/Z bounds by an inset that grows with camera height. Example: at the start,
	/// origin.y - lookAt.y = 60, so visionHight = 60 - (60 - 25) = 25; visionOffsetHight = 50;
	/// offset = 20 / 50 × 25 + 15 = 25. At c = 35 the offset is 15, and at c = 85 it is 35.
	/// </summary>
	void GetBorder()
	{
		float visionHight = cameraOrbit_origin_Neighborhood.y - cameraOrbit_lookAtPoint_Neighborhood.y - (cameraDefaultHight - cameraOrbit_offset_Y_Neighborhood_Min);
		float visionOffsetHight = cameraOrbit_offset_Y_Neighborhood_Max + cameraOrbit_offset_Y_Neighborhood_Min;
		float offset = (maxOffset_Neighborhood - minOffset_Neighborhood) / visionOffsetHight * visionHight + minOffset_Neighborhood;
		
		max_X_Neighborhood = rightTop_Neighborhood.x - offset;
		min_X_Neighborhood = leftTop_Neighborhood.x + offset;
		max_Z_Neighborhood = rightTop_Neighborhood.z - offset;
		min_Z_Neighborhood = leftBottom_Neighborhood.z + offset;
	}
	
	/// <summary>
	/// Recomputes lastCameraAngel_Neighborhood from where the camera now stands. This keeps later
	/// rotations and zooms continuous after something else has moved it.
	/// </summary>
	public void UpdateCameraParameter_Neighborhood ()
	{
		GetStartAngle_Neighborhood(Camera.main.transform.position);
	}
	
	//cameraOrbit_origin will update in each operation: initCamera, panCamera, zoomCamera
	//cameraOrbit_lookAtPoint will update in each operation: initCamera, zoomCamera
	public void initCamera()
	{
		// Order matters here: the orbit parameters must exist before the camera is placed. The
		// angle is then read back from the right-top corner (45° for a square map), and the -10
		// rotation turns it to 35°. Finally, when a market anchor exists, the view is centred on
		// it.
		InitCameraParameterNeighborhood ();
		Camera.main.transform.position = cameraOrbit_rightTop_Neighborhood;
		Camera.main.transform.LookAt (cameraOrbit_lookAtPoint_Neighborhood);
		GetStartAngle_Neighborhood (Camera.main.transform.position);
		
		RotateCamera_Neighborhood (-10);
		
		if(GameObject.Find("Market_Anchor") != null) {
			TeleportToHouse(GameObject.Find ("Market_Anchor").transform.position);
		}
	}
	
	//This function must be implement to get border position of cameraOrbit.
	//Must implement 5 parameters:
	//cameraOrbit_rightTop_Neighborhood
	//cameraOrbit_rightBottom_Neighborhood
	//cameraOrbit_leftBottom_Neighborhood
	//cameraOrbit_leftTop_Neighborhood
	//cameraOrbit_origin_Neighborhood
	public void InitCameraParameterNeighborhood()
	{
		Vector3 leftUp = new Vector3 ();
		Vector3 rightDown = new Vector3 ();
		
		// Uses the BoxCollider on the anchor or one of its parents. If there is none, nothing
		// below runs and the bounds stay unbounded.
		BoxCollider collider = GameObject.Find ("Neighbourhood_Anchor").GetComponentInParent<BoxCollider> ();
		if(collider != null)
		{
			rightDown = collider.bounds.max;
			leftUp = collider.bounds.min;
			
			// "Right" means bounds.max.x and "top" means bounds.max.z. All four corners sit at the
			// collider's top height.
			rightTop_Neighborhood.x = rightDown.x;
			rightTop_Neighborhood.y = rightDown.y;
			rightTop_Neighborhood.z = rightDown.z;
			
			rightBottom_Neighborhood.x = rightDown.x;
			rightBottom_Neighborhood.y = rightDown.y;
			rightBottom_Neighborhood.z = leftUp.z;
			
			leftBottom_Neighborhood.x = leftUp.x;
			leftBottom_Neighborhood.y = rightDown.y;
			leftBottom_Neighborhood.z = leftUp.z;

			leftTop_Neighborhood.x = leftUp.x;
			leftTop_Neighborhood.y = rightDown.y;
			leftTop_Neighborhood.z = rightDown.z;
			
			// Centre of the collider's top face; it becomes both the first look-at point and the
			// orbit centre.
			Vector3 mapCenter = (rightTop_Neighborhood + leftBottom_Neighborhood) / 2;
			
			Vector3 directionVector = new Vector3(rightTop_Neighborhood.x - mapCenter.x, 0, rightTop_Neighborhood.z - mapCenter.z);
			directionVector.Normalize();
			
			// Places the camera back from the centre along the right-top diagonal, at
			// cameraDefaultHight / tan(cameraAngle), then raises it by cameraDefaultHight, so the
			// line to the centre has the wanted pitch. Example: 60 / 0.536 ≈ 112 units back, 60
			// units up.
			cameraOrbit_rightTop_Neighborhood = mapCenter + directionVector * cameraDefaultHight / Mathf.Tan(cameraAngle * 0.0174532925f);
			cameraOrbit_rightTop_Neighborhood = cameraOrbit_rightTop_Neighborhood + new Vector3(0, cameraDefaultHight, 0);
			
			cameraOrbit_rightBottom_Neighborhood.x = cameraOrbit_rightTop_Neighborhood.x;
			cameraOrbit_rightBottom_Neighborhood.y = cameraOrbit_rightTop_Neighborhood.y;
			// Each mirrored corner reflects rightTop across the centre with v' = v - 2(v - centre)
			// = 2·centre - v. For example, x = 30 with centre x = 10 gives -10.
			cameraOrbit_rightBottom_Neighborhood.z = cameraOrbit_rightTop_Neighborhood.z - (cameraOrbit_rightTop_Neighborhood.z - mapCenter.z) * 2;
			
			cameraOrbit_leftBottom_Neighborhood.x = cameraOrbit_rightTop_Neighborhood.x - (cameraOrbit_rightTop_Neighborhood.x - mapCenter.x) * 2;
			cameraOrbit_leftBottom_Neighborhood.y = cameraOrbit_rightTop_Neighborhood.y;
			cameraOrbit_leftBottom_Neighborhood.z = cameraOrbit_rightTop_Neighborhood.z - (cameraOrbit_rightTop_Neighborhood.z - mapCenter.z) * 2;
			
			cameraOrbit_leftTop_Neighborhood.x = cameraOrbit_rightTop_Neighborhood.x - (cameraOrbit_rightTop_Neighborhood.x - mapCenter.x) * 2;
			cameraOrbit_leftTop_Neighborhood.y = cameraOrbit_rightTop_Neighborhood.y;
			cameraOrbit_leftTop_Neighborhood.z = cameraOrbit_rightTop_Neighborhood.z;
			
			// The origin sits directly above the centre at camera height, and the look-at point is
			// the centre itself, so c equals cameraDefaultHight at start.
			cameraOrbit_origin_Neighborhood.x = mapCenter.x;
			cameraOrbit_origin_Neighborhood.y = cameraOrbit_rightTop_Neighborhood.y;
			cameraOrbit_origin_Neighborhood.z = mapCenter.z;
			
			cameraOrbit_lookAtPoint_Neighborhood.x = mapCenter.x;
			cameraOrbit_lookAtPoint_Neighborhood.y = mapCenter.y;
			cameraOrbit_lookAtPoint_Neighborhood.z = mapCenter.z;
			
			// With origin.y = 60 and both offsets at 25, the camera height may range over 35..85.
			max_Y_Neighborhood = cameraOrbit_origin_Neighborhood.y + cameraOrbit_offset_Y_Neighborhood_Max;
			min_Y_Neighborhood = cameraOrbit_origin_Neighborhood.y - cameraOrbit_offset_Y_Neighborhood_Min;
			
			GetBorder();
			
			// rightTop and leftBottom are opposite corners at the same height, so half their
			// distance is the horizontal distance to the centre. That gives the same r as c /
			// tan(cameraAngle), about 112 for c = 60.
			cameraOrbit_c_Neighborhood = cameraOrbit_origin_Neighborhood.y - mapCenter.y;
			cameraOrbit_r_Neighborhood = (cameraOrbit_rightTop_Neighborhood - cameraOrbit_leftBottom_Neighborhood).magnitude / 2;
			Camera.main.transform.position = cameraOrbit_rightTop_Neighborhood;
			Camera.main.transform.LookAt (mapCenter);
		}
	}
	
	public void PanCamera_Neighborhood(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
	{
		// Skips zero-time frames, so no zero interval is stored for PanCameraEnd to divide by, and
		// skips scenes with no main camera.
		if (deltaTime == 0 || !Camera.main)
			return;
		
		Ray originalRay = Camera.main.ScreenPointToRay (startPosition);
		Ray movedRay = Camera.main.ScreenPointToRay (startPosition + deltaPosition);
		
		// Plane(Vector3.up, -1) is the horizontal plane y = 1. Both screen points are projected
		// onto it, so the drag is measured in world units on the ground.
		Plane dragPlane = new Plane (Vector3.up, -1);
		
		Vector3 originalPoint = new Vector3 ();
		Vector3 movedPoint = new Vector3 ();
		
		float enter = 0;
		
		// If a ray misses the plane, its point stays the zero vector.
		if (dragPlane.Raycast (originalRay, out enter)) {
			originalPoint = originalRay.GetPoint (enter);
		}
		
		if (dragPlane.Raycast (movedRay, out enter)) {
			movedPoint = movedRay.GetPoint (enter);
		}
		
		Vector3 deltaVector = movedPoint - originalPoint;
			
		// Each axis is clamped on its own: if moving would push the origin past a bound, the delta
		// is cut so the origin lands exactly on it. Example: origin.x = 40, max = 45, delta.x = 10
		// → delta.x becomes 5.
		Vector3 newCameraOrbit_origin = new Vector3 (cameraOrbit_origin_Neighborhood.x + deltaVector.x, cameraOrbit_origin_Neighborhood.y + deltaVector.y, cameraOrbit_origin_Neighborhood.z + deltaVector.z);
		
		if(newCameraOrbit_origin.x < min_X_Neighborhood)
		{
			deltaVector.x = min_X_Neighborhood - cameraOrbit_origin_Neighborhood.x;
		}
		else if(newCameraOrbit_origin.x > max_X_Neighborhood)
		{
			deltaVector.x = max_X_Neighborhood - cameraOrbit_origin_Neighborhood.x;
		}
		
		if(newCameraOrbit_origin.y < min_Y_Neighborhood)
		{
			deltaVector.y = min_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
		}
		else if(newCameraOrbit_origin.y > max_Y_Neighborhood)
		{
			deltaVector.y = max_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
		}
		
		if(newCameraOrbit_origin.z < min_Z_Neighborhood)
		{
			deltaVector.z = min_Z_Neighborhood - cameraOrbit_origin_Neighborhood.z;
		}
		else if(newCameraOrbit_origin.z > max_Z_Neighborhood)
		{
			deltaVector.z = max_Z_Neighborhood - cameraOrbit_origin_Neighborhood.z;
		}
		Camera.main.transform.Translate (deltaVector, Space.World);
		
		// The origin and look-at point move by the same vector, so the orbit radius, height and
		// angle stay as they were.
		cameraOrbit_origin_Neighborhood = cameraOrbit_origin_Neighborhood + deltaVector;
		cameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_lookAtPoint_Neighborhood + deltaVector;
		
		// Kept so PanCameraEnd can replay this last step as a velocity.
		lastDeltaTime = deltaTime;
		lastDeltaPosition = deltaPosition;
		
	}
	
	public void ZoomCamera_Neighborhood(float deltaY)
	{
		// An origin already outside the Y bounds blocks zooming altogether. The three branches
		// below differ only in the height change applied: clamped down to the minimum, clamped up
		// to the maximum, or deltaY itself.
		if(cameraOrbit_origin_Neighborhood.y < min_Y_Neighborhood || cameraOrbit_origin_Neighborhood.y > max_Y_Neighborhood)
		{
			return;
		}
		else
		{
			if(cameraOrbit_origin_Neighborhood.y + deltaY <min_Y_Neighborhood)
			{
				// The change is cut to exactly reach min_Y_Neighborhood. c moves by the same
				// amount, and r = c / tan keeps the pitch; lookAt.y = origin.y - c stays on the
				// ground.
				float offset = min_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
				
				cameraOrbit_origin_Neighborhood.y = cameraOrbit_origin_Neighborhood.y + offset;
				cameraOrbit_c_Neighborhood = cameraOrbit_c_Neighborhood + offset;
				cameraOrbit_r_Neighborhood = cameraOrbit_c_Neighborhood / Mathf.Tan(cameraAngle * 0.0174532925f);
				cameraOrbit_lookAtPoint_Neighborhood.y = cameraOrbit_origin_Neighborhood.y - cameraOrbit_r_Neighborhood * Mathf.Tan(cameraAngle * 0.0174532925f);
				
				// The bounds depend on height, so they are recomputed before the origin is clamped
				// into them at the new zoom.
				GetBorder();
				
				if(cameraOrbit_origin_Neighborhood.x < min_X_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.x = min_X_Neighborhood;
				}
				else if(cameraOrbit_origin_Neighborhood.x > max_X_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.x = max_X_Neighborhood;
				}
				
				if(cameraOrbit_origin_Neighborhood.z < min_Z_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.z = min_Z_Neighborhood;
				}
				else if(cameraOrbit_origin_Neighborhood.z > max_Z_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.z = max_Z_Neighborhood;
				}
				// The camera is placed on the resized circle at the current angle, and the look-at
				// point is rebuilt beneath the origin.
				Camera.main.transform.position = GetCameraOrbitPosition_Neighborhood(lastCameraAngel_Neighborhood);
				cameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_origin_Neighborhood - new Vector3(0, cameraOrbit_r_Neighborhood * Mathf.Tan(cameraAngle * 0.0174532925f), 0);
				Camera.main.transform.LookAt(cameraOrbit_lookAtPoint_Neighborhood);
			}
			else if(cameraOrbit_origin_Neighborhood.y + deltaY > max_Y_Neighborhood)
			{
				// Mirror of the lower clamp: the change is cut to exactly reach
				// max_Y_Neighborhood.
				float offset = max_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
				
				cameraOrbit_origin_Neighborhood.y = cameraOrbit_origin_Neighborhood.y + offset;
				cameraOrbit_c_Neighborhood = cameraOrbit_c_Neighborhood + offset;
				cameraOrbit_r_Neighborhood = cameraOrbit_c_Neighborhood / Mathf.Tan(cameraAngle * 0.0174532925f);
				cameraOrbit_lookAtPoint_Neighborhood.y = cameraOrbit_origin_Neighborhood.y - cameraOrbit_r_Neighborhood * Mathf.Tan(cameraAngle * 0.0174532925f);
				
				GetBorder();
				
				if(cameraOrbit_origin_Neighborhood.x < min_X_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.x = min_X_Neighborhood;
				}
				else if(cameraOrbit_origin_Neighborhood.x > max_X_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.x = max_X_Neighborhood;
				}
				
				if(cameraOrbit_origin_Neighborhood.z < min_Z_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.z = min_Z_Neighborhood;
				}
				else if(cameraOrbit_origin_Neighborhood.z > max_Z_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.z = max_Z_Neighborhood;
				}
				Camera.main.transform.position = GetCameraOrbitPosition_Neighborhood(lastCameraAngel_Neighborhood);
				cameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_origin_Neighborhood - new Vector3(0, cameraOrbit_r_Neighborhood * Mathf.Tan(cameraAngle * 0.0174532925f), 0);
				Camera.main.transform.LookAt(cameraOrbit_lookAtPoint_Neighborhood);
			}
			else
			{
				// Example: origin.y 60 → 70 with deltaY = 10; c becomes 70 and r ≈ 70 / 0.536 ≈
				// 130.5. lookAt.y = 70 - 70 stays at 0.
				cameraOrbit_origin_Neighborhood.y = cameraOrbit_origin_Neighborhood.y + deltaY;
				cameraOrbit_c_Neighborhood = cameraOrbit_c_Neighborhood + deltaY;
				cameraOrbit_r_Neighborhood = cameraOrbit_c_Neighborhood / Mathf.Tan(cameraAngle * 0.0174532925f);
				cameraOrbit_lookAtPoint_Neighborhood.y = cameraOrbit_origin_Neighborhood.y - cameraOrbit_r_Neighborhood * Mathf.Tan(cameraAngle * 0.0174532925f);
				
				GetBorder();
				
				if(cameraOrbit_origin_Neighborhood.x < min_X_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.x = min_X_Neighborhood;
				}
				else if(cameraOrbit_origin_Neighborhood.x > max_X_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.x = max_X_Neighborhood;
				}
				
				if(cameraOrbit_origin_Neighborhood.z < min_Z_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.z = min_Z_Neighborhood;
				}
				else if(cameraOrbit_origin_Neighborhood.z > max_Z_Neighborhood)
				{
					cameraOrbit_origin_Neighborhood.z = max_Z_Neighborhood;
				}
				Camera.main.transform.position = GetCameraOrbitPosition_Neighborhood(lastCameraAngel_Neighborhood);
				cameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_origin_Neighborhood - new Vector3(0, cameraOrbit_r_Neighborhood * Mathf.Tan(cameraAngle * 0.0174532925f), 0);
				Camera.main.transform.LookAt(cameraOrbit_lookAtPoint_Neighborhood);
			}
		}
	}
	
	public void RotateCamera_Neighborhood(float degree)
	{
		// C#'s % keeps the sign, so negative results get 360 added. Example: angle 5 with degree
		// -10 → -5 → 355.
		lastCameraAngel_Neighborhood = lastCameraAngel_Neighborhood + degree;
		lastCameraAngel_Neighborhood %= 360;
		if(lastCameraAngel_Neighborhood<0) lastCameraAngel_Neighborhood = lastCameraAngel_Neighborhood + 360;
		
		Camera.main.transform.position = GetCameraOrbitPosition_Neighborhood(lastCameraAngel_Neighborhood);
		Camera.main.transform.LookAt (cameraOrbit_lookAtPoint_Neighborhood);
	}
	
	public Vector3 GetCameraOrbitPosition_Neighborhood(float degree)
	{
		// Returns a point on a horizontal circle of radius r around the origin, at the origin's
		// height. At 0° the camera sits on the +X side, and at 90° on the +Z side.
		return new Vector3(cameraOrbit_r_Neighborhood * Mathf.Cos(degree*0.0174532925f) + cameraOrbit_origin_Neighborhood.x, cameraOrbit_origin_Neighborhood.y, cameraOrbit_r_Neighborhood * Mathf.Sin(degree*0.0174532925f) + cameraOrbit_origin_Neighborhood.z);
	}
	
	void GetStartAngle_Neighborhood(Vector3 startPosition)
	{
		Vector2 cameraPositionVector2 = new Vector2(startPosition.x, startPosition.z);
		Vector2 cameraOrbitVector2 = new Vector2(cameraOrbit_origin_Neighborhood.x, cameraOrbit_origin_Neighborhood.z);
		
		Vector2 swapAxis = cameraPositionVector2 - cameraOrbitVector2;
		
		// Vector2.Angle gives only 0..180°, so an offset with negative z is reflected. Example:
		// offset (1, -1) → 45° → 315°, the same convention as GetCameraOrbitPosition_Neighborhood.
		float angle = Vector2.Angle(Vector2.right, swapAxis);
		if(swapAxis.y < 0)
		{
			angle = 360 - angle;
		}
		lastCameraAngel_Neighborhood = angle;
	}
	
	public void FlyToTargetPoint(Vector3 targetLookAtPoint)
	{
		Vector3 targetPosition = new Vector3();
		//get orbit origin
		Vector3 dirVector = new Vector3(-Camera.main.transform.forward.x, 0,-Camera.main.transform.forward.z);
		dirVector.Normalize();
		targetPosition = targetLookAtPoint + dirVector * (Camera.main.transform.position.y - targetLookAtPoint.y)/Mathf.Tan(cameraAngle * 0.0174532925f);
		
		targetPosition = targetPosition + new Vector3(0,Camera.main.transform.position.y - targetLookAtPoint.y,0);
		
		// The orbit state is set to its end values before the flight starts, so any orbit math
		// during the flight already refers to the target.
		cameraOrbit_origin_Neighborhood.x = targetLookAtPoint.x;
		cameraOrbit_origin_Neighborhood.y = Camera.main.transform.position.y;
		cameraOrbit_origin_Neighborhood.z = targetLookAtPoint.z;
		cameraOrbit_r_Neighborhood = (Camera.main.transform.position.y - targetLookAtPoint.y)/Mathf.Tan(cameraAngle * 0.0174532925f);
		cameraOrbit_c_Neighborhood = Camera.main.transform.position.y - targetLookAtPoint.y;
		cameraOrbit_lookAtPoint_Neighborhood = targetLookAtPoint;
		
		CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, 0, 0, 0);
		
	}
	
	public void PanCameraEnd_Neighborhood (Vector2 startPosition)
	{
		// Returns when no pan step has been recorded.
		if (lastDeltaTime == 0)
			return;
		
		Ray originalRay = Camera.main.ScreenPointToRay(startPosition);
		Ray movedRay = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition);
		
		Plane dragPlane = new Plane(Vector3.up, -1);
		
		Vector3 originalPoint = new Vector3();
		Vector3 movedPoint = new Vector3();
		
		float enter = 0;
		
		if(dragPlane.Raycast(originalRay, out enter)) {
			originalPoint = originalRay.GetPoint(enter);
		}
		
		if(dragPlane.Raycast(movedRay, out enter)) {
			movedPoint = movedRay.GetPoint(enter);
		}
		
		Vector3 deltaVector = movedPoint - originalPoint;
		
		// The last drag step is projected onto the plane y = 1 and divided by that frame's time to
		// give a world velocity for the camera Rigidbody. Example: a 2-unit step over 0.02 s → 100
		// units/s.
		Vector3 velocity = deltaVector / lastDeltaTime;
		
		Camera.main.gameObject.GetComponent<Rigidbody>().velocity = velocity;
	}
	
	private void updateAndCheckCameraPositionAndOrigin()
	{
		// Acts only while the Rigidbody is still moving from a fling and no automatic flight is
		// running.
		if(CameraManagerScript.S.IsAutoMove || Camera.main.GetComponent<Rigidbody>().velocity == Vector3.zero)
			return;
		
		// Rebuilds the origin and look-at point by subtracting the orbit offset at the current
		// angle from the camera position. The camera's height becomes the origin's height.
		cameraOrbit_origin_Neighborhood.x = Camera.main.transform.position.x - cameraOrbit_r_Neighborhood * Mathf.Cos(lastCameraAngel_Neighborhood * 0.0174532925f);
		cameraOrbit_origin_Neighborhood.y = Camera.main.transform.position.y;
		cameraOrbit_origin_Neighborhood.z = Camera.main.transform.position.z - cameraOrbit_r_Neighborhood * Mathf.Sin(lastCameraAngel_Neighborhood * 0.0174532925f);
		
		cameraOrbit_lookAtPoint_Neighborhood.x = Camera.main.transform.position.x - cameraOrbit_r_Neighborhood * Mathf.Cos(lastCameraAngel_Neighborhood * 0.0174532925f);
		cameraOrbit_lookAtPoint_Neighborhood.y = Camera.main.transform.position.y - cameraOrbit_r_Neighborhood * Mathf.Tan(cameraAngle * 0.0174532925f);
		cameraOrbit_lookAtPoint_Neighborhood.z = Camera.main.transform.position.z - cameraOrbit_r_Neighborhood * Mathf.Sin(lastCameraAngel_Neighborhood * 0.0174532925f);
		
		// An in-bounds state is stored as the new snapshot.
		if(cameraOrbit_origin_Neighborhood.x <= max_X_Neighborhood && cameraOrbit_origin_Neighborhood.x >= min_X_Neighborhood &&
		    cameraOrbit_origin_Neighborhood.y <= max_Y_Neighborhood && cameraOrbit_origin_Neighborhood.y >= min_Y_Neighborhood &&
		    cameraOrbit_origin_Neighborhood.z <= max_Z_Neighborhood && cameraOrbit_origin_Neighborhood.z >= min_Z_Neighborhood)
		{
			lastValidPosition = Camera.main.transform.position;
			lastValidOrigin = cameraOrbit_origin_Neighborhood;
			lastValidCameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_lookAtPoint_Neighborhood;
		}
		else
		{
			// Out of bounds, the step since the snapshot is clamped per axis, the fling stops, and
			// position, origin and look-at point are rebuilt from the snapshot. Example: last
			// valid origin.x = 40, max = 45, new origin.x = 48 → delta.x = 5 → origin.x = 45.
			Vector3 deltaVector = cameraOrbit_origin_Neighborhood - lastValidOrigin;
			
			if(cameraOrbit_origin_Neighborhood.x > max_X_Neighborhood)
			{
				deltaVector.x = max_X_Neighborhood - lastValidOrigin.x;
			}
			else if(cameraOrbit_origin_Neighborhood.x < min_X_Neighborhood)
			{
				deltaVector.x = min_X_Neighborhood - lastValidOrigin.x;
			}
			
			if(cameraOrbit_origin_Neighborhood.y > max_Y_Neighborhood)
			{
				deltaVector.y = max_Y_Neighborhood - lastValidOrigin.y;
			}
			else if(cameraOrbit_origin_Neighborhood.y < min_Y_Neighborhood)
			{
				deltaVector.y = min_Y_Neighborhood - lastValidOrigin.y;
			}
			
			if(cameraOrbit_origin_Neighborhood.z > max_Z_Neighborhood)
			{
				deltaVector.z = max_Z_Neighborhood - lastValidOrigin.z;
			}
			else if(cameraOrbit_origin_Neighborhood.z < min_Z_Neighborhood)
			{
				deltaVector.z = min_Z_Neighborhood - lastValidOrigin.z;
			}
			
			Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
			Camera.main.transform.position = lastValidPosition + deltaVector;
			cameraOrbit_origin_Neighborhood = lastValidOrigin + deltaVector;
			cameraOrbit_lookAtPoint_Neighborhood = lastValidCameraOrbit_lookAtPoint_Neighborhood + deltaVector;
			
			lastValidPosition = Camera.main.transform.position;
			lastValidOrigin = cameraOrbit_origin_Neighborhood;
			lastValidCameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_lookAtPoint_Neighborhood;
		}
	}
	
	public void TeleportToHouse (Vector3 housePosition)
	{
		// Casts along the camera's forward direction to the plane y = 1 to find the ground point
		// at screen centre. The camera then moves instantly by the vector from that point to the
		// target.
		Ray originalRay = new Ray (Camera.main.transform.position, Camera.main.transform.forward);
		Plane dragPlane = new Plane (Vector3.up, -1);
		Vector3 originalPoint = new Vector3 ();
		float enter = 0;
		if (dragPlane.Raycast (originalRay, out enter)) {
			originalPoint = originalRay.GetPoint (enter);
		}
		
		// Unlike FlyToHouse, the height difference is kept here, so it is also clamped to the Y
		// bounds.
		Vector3 deltaVector = housePosition - originalPoint;
		
		Vector3 newCameraOrbit_origin = new Vector3 (cameraOrbit_origin_Neighborhood.x + deltaVector.x, cameraOrbit_origin_Neighborhood.y + deltaVector.y, cameraOrbit_origin_Neighborhood.z + deltaVector.z);
		
		if (newCameraOrbit_origin.x < min_X_Neighborhood) {
			deltaVector.x = min_X_Neighborhood - cameraOrbit_origin_Neighborhood.x;
		} else if (newCameraOrbit_origin.x > max_X_Neighborhood) {
			deltaVector.x = max_X_Neighborhood - cameraOrbit_origin_Neighborhood.x;
		}
		
		if (newCameraOrbit_origin.y < min_Y_Neighborhood) {
			deltaVector.y = min_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
		} else if (newCameraOrbit_origin.y > max_Y_Neighborhood) {
			deltaVector.y = max_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
		}
		
		if (newCameraOrbit_origin.z < min_Z_Neighborhood) {
			deltaVector.z = min_Z_Neighborhood - cameraOrbit_origin_Neighborhood.z;
		} else if (newCameraOrbit_origin.z > max_Z_Neighborhood) {
			deltaVector.z = max_Z_Neighborhood - cameraOrbit_origin_Neighborhood.z;
		}
		
		cameraOrbit_origin_Neighborhood = cameraOrbit_origin_Neighborhood + deltaVector;
		cameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_lookAtPoint_Neighborhood + deltaVector;
		Camera.main.transform.position += deltaVector;
		
	}
	
	public void FlyToHouse (Vector3 housePosition)
	{
		// Same targeting as TeleportToHouse, but the vertical part is dropped and the move is
		// handed to CameraManagerScript as a flight. The orbit fields get their end values at
		// once.
		Ray originalRay = new Ray (Camera.main.transform.position, Camera.main.transform.forward);
		Plane dragPlane = new Plane (Vector3.up, -1);
		Vector3 originalPoint = new Vector3 ();
		float enter = 0;
		if (dragPlane.Raycast (originalRay, out enter)) {
			originalPoint = originalRay.GetPoint (enter);
		}
		
		Vector3 deltaVector = housePosition - originalPoint;
		
		deltaVector.y = 0;
		
		Vector3 newCameraOrbit_origin = new Vector3(cameraOrbit_origin_Neighborhood.x + deltaVector.x, cameraOrbit_origin_Neighborhood.y + deltaVector.y, cameraOrbit_origin_Neighborhood.z + deltaVector.z);
		
		if(newCameraOrbit_origin.x < min_X_Neighborhood)
		{
			deltaVector.x = min_X_Neighborhood - cameraOrbit_origin_Neighborhood.x;
		}
		else if(newCameraOrbit_origin.x > max_X_Neighborhood)
		{
			deltaVector.x = max_X_Neighborhood - cameraOrbit_origin_Neighborhood.x;
		}
		
		if(newCameraOrbit_origin.y < min_Y_Neighborhood)
		{
			deltaVector.y = min_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
		}
		else if(newCameraOrbit_origin.y > max_Y_Neighborhood)
		{
			deltaVector.y = max_Y_Neighborhood - cameraOrbit_origin_Neighborhood.y;
		}
		
		if(newCameraOrbit_origin.z < min_Z_Neighborhood)
		{
			deltaVector.z = min_Z_Neighborhood - cameraOrbit_origin_Neighborhood.z;
		}
		else if(newCameraOrbit_origin.z > max_Z_Neighborhood)
		{
			deltaVector.z = max_Z_Neighborhood - cameraOrbit_origin_Neighborhood.z;
		}
		
		cameraOrbit_origin_Neighborhood = cameraOrbit_origin_Neighborhood + deltaVector;
		cameraOrbit_lookAtPoint_Neighborhood = cameraOrbit_lookAtPoint_Neighborhood + deltaVector;
		
		CameraManagerScript.S.CameraAutoFlyToPoint(Camera.main.transform.position + deltaVector, 0, 0, 0);
	}

	void SetupNeighborhood ()
	{
		// Order of work: load the city and map, select the friend lots and up to three open-house
		// lots, find the special buildings, create the collector icon, then walk every lot to
		// attach beams, signs, icons and seeds. The global list entries use x for a neighborhood
		// ID and y for a lot index within the city.
		currentOpenHousePos.Clear ();
		currentNeighborhood = ManagerScript.S.Neighborhoods [ManagerScript.S.CurrentNeighborhoodID];

		currentCity = ManagerScript.S.Cities [currentNeighborhood.NeighborhoodCityName];

		ManagerScript.S.CurrentCity = currentCity.CityName;
		GameObject mapPrefab = null;
		ManagerScript.S.GetMaps(currentCity.MapID, out mapPrefab);
		Debug.Log ("Loading map object " + mapPrefab);
		map = (GameObject)UnityEngine.Object.Instantiate (mapPrefab);
		map.transform.position = Vector3.zero;
		map.transform.rotation = Quaternion.identity;
		for (int i = 0; i < currentCity.Neighborhoods.Count; i++) {
			// Converts each neighborhood name in the city to its ID through
			// ManagerScript.S.NeighborhoodNames.
			int id = ManagerScript.S.Neighborhoods[ManagerScript.S.NeighborhoodNames[currentCity.Neighborhoods[i]]].NeighborhoodID;
			neighborhoodIDs.Add(id);
		}
		
		friendSearchStart = ManagerScript.S.LastFriendInNeighborhood;
		//get friends and their information
		bool changesMade = false;
		
		// Created at runtime rather than loaded, and put on the UI layer.
		collectionIconManager = new GameObject ();
		collectionIconManager.name = "CollectionIconManager";
		collectionIconManager.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);	
		collectionIconManager.transform.SetAsFirstSibling ();
		
		collectionIconManager.layer = LayerMask.NameToLayer ("UI");
		
		List<Vector3> availableHouses = new List<Vector3> ();
		List<Vector3> usedAvailableHouses = new List<Vector3> ();
		
		for (int i = 0; i < neighborhoodIDs.Count; i++) {
			// Saved entries are split by lot index: indices below
			// NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD are friend lots, and the rest are open-house lots.
			// The lambda runs inside FindAll straight away, so capturing the loop variable i is
			// harmless.
			availableHouses.AddRange (ManagerScript.S.AvailableHouses.FindAll (x => (int)x.x == neighborhoodIDs[i] && (int)x.y < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD));
			usedAvailableHouses.AddRange (ManagerScript.S.AvailableHouses.FindAll (x => (int)x.x == neighborhoodIDs[i] && !((int)x.y < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD)));
		}

		List<int> availableFriendHouses = new List<int> ();
		List<int> availableLandmarkHouses = new List<int> ();

		List<Vector2> soldHouses = new List<Vector2> ();

		// Sold houses count toward the selection rules only when the player's neighborhood level
		// equals the city's level. The level string must parse as an int.
		if(ManagerScript.S.NeighborhoodLvl == int.Parse(currentCity.Level)) {
			for (int i = 0; i < neighborhoodIDs.Count; i++) {
				soldHouses.AddRange (ManagerScript.S.SoldList.FindAll (x => (int)x.x == neighborhoodIDs[i]));
			}
		}

		if (usedAvailableHouses != null) {
			foreach (Vector2 house in availableHouses) {
				availableFriendHouses.Add ((int)house.y);
			}
		}
		if (availableHouses != null) {
			// The player's owned house is never offered as an open house. Saved open-house entries
			// are capped at three.
			foreach (Vector2 house in usedAvailableHouses) {
				if (ManagerScript.S.SaveState.HouseOwned.x == house.x && ManagerScript.S.SaveState.HouseOwned.y == house.y) {
					continue;
				}
				if (availableLandmarkHouses.Count < 3) {
					availableLandmarkHouses.Add ((int)house.y);
				}
			}
		}
		//ADD TO AVAILABLE HOUSES
		for (int i = availableFriendHouses.Count; i < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD; i++) {
			int randomNum = UnityEngine.Random.Range (0, ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD);
			if (availableFriendHouses.FindIndex (x => x == randomNum) == -1 ) {
				int neighborhoodID = currentCity.Houses[randomNum].NeighborhoodID;
				availableFriendHouses.Add (randomNum);
				ManagerScript.S.AvailableHouses.Add (new Vector2 (neighborhoodID, randomNum));
				changesMade = true;
			} else {
				i--;
			}
		}

		//FIND PROPERTIES THAT AREN'T OWNED
		List<int> categories = new List<int> (new int[] {0, 1, 2});
		int skips = 0;
		for (int i = 0; i < 3; i++) {
			if(i < availableLandmarkHouses.Count) {
				// A lot that is already saved removes its own category, so no second lot is drawn
				// from it.
				categories.Remove ((availableLandmarkHouses[i] - ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD)/5);
			} else {
				categories.Sort ();
				// Categories with no free lot are dropped from the front, using the same checks as
				// below plus a required template. When none remain, the open-house count stays
				// below three.
				while (categories.Count > 0 && !HasOpenLandmark (categories [0], availableLandmarkHouses, true)) {
					categories.RemoveAt (0);
				}
				if (categories.Count == 0) {
					break;
				}
				int randomNum = UnityEngine.Random.Range (ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD + categories [0] * 5, ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD + (categories [0] + 1) * 5);
				int houseNeighborhoodID = currentCity.Houses [randomNum].NeighborhoodID;
				// A random lot from the first remaining category is accepted only if it is not yet
				// taken, has no saved state, and has a template. HasOpenLandmark has confirmed
				// that some lot in the block passes these checks, so retries stop once a pick
				// lands on one.
				if (availableLandmarkHouses.FindIndex (x => x == randomNum) == -1 && ManagerScript.S.SaveStatesID.FindIndex (x => (int)x.x == houseNeighborhoodID && (int)x.y == randomNum) == -1 && currentCity.Houses[randomNum].HouseTemplateFileName != string.Empty) {
					// The sold-house test passes when there are no sold houses, when fewer are
					// sold than Deadlines.Count minus lots already chosen, or when this lot is not
					// sold. After more than five rejections, skips lifts the test; skips is never
					// reset between slots.
					if (soldHouses.Count == 0 || soldHouses.Count < ManagerScript.S.Deadlines.Count - availableLandmarkHouses.Count || soldHouses.FindIndex (x => (int)x.y == randomNum) == -1 || skips > 5) {
						int neighborhoodID = currentCity.Houses [randomNum].NeighborhoodID;
						availableLandmarkHouses.Add (randomNum);
						ManagerScript.S.AvailableHouses.Add (new Vector2 (neighborhoodID, randomNum));
						changesMade = true;
						categories.RemoveAt (0);
						continue;
					}
				}
				// A rejected pick retries the same slot, because i is stepped back.
				skips++;
				i--;
			}
		}
		
		Transform landmarks = map.transform.Find ("Landmarks");
		foreach (Transform child in landmarks) {
			if (child.CompareTag ("SpecialStructure")) {
				// Special buildings are recognised by object name. Each keeps four effect children
				// looked up by name, and the hearts building also prepares its sponsorship panel.
				switch (child.name) {
					case "Magnolia_Market":
						market = child.gameObject;
						marketVFX[0] = market.transform.Find ("FX_Market_BeamGlow_1").gameObject;
						marketVFX[1] = market.transform.Find ("FX_Market_BeamGlow_2").gameObject;
						marketVFX[2] = market.transform.Find ("FX_Market_BeamGlow_3").gameObject;
						marketVFX[3] = market.transform.Find ("FX_Market_BeamGlow_4").gameObject;
						break;
					case "Hearts_Building":
						heartsLandmark = child.gameObject;
						heartsLandmarkVFX[0] = heartsLandmark.transform.Find ("FX_Hearts_Sparkles").gameObject;
						heartsLandmarkVFX[1] = heartsLandmark.transform.Find ("FX_Hearts_Beams").gameObject;
						heartsLandmarkVFX[2] = heartsLandmark.transform.Find ("FX_Hearts_Shines").gameObject;
						heartsLandmarkVFX[3] = heartsLandmark.transform.Find ("FX_Heart_Bubbles").gameObject;
						sponsorshipLandmarkUI.GetComponent<SponsorshipLandmarkUIScript>().Setup (true);
						break;
				}
			}
		}
		
		// A market prefab is loaded when the map has none, so the collector icon and the post-sale
		// particle always have a market object.
		if (market == null) {
			Debug.LogError ("Couldn't find magnolia market!");
			market = ((GameObject) Instantiate (Resources.Load <GameObject> ("Prefabs/Buildings/MagnoliaMarket"), Vector3.zero, Quaternion.identity));
		}
		
		//open house collector
		GameObject openHouseIcon = (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("UI/FriendOpenHouseIcon"), Vector3.zero, Quaternion.identity));
		openHouseIcon.name = ManagerScript.S.CurrentCollection.ToString ();
		openHouseIcon.transform.SetParent (collectionIconManager.transform, false);
		
		openHouseIcon.GetComponent<SoftCurrencyCollectIconScript>().SetObj (market);
		
		// Sorted so the lot loop can match each list from its front as i rises. Example: [2, 5, 7]
		// matches at lot 2, then 5, then 7.
		availableFriendHouses.Sort ();
		availableLandmarkHouses.Sort ();
		
		int friendCounter = availableFriendHouses.Count;
		int landmarkCounter = availableLandmarkHouses.Count;
		
		// Friend lookups are turned off when there are no friends, or when the stored start is
		// negative. RetrieveFriendHouse stores a negative start after a full pass over all
		// friends.
		if (ManagerScript.S.Friends.Count == 0 || friendSearchStart < 0) {
			expendedFriendSearch  = true;
		}
		
		// Visited entries are matched on |x| against the city's neighborhood IDs. Entries with y ≠
		// -1 are then removed, and only those for lots still chosen are added back below, so seeds
		// for lots no longer shown are dropped.
		List<Vector4> lastvisits = new List<Vector4>();
		for (int i = 0; i < neighborhoodIDs.Count; i++) {
			lastvisits.AddRange(ManagerScript.S.VisitedSeeds.FindAll (x => Mathf.Abs(x.x) == neighborhoodIDs[i]));
		}
		
		for (int i = 0; i < neighborhoodIDs.Count; i++) {
			ManagerScript.S.VisitedSeeds.RemoveAll (x => Mathf.Abs(x.x) == neighborhoodIDs[i] && x.y != -1);
		}
		
		foreach (GameObject sign in openHouseSigns) {
			sign.SetActive (false);
		}
		Transform lots = map.transform.Find ("Lots");
		int signCount = 0;
		for (int i = 0; i < currentCity.Houses.Count; i++) {
			// Lot child i is renamed to i. ShowHouse and Goto parse the clicked object's name as
			// the lot index, so this renaming is what ties clicks to houses.
			GameObject lot = lots.GetChild (i).gameObject;
			int houseNeighborhoodId = currentCity.Houses [i].NeighborhoodID;
			lot.name = i.ToString ();
			markers.Add (lot);
			// For an open-house lot, any earlier visit entry is restored; otherwise a seed is
			// fetched. Then it gets a beam at ground level under its price tag and the next sign,
			// set 2 units above the tag.
			if (availableLandmarkHouses.FindIndex (x => x == i) > -1) {
				int lastvisitIndex = lastvisits.FindIndex( x => x.y == i );
				if(lastvisitIndex != -1) {
					Vector4 lv = lastvisits [lastvisitIndex];
					ManagerScript.S.VisitedSeeds.Add (new Vector4(lv.x, lv.y, lv.z, lv.w));
				} else {
					seed = ManagerScript.S.HouseManagerRetrieveHouseSeed (false, houseNeighborhoodId, i, false);
				}
				
				GameObject FX_OpenHouse_BeamGlow =  (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("VFX/FX_OpenHouse_BeamGlow_1"), Vector3.zero, Quaternion.identity));
				Transform marker_p = lot.transform.Find ("PriceTag_center");
				FX_OpenHouse_BeamGlow.transform.position = new Vector3(marker_p.position.x, 0.0f, marker_p.position.z);
				openHouseBeams.Add (FX_OpenHouse_BeamGlow);
				
				openHouseSigns [signCount].SetActive (true);
				openHouseSigns [signCount].GetComponent<IconUIScript>().SetObj (marker_p.transform.position + new Vector3(0,2,0), false);
				openHouseSigns [signCount].transform.Find ("Icon/Image/Text").GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText(currentCity.Houses [i].HouseName.ToLower(), GameTextManager.GameTextType.game, currentCity.Houses [i].HouseName);
				// The tree icon shows when this house's collectible is not yet collected, and
				// either the player's level equals this neighborhood's level or the level exceeds
				// the city count with this neighborhood one level below.
				openHouseSigns [signCount].transform.Find ("Icon/Image/Tree").gameObject.SetActive(!ManagerScript.S.HouseManagerVisitedHouseCollected(currentCity.Houses [i].NeighborhoodID, i, false) && (ManagerScript.S.NeighborhoodLvl == int.Parse(ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].Level) || ManagerScript.S.NeighborhoodLvl > ManagerScript.S.Cities.Count && int.Parse(ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].Level) == ManagerScript.S.NeighborhoodLvl - 1));
				
				if(marker_p == null) {
					Debug.LogError (lot.name + " doesn't have PriceTag_center");	
				}
				signCount++;	
			}
			// The owned lot gets an icon and its exterior props. Passing owned = false means
			// GenerateLotAppearance adds no second icon and files the props under the
			// available-house renderers.
			if(ManagerScript.S.SaveState.HouseOwned.x == houseNeighborhoodId) {
				if (ManagerScript.S.SaveState.HouseOwned.y == i) {
					GameObject ownedIcon =  (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("UI/OwnedHouseIcon"), Vector3.zero, Quaternion.identity));
					ownedIcon.transform.SetParent (collectionIconManager.transform, false);
					
					ownedIcon.GetComponent<IconUIScript>().SetObj (markers[i].transform.Find ("PriceTag_center").gameObject, new Vector3(0,2,0));
					
					GenerateLotAppearance (ManagerScript.S.SaveState, markers[i], false);	
				}
			}
			if (i < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD) {
				// Every friend lot starts with no friend attached. If it is at the front of the
				// sorted list, its seed is restored or fetched and its houseIDs entry is recorded.
				friendHouse [i] = -1;
				if (availableFriendHouses.Count > 0 && availableFriendHouses [0] == i) {
					int lastvisitIndex = lastvisits.FindIndex( x => x.y == i );
					if(lastvisitIndex != -1) {
						Vector4 lv = lastvisits [lastvisitIndex];
						ManagerScript.S.VisitedSeeds.Add (new Vector4(lv.x, lv.y, lv.z, lv.w));
					} else {
						seed = ManagerScript.S.HouseManagerRetrieveHouseSeed (true, houseNeighborhoodId, i, false);
					}

					houseIDs.Add (i, collectionIconManager.transform.childCount);
					availableFriendHouses.RemoveAt (0);
					friendCounter++;
				}
				unsellableHouses.Add (i);
				// A friend house is requested for each friend lot until RetrieveFriendHouse
				// reports a full pass over the friend list; after that, later lots make no
				// request.
				if (!expendedFriendSearch) {
					RetrieveFriendHouse (true, houseNeighborhoodId, i);
				}
			} else {
				friendHouse [i] = -1;
				if (availableLandmarkHouses.Count > 0 && availableLandmarkHouses [0] == i) {
					// The owned house gets no houseIDs entry, so ShowHouse treats it as owned
					// rather than as an open house.
					if (Mathf.Abs (ManagerScript.S.SaveState.HouseOwned.x) != houseNeighborhoodId || ManagerScript.S.SaveState.HouseOwned.y != i) {
						currentOpenHousePos.Add (markers [i].transform.position);
						houseIDs.Add (i, collectionIconManager.transform.childCount);
						availableLandmarkHouses.RemoveAt (0);
						landmarkCounter++;
					}
				}
				if (markers [i] == null) {
					Debug.LogError ("Marker null at neighborhood " + houseNeighborhoodId + " house " + i + " with id " + currentCity.Houses [i].LotTypeID);	
				}
			}
		}
		
		// Saves only when new lots were added to the global list.
		if (changesMade) {
			ManagerScript.S.UpdateUserData (false);
		}
		
		// Lights the market beams to match the current collection rate and cap.
		RefreshSoftCurrencyCollectors (ManagerScript.S.Rate, ManagerScript.S.CurrencySoftCap);
		
		// The available-house glow is not started here; RefreshAvailableHouses starts it.
		StartCoroutine (ShowOwnedHouses ());
		StartCoroutine (ShowFriendHouses ());
	}
	
	public void ForceGetSweat () {
		// Same collection as tapping the market, but without checking that the icon is showing or
		// that the total is below the maximum.
		ManagerScript.S.CollectSoftCurrency ();
		collectionIconManager.transform.GetChild(0).GetComponent<SoftCurrencyCollectIconScript>().Collect (UIParticleManager.PARTICLE_TYPE.SWEAT);
		marketVFX[0].SetActive(false);
		marketVFX[1].SetActive(false);
		marketVFX[2].SetActive(false);
		marketVFX[3].SetActive(false);
	}

	public void Click (Vector3 pos) {
		if (waitingForLoadFriend) {
			return;
		}

		// Physics.Raycast leaves hit at its default when nothing is struck, so hit.collider is
		// then null and nothing happens.
		Ray ray = Camera.main.ScreenPointToRay (pos);
		Physics.Raycast(ray, out hit);
		
		Debug.Log (hit.collider);
		// While a menu is open, any tap closes it instead of selecting.
		if (!ManagerScript.S.InMenu) {
			
			if (hit.collider != null) {
				GameObject hitObj = hit.collider.gameObject;
				if (hitObj.tag == "Structure") {
					ManagerScript.S.Owned = false;
					currentClickedObj = hitObj;
					ShowHouse();
				} else if (hitObj.tag == "SpecialStructure") {
					switch (hitObj.name) {
						case "Magnolia_Market":
							// The market collects only when its icon is showing and the total is
							// below MaxSweat. Otherwise the tap closes panels and opens the tech
							// tree.
							if(collectionIconManager.transform.GetChild(0).Find ("Icon").gameObject.activeSelf && ManagerScript.S.Sweat < ManagerScript.S.MaxSweat) {
								ManagerScript.S.CollectSoftCurrency ();
								collectionIconManager.transform.GetChild(0).GetComponent<SoftCurrencyCollectIconScript>().Collect (UIParticleManager.PARTICLE_TYPE.SWEAT);
								marketVFX[0].SetActive(false);
								marketVFX[1].SetActive(false);
								marketVFX[2].SetActive(false);
								marketVFX[3].SetActive(false);
							} else {
								Cancel ();
								ManagerUIScript.S.ToggleMenu();
								ManagerUIScript.S.ToggleTechTree();
							}
							break;
						case "Hearts_Building":
							HideHeartsLandmarkUI(false);
							break;
					}
				} else if (hitObj.tag == "Landmark") {
					
					Sprite landmarkSprite = null;
					
					// Sponsorship rows are keyed by the landmark's object name in lower case.
					SponsorshipRow thisSponsorship = ManagerScript.S.TableSponsorship[hitObj.name.ToLower ()];
					
					ManagerScript.S.GetTechTreeIcons (thisSponsorship.SponsorshipIcon, out landmarkSprite);
					
					// Underscores in the ID become spaces, so "Old_Town" shows as "Old Town".
					landmarkUINameText.text = thisSponsorship.ID.Replace ('_', ' ');
					landmarkUILogoImage.sprite = landmarkSprite;
					landmarkUIDescriptionText.text = GameTextManager._instance.GetText(thisSponsorship.ID.ToLower() + "_description", GameTextManager.GameTextType.sponsorship, thisSponsorship.Sponsorship);
					landmarkLink = thisSponsorship.Link;
					landmarkSponsor = thisSponsorship.ID;
					
					// Only the first tap on each landmark records the visit, runs the achievement
					// check and saves.
					if (ManagerScript.S.LandmarksVisited.FindIndex (x => x == hitObj.name) == -1) {
						ManagerScript.S.LandmarksVisited.Add (hitObj.name);
						ManagerScript.S.AchievementManagerCheckAchievements("LANV0", 0, string.Empty);
						ManagerScript.S.UpdateUserData (false);
					}

					HideLandmarkUI(false);
					
					AnalyticsManager.S.RegisterLandmarkTapped(landmarkSponsor);
				}
			}
		} else {
			Cancel ();	
		}
	}
	
	public void ResetGiftUI () {
		if (sponsorshipLandmarkUI.activeSelf) {
			sponsorshipLandmarkUI.GetComponent<SponsorshipLandmarkUIScript>().Setup (true);
		}
	}

	public void HideLandmarkUI (bool hide) {
		// On show, InMenu is set in the appear callback, so it turns true only once the animation
		// completes. On hide, the panel deactivates and InMenu clears in the disappear callback.
		if(!hide) {
			
			AudioManager.S.PlayUISound (AudioManager.UISoundType.WINDOW_POPUP_MEDIUM);
			
			landmarkUI.SetActive(true);
			landmarkAnimUIScript.PlayObjectAppearAnim (delegate() {
			ManagerScript.S.InMenu = true;
			}, 0.1f);
		} else {
			landmarkAnimUIScript.PlayObjectDisappearAnim(delegate() {
				landmarkUI.SetActive(false);
				ManagerScript.S.InMenu = false;
			}, 3.0f);	
		}
	}
	
	public void HideHeartsLandmarkUI (bool hide) {
		// Showing this panel does not set InMenu; hiding it clears InMenu once the disappear
		// animation finishes.
		if(!hide) {
			
			AudioManager.S.PlayUISound (AudioManager.UISoundType.WINDOW_POPUP_MEDIUM);
			
			sponsorshipLandmarkUI.SetActive(true);
			sponsorshipLandmarkUI.GetComponent<SponsorshipLandmarkUIScript>().Setup(true);
		} else {
			sponsorshipLandmarkAnimUIScript.PlayObjectDisappearAnim(delegate() {
				sponsorshipLandmarkUI.SetActive(false);
				ManagerScript.S.InMenu = false;
			}, 3.0f);	
		}
	}
	
	public void OpenSponsorshipLink () {
		// Uses the link from the last landmark tapped in Click, then closes every panel.
		Application.OpenURL (landmarkLink);
		Cancel ();
		
		AnalyticsManager.S.RegisterLandmarkLearnMore(landmarkSponsor);
	}

	public void HideUI (bool hide) {
		// Disables the Canvas component, not its GameObject, so scripts on the UI keep running.
		neighborhoodUICanvas.enabled = !hide;
	}
	
	public void HideHouseUI () {
		// Unlike Cancel, this leaves the sorting order and ownedHouseUI as they are.
		currentClickedObj = null;
		openHouseUI.SetActive(false);
		friendHouseUI.SetActive(false);
		currentGeneratedHouse = null;
		ManagerScript.S.InMenu = false;
	}

	void GenerateLotAppearance (SaveState saveState, GameObject lot, bool owned, bool friend = false) {
		// Hides every lot child except the price tag and shadow cube, then builds exterior props
		// from the save state's room-0 renovations.
		for (int i = 0; i < lot.transform.childCount; i++) {
			if(!lot.transform.GetChild(i).name.Contains("PriceTag_center") && !lot.transform.GetChild(i).name.Contains("ShadowCube")){
				lot.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		if (!owned) {
			if(!friend) {
				Transform marker_5 = lot.transform.Find ("PriceTag_center");
				
				if (marker_5 == null) {
					Debug.LogError (lot.name + " doesn't have PriceTag_center");	
				}
			}
		} else {
			GameObject ownedIcon =  (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("UI/OwnedHouseIcon"), Vector3.zero, Quaternion.identity));
			ownedIcon.transform.SetParent (collectionIconManager.transform, false);
			
			ownedIcon.GetComponent<IconUIScript>().SetObj (lot.transform.Find ("PriceTag_center").gameObject, new Vector3(0,2,0));
		}

		// With no template, the player's owned x is set to -1 (y is kept), and the lot stays bare.
		if (saveState.Template == string.Empty) {
			ManagerScript.S.SaveState.HouseOwned = new Vector2(-1, ManagerScript.S.SaveState.HouseOwned.y);
			return;
		}
		Template template = ManagerScript.S.Load (ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false);

		List<Renovation> furnitures = saveState.Renovations.FindAll (x => x.Room == 0);
	
		foreach (Renovation furniture in furnitures) {
			if (furniture.Set > -1) {
				int collection = furniture.Collection;
				int set;
				int prop;
				// Collection packs indices in decimal. 20305 → collection 2, set 3, prop 5. 305 →
				// collection 0, set 3, prop 5. 7 → collection 0, set 0, prop 7.
				if (furniture.Collection >= 10000) {
					collection = Mathf.FloorToInt (furniture.Collection / 10000.0f);
					set = Mathf.FloorToInt (((float)furniture.Collection - (collection * 10000)) / 100.0f);
					prop = furniture.Collection - (collection * 10000 + set * 100);
				} else if (furniture.Collection >= 100) {
					collection = 0;
					set = Mathf.FloorToInt (furniture.Collection / 100.0f);
					prop = furniture.Collection - set * 100;
				} else {
					set = 0;
					prop = collection;
					collection = 0;
				}
				string furnitureName = string.Empty;
				// Any bad index along the template path gives an empty name, and that renovation
				// is skipped.
				try {
					furnitureName = template.Rooms[0].Props[furniture.Set].Collections[collection].FurnitureIndex;
				} catch { furnitureName = string.Empty; }
				// Names containing "ground" or "yardprops", plus two exact names, are never placed
				// on the lot.
				if (furnitureName != string.Empty && !furnitureName.ToLower().Contains("ground") && 
					!furnitureName.ToLower().Contains("yardprops") && 
					furnitureName.ToLower() != "collectible_tree" && 
					furnitureName.ToLower() != "front_0_door01") {

					GameObject furnitureSet = null;
					// The "_LOD" variant of a prop is preferred; the plain name is tried only when
					// that lookup fails.
					if (!ManagerScript.S.GetFurnitures (furnitureName + "_LOD", out furnitureSet))
						ManagerScript.S.GetFurnitures (furnitureName, out furnitureSet);
					if (furnitureSet == null) {
						Debug.LogError ("Couldn't find furniture set (" + furnitureName + ") for house appearance");
					}
					GameObject furnitureObject = (GameObject)Instantiate (furnitureSet, Vector3.zero, Quaternion.identity);

					// The friend flag wins over owned when choosing which glow list gets the
					// renderers.
					if(friend) {
						GetAllRenderers (furnitureObject.transform, "friend");
					} else if(!owned) {
						GetAllRenderers (furnitureObject.transform, "available");
					}else {
						GetAllRenderers (furnitureObject.transform, "owned");
					}

					furnitureObject.transform.localScale *= 1.0f;
					// With worldPositionStays false, the prop keeps its prefab-local placement
					// relative to the lot, then drops 0.1 units.
					furnitureObject.transform.SetParent (lot.transform, false);
					furnitureObject.transform.localPosition -= new Vector3(0, 0.1f, 0);
					// Only props with RenovationMaterialRoot are re-skinned. The root and its
					// direct children whose names have metadata get
					// RenovationMaterialIDs[set][prop], and only when both indices are in range.
					RenovationMaterialRoot renoComponent = furnitureObject.GetComponent<RenovationMaterialRoot>();
					if (renoComponent != null) {
						GameObject propObj = furnitureObject;
						if (propObj.GetComponent<Renderer> () != null) {
							MetaDataPropRow prop2;
							if (ManagerScript.S.GetMetaDataProp (propObj.name, out prop2) && set < prop2.RenovationMaterialIDs.Count) {
								if (prop < prop2.RenovationMaterialIDs [set].Count) {
									Material mat = null;
									ManagerScript.S.GetMaterials (prop2.RenovationMaterialIDs [set] [prop], out mat);
									propObj.GetComponent<Renderer> ().material = mat;
								}
							}
						}
						for (int j = 0; j < furnitureObject.transform.childCount; j++) {
							GameObject propObj2 = furnitureObject.transform.GetChild (j).gameObject;
							MetaDataPropRow prop2;
							if (propObj2.GetComponent<Renderer> () != null && ManagerScript.S.GetMetaDataProp (propObj2.name, out prop2) && set < prop2.RenovationMaterialIDs.Count) {
								if (prop < prop2.RenovationMaterialIDs [set].Count) {
									Material mat = null;
									ManagerScript.S.GetMaterials (prop2.RenovationMaterialIDs [set] [prop], out mat);
									propObj2.GetComponent<Renderer> ().material = mat;
								}
							}
						}
					}
					// Disabled colliders no longer catch Click's raycasts, so taps reach the lot
					// beneath the props.
					BoxCollider [] colliders = furnitureObject.GetComponents<BoxCollider> ();
					foreach (BoxCollider collider in colliders) {
						collider.enabled = false;
					}
					colliders = furnitureObject.GetComponentsInChildren<BoxCollider> ();
					foreach (BoxCollider collider in colliders) {
						collider.enabled = false;
					}
				}
			}
		}
	
	}
	
	void GetAllRenderers (Transform parent, string type) {
		// The type string picks the list; any string other than the three cases adds nothing. Only
		// active children are visited recursively.
		if (parent.GetComponent<Renderer>() != null) {
			switch (type) {
				case "available":
					availableHousesRenderers.Add(parent.GetComponent<Renderer>());
					break;
				case "owned":
					ownedHousesRenderers.Add(parent.GetComponent<Renderer>());
					break;
				case "friend":
					friendHousesRenderers.Add(parent.GetComponent<Renderer>());
					break;
			}
		}
		Renderer[] renderers = parent.GetComponentsInChildren<Renderer>();
		foreach (Renderer ren in renderers) {
			switch (type) {
				case "available":
					availableHousesRenderers.Add(ren);
					break;
				case "owned":
					ownedHousesRenderers.Add(ren);
					break;
				case "friend":
					friendHousesRenderers.Add(ren);
					break;
			}
		}
		
		foreach (Transform child in parent) {
			if (child.gameObject.activeSelf) {
				GetAllRenderers(child, type);
			}
		}
	}
	
	private bool HasOpenLandmark (int category, List<int> taken, bool needTemplate) {
		// Scans the five lots of a category. Example: category 2 covers lots NUM + 10 to NUM + 14.
		// It returns true at the first lot that is not taken and has no save state (and has a
		// template when needTemplate is set).
		for (int h = ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD + category * 5; h < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD + (category + 1) * 5; h++) {
			int nID = currentCity.Houses [h].NeighborhoodID;
			if (!taken.Contains (h) && ManagerScript.S.SaveStatesID.FindIndex (x => (int)x.x == nID && (int)x.y == h) == -1 && (!needTemplate || currentCity.Houses [h].HouseTemplateFileName != string.Empty)) {
				return true;
			}
		}
		return false;
	}
	
	public void RefreshAvailableHouses () {
		// Rebuilds the open-house selection without rebuilding the map or lot markers. Glows are
		// reset to alpha 0 before their renderer lists are cleared.
		houseIDs.Clear ();
		currentOpenHousePos.Clear();
		StopCoroutine ("ShowAvailableHouses");
		StopCoroutine ("ShowOwnedHouses");
		StopCoroutine ("ShowFriendHouses");
		
		foreach (Renderer curRenderer in availableHousesRenderers) {
			if (curRenderer != null) {
				curRenderer.material.SetColor ("_RimColor", new Color (0, 0, 1, 0));
			}
		}
		availableHousesRenderers.Clear ();
		
		foreach (Renderer curRenderer in ownedHousesRenderers) {
			if (curRenderer != null) {
				curRenderer.material.SetColor ("_RimColor", new Color (0.5f, 0.5f, 0.5f, 0));
			}
		}
		ownedHousesRenderers.Clear ();

		foreach (Renderer curRenderer in friendHousesRenderers) {
			if (curRenderer != null) {
				curRenderer.material.SetColor ("_RimColor", new Color (0.23f, 0.35f, 0.59f, 0));
			}
		}
		friendHousesRenderers.Clear ();
		
		// Same split of saved entries as in SetupNeighborhood.
		List<Vector3> availableHouses = new List<Vector3> ();
		List<Vector3> usedAvailableHouses = new List<Vector3> ();
		
		for (int i = 0; i < neighborhoodIDs.Count; i++) {
			availableHouses.AddRange (ManagerScript.S.AvailableHouses.FindAll (x => (int)x.x == neighborhoodIDs[i] && (int)x.y < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD));
			usedAvailableHouses.AddRange (ManagerScript.S.AvailableHouses.FindAll (x => (int)x.x == neighborhoodIDs[i] && !((int)x.y < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD)));
		}
		
		List<int> availableFriendHouses = new List<int> ();
		List<int> availableLandmarkHouses = new List<int> ();
		
		List<Vector2> soldHouses = new List<Vector2> ();
		
		if(ManagerScript.S.NeighborhoodLvl == int.Parse(currentCity.Level)) {
			for (int i = 0; i < neighborhoodIDs.Count; i++) {
				soldHouses.AddRange (ManagerScript.S.SoldList.FindAll (x => (int)x.x == neighborhoodIDs[i]));
			}
		}
		
		if (usedAvailableHouses != null) {
			foreach (Vector2 house in availableHouses) {
				availableFriendHouses.Add ((int)house.y);
			}
		}
		if (availableHouses != null) {
			foreach (Vector2 house in usedAvailableHouses) {
				if (ManagerScript.S.SaveState.HouseOwned.x == house.x && ManagerScript.S.SaveState.HouseOwned.y == house.y) {
					continue;
				}
				if (availableLandmarkHouses.Count < 3) {
					availableLandmarkHouses.Add ((int)house.y);
				}
			}
		}
		
		// Same friend top-up as in SetupNeighborhood, but changesMade is not tracked because this
		// method always saves.
		for (int i = availableFriendHouses.Count; i < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD; i++) {
			
			int randomNum = UnityEngine.Random.Range (0, ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD);
			if (availableFriendHouses.FindIndex (x => x == randomNum) == -1) {
				int neighborhoodID = currentCity.Houses[randomNum].NeighborhoodID;
				availableFriendHouses.Add (randomNum);
				ManagerScript.S.AvailableHouses.Add (new Vector2 (neighborhoodID, randomNum));
			} else {
				i--;
			}
		}
		
		int skips = 0;
		// The loop index doubles as the category: slot i draws from block i. A slot whose block
		// has no free lot is skipped. There is no template check here, unlike SetupNeighborhood.
		for (int i = availableLandmarkHouses.Count; i < 3; i++) {
			if (!HasOpenLandmark (i, availableLandmarkHouses, false)) {
				continue;
			}
			int randomNum = UnityEngine.Random.Range (ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD + i * 5, ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD + (i + 1) * 5);
			int neighborhoodID = currentCity.Houses [randomNum].NeighborhoodID;
			if (availableLandmarkHouses.FindIndex (x => x == randomNum) == -1 && ManagerScript.S.SaveStatesID.FindIndex (x => (int)x.x == neighborhoodID && (int)x.y == randomNum) == -1) {
				if (soldHouses.Count == 0 || soldHouses.Count < ManagerScript.S.Deadlines.Count - availableLandmarkHouses.Count || soldHouses.FindIndex (x => (int)x.y == randomNum) == -1 || skips > 5) {
					availableLandmarkHouses.Add (randomNum);
					ManagerScript.S.AvailableHouses.Add (new Vector2 (neighborhoodID, randomNum));
					continue;
				}
			}
			skips++;
			i--;
		}
		
		//open house collector, in the place of the one shown before
		foreach (GameObject beam in openHouseBeams) {
			Destroy (beam);
		}
		openHouseBeams.Clear ();
		// The old collector is detached before Destroy, which Unity defers to the end of the
		// frame. Otherwise GetChild(0) and the childCount values stored in houseIDs would still
		// count it this frame.
		Transform shownCollector = collectionIconManager.transform.GetChild (0);
		shownCollector.SetParent (null);
		Destroy (shownCollector.gameObject);
		GameObject openHouseCollector = (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("UI/FriendOpenHouseIcon"), Vector3.zero, Quaternion.identity));
		openHouseCollector.name = ManagerScript.S.CurrentCollection.ToString ();
		openHouseCollector.transform.SetParent (collectionIconManager.transform, false);
		// Moved to first sibling so every GetChild(0) lookup finds the new collector.
		openHouseCollector.transform.SetAsFirstSibling ();
		
		openHouseCollector.GetComponent<SoftCurrencyCollectIconScript>().SetObj (market);
		
		availableFriendHouses.Sort ();
		availableLandmarkHouses.Sort ();
		
		int friendCounter = availableFriendHouses.Count;
		int landmarkCounter = availableLandmarkHouses.Count;
		
		List<Vector4> lastvisits = new List<Vector4>();
		for (int i = 0; i < neighborhoodIDs.Count; i++) {
			lastvisits.AddRange (ManagerScript.S.VisitedSeeds.FindAll (x => Mathf.Abs(x.x) == neighborhoodIDs[i]));
		}

		for (int i = 0; i < neighborhoodIDs.Count; i++) {
			// Unlike SetupNeighborhood, this removes all visited entries for the city's
			// neighborhoods, including those with y = -1.
			ManagerScript.S.VisitedSeeds.RemoveAll (x => Mathf.Abs(x.x) == neighborhoodIDs[i]);
		}
		foreach (GameObject sign in openHouseSigns) {
			sign.SetActive (false);
		}
		int signCount = 0;
		for (int i = 0; i < currentCity.Houses.Count; i++) {
			int houseNeighborhoodId = currentCity.Houses [i].NeighborhoodID;
			if (i < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD) {
				if (availableFriendHouses.Count > 0 && availableFriendHouses [0] == i) {
					int lastvisitIndex = lastvisits.FindIndex( x => x.y == i );
					if(lastvisitIndex != -1) {
						Vector4 lv = lastvisits [lastvisitIndex];
						ManagerScript.S.VisitedSeeds.Add (new Vector4(lv.x, lv.y, lv.z, lv.w));
					} else {
						seed = ManagerScript.S.HouseManagerRetrieveHouseSeed (true, houseNeighborhoodId, i, false);
					}
					houseIDs.Add (i, collectionIconManager.transform.childCount);
					
					availableFriendHouses.RemoveAt (0);
					friendCounter++;
				}
			}  else {
				if (availableLandmarkHouses.Count > 0 && availableLandmarkHouses [0] == i) {
					// The owned house gets no beam, sign or houseIDs entry.
					if (Mathf.Abs(ManagerScript.S.SaveState.HouseOwned.x) == houseNeighborhoodId && ManagerScript.S.SaveState.HouseOwned.y == i) {
						continue;
					}

					currentOpenHousePos.Add (markers [i].transform.position);
					seed = ManagerScript.S.HouseManagerRetrieveHouseSeed (false, houseNeighborhoodId, i, false);
					int lastvisitIndex = lastvisits.FindIndex( x => x.y == i );
					if(lastvisitIndex != -1) {
						Vector4 lv = lastvisits [lastvisitIndex];
						ManagerScript.S.VisitedSeeds.Add (new Vector4(lv.x, lv.y, lv.z, lv.w));
					} else {
						seed = ManagerScript.S.HouseManagerRetrieveHouseSeed (false, houseNeighborhoodId, i, false);
					}
					
					GameObject FX_OpenHouse_BeamGlow =  (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("VFX/FX_OpenHouse_BeamGlow_1"), Vector3.zero, Quaternion.identity));
					Transform marker_p2 = markers [i].transform.Find ("PriceTag_center");
					FX_OpenHouse_BeamGlow.transform.position = new Vector3(marker_p2.position.x, 0.0f, marker_p2.position.z);
					openHouseBeams.Add (FX_OpenHouse_BeamGlow);
					openHouseSigns [signCount].SetActive (true);
					openHouseSigns [signCount].GetComponent<IconUIScript>().SetObj (marker_p2.transform.position + new Vector3(0,2,0), false);
					openHouseSigns [signCount].transform.Find ("Icon/Image/Text").GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText(currentCity.Houses [i].HouseName.ToLower(), GameTextManager.GameTextType.game, currentCity.Houses [i].HouseName);
					openHouseSigns [signCount].transform.Find ("Icon/Image/Tree").gameObject.SetActive(!ManagerScript.S.HouseManagerVisitedHouseCollected(currentCity.Houses [i].NeighborhoodID, i, false));
					
					if(marker_p2 == null) {
						Debug.LogError (markers[i].name + " doesn't have PriceTag_center");	
					}
					houseIDs.Add (i, collectionIconManager.transform.childCount);
					availableLandmarkHouses.RemoveAt (0);
					landmarkCounter++;
					signCount++;	
				}
			}
		}
		
		// Saves every time, since new picks may have been added to the global list.
		ManagerScript.S.UpdateUserData (false);
		
		// Started by name, so the StopCoroutine(string) calls at the top of a later refresh can
		// stop them.
		StartCoroutine ("ShowAvailableHouses");
		StartCoroutine ("ShowOwnedHouses");
		StartCoroutine ("ShowFriendHouses");
	}
	
	public void ShowHeartsLandmarkVFX (bool showVFX) {
		// Shows or hides all four hearts effects together.
		heartsLandmarkVFX[0].SetActive(showVFX);
		heartsLandmarkVFX[1].SetActive(showVFX);
		heartsLandmarkVFX[2].SetActive(showVFX);
		heartsLandmarkVFX[3].SetActive(showVFX);
	}
	
	public void RefreshSoftCurrencyCollectors (float currentCollection, int collectionCap) {
		// The ratio picks how many beams are lit: below 0.25 one, below 0.5 two, below 0.75 three,
		// otherwise four. Example: 300 of 1000 → 0.3 → two. With a cap of 0 and a collection of 0,
		// the ratio is NaN, every comparison fails and the beams keep their previous state.
		if (currentCollection > collectionCap) {
			currentCollection = collectionCap;
		}

		collectionIconManager.transform.GetChild(0).GetComponent<SoftCurrencyCollectIconScript>().Reset ();
		float ratio = currentCollection / collectionCap;
		if (ratio < 0.25f) {
			marketVFX[0].SetActive(true);
			marketVFX[1].SetActive(false);
			marketVFX[2].SetActive(false);
			marketVFX[3].SetActive(false);
		} else if (ratio < 0.5f) {
			marketVFX[0].SetActive(true);
			marketVFX[1].SetActive(true);
			marketVFX[2].SetActive(false);
			marketVFX[3].SetActive(false);
		} else if (ratio < 0.75f) {
			marketVFX[0].SetActive(true);
			marketVFX[1].SetActive(true);
			marketVFX[2].SetActive(true);
			marketVFX[3].SetActive(false);
		} else if (ratio <= 1.0f) {
			marketVFX[0].SetActive(true);
			marketVFX[1].SetActive(true);
			marketVFX[2].SetActive(true);
			marketVFX[3].SetActive(true);
		}
	}
	
	void ShowHouse () {

		// Blocked until the post-sale sequence clears its flag.
		if (postSaleUpdateRequired) {
			return;	
		}

		// The lot index comes from the clicked object's name, set in SetupNeighborhood. The
		// current neighborhood becomes that lot's neighborhood.
		ManagerScript.S.CurrentNeighborhoodID = currentCity.Houses[int.Parse (currentClickedObj.name)].NeighborhoodID;
		int x = int.Parse (currentClickedObj.name);

		int itemid = -1;
		bool success = houseIDs.TryGetValue (x, out itemid);

		// The last argument says whether this lot is the player's owned house.
		seed = ManagerScript.S.HouseManagerRetrieveHouseSeed (false, ManagerScript.S.CurrentNeighborhoodID, x, (ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && (int)ManagerScript.S.SaveState.HouseOwned.y == x));

		if (x < ManagerScript.NUM_FRIEND_HOUSES_IN_NEIGHBORHOOD) {
			// A friend lot opens a panel only when a friend is attached. friendHouse[x] indexes
			// the key array of the Friends dictionary, and that key also gives the name shown.
			if(friendHouse[x] > -1) {
				string[] friendKeys = new string[ManagerScript.S.Friends.Keys.Count];
				ManagerScript.S.Friends.Keys.CopyTo(friendKeys, 0);
				StartCoroutine (RetrieveFriendsAvatar(friendKeys[friendHouse[x]]));
				friendHouseUINameText.text = ManagerScript.S.Friends[friendKeys[friendHouse[x]]];
				friendHouseUI.SetActive(true);
			}
		} else if(ManagerScript.S.SaveState.HouseOwned.x != ManagerScript.S.CurrentNeighborhoodID || ManagerScript.S.SaveState.HouseOwned.y != float.Parse(currentClickedObj.name)) {

			// A non-owned lot that was not chosen as an open house opens nothing.
			if (!success) {
				return;
			}
			openHouseUITypeText.text = GameTextManager._instance.GetText(currentCity.Houses [int.Parse (currentClickedObj.name)].HouseName.ToLower(), GameTextManager.GameTextType.game, currentCity.Houses [int.Parse (currentClickedObj.name)].HouseName);
			List<Sprite>budgetStyleFamilyImgs = new List<Sprite>();
			List<string>budgetStyleFamilyStrings = new List<string>();
			// Expects three sprites and three strings, in budget, style, family order.
			ManagerScript.S.DetermineCharacteristics(budgetStyleFamilyImgs, budgetStyleFamilyStrings);
			
			openHouseUIBudgetImage.sprite = budgetStyleFamilyImgs[0];
			openHouseUIStyleImage.sprite = budgetStyleFamilyImgs[1];
			openHouseUIFamilyImage.sprite = budgetStyleFamilyImgs[2];

			openHouseUIBudgetText.text = budgetStyleFamilyStrings[0];
			openHouseUIStyleText.text = budgetStyleFamilyStrings[1];
			openHouseUIFamilyText.text = budgetStyleFamilyStrings[2];

			openHouseUI.SetActive (true);
			
			// Raised one above ManagerUIScript's canvas so the panel draws on top; Cancel restores
			// the order.
			neighborhoodUICanvas.sortingOrder = ManagerUIScript.S.gameObject.GetComponent<Canvas>().sortingOrder + 1;
			
			ManagerScript.S.InMenu = true;
			// Re-seeds UnityEngine.Random with the lot's seed, so later Random draws follow this
			// lot's sequence.
			UnityEngine.Random.InitState (seed);
		} else {
			ownedHouseUI.SetActive (true);
			
			neighborhoodUICanvas.sortingOrder = ManagerUIScript.S.gameObject.GetComponent<Canvas>().sortingOrder + 1;
			
			ManagerScript.S.InMenu = true;
		}
	}
	
	IEnumerator RetrieveFriendsAvatar (string id) {
		// FriendProfilePic is cleared, and a placeholder avatar is shown until it is set. The
		// coroutine checks once per frame. If the picture never arrives, it keeps waiting until
		// this behaviour is destroyed.
		ManagerScript.S.FriendProfilePic = null;
		friendHouseUIAvatarImage.sprite = ManagerScript.S.GetFriendAvatar (id);
		while (ManagerScript.S.FriendProfilePic == null) {
			
			yield return new WaitForEndOfFrame ();
		}
		
		friendHouseUIAvatarImage.sprite = ManagerScript.S.FriendProfilePic;
	}
	
	public static void queuePostSaleUpdate(bool capitalRestored = false) {
		// Static, so another scene can queue the sequence before this one loads; Start checks the
		// flag.
		postSaleUpdateRequired = true;
		requiredBoostTo70k = capitalRestored;
	}
	
	private void DoUpdateHUDPostSale() {
		StartCoroutine(UpdateHUDPostSale());
	}
	
	private IEnumerator UpdateHUDPostSale() {
		// Waits a second after Start, then refreshes currency. Everything else runs in the
		// callback, and postSaleUpdateRequired clears only at its end, so ShowHouse stays blocked
		// until the callback runs.
		yield return new WaitForSeconds(1.0f);
		ManagerScript.S.GetCurrencyFromCloud(-1, -1, () => {
			Debug.Log("Setting particle for post sale HUD");
			// Converts the market's screen position from pixels to canvas units. Example: 1080 px
			// at scale factor 2 → 540.
			Vector2 pos = Camera.main.WorldToScreenPoint(market.transform.position) / UIParticleManager.S.canvas.scaleFactor;
			Debug.Log("Got market pos for post sale HUD");
			UIParticleManager.S.SpawnParticle (UIParticleManager.PARTICLE_TYPE.CAPITAL, pos, 5.0f);
			Debug.Log("Spawning particle for post sale HUD");
			
			AudioManager.S.PlayUISound (AudioManager.UISoundType.FANFARE_SELL_HOUSE);
			Debug.Log("Playing sound for post sale HUD");
			if(requiredBoostTo70k) {
				requiredBoostTo70k = false;
				Debug.Log("Capital restored for post sale HUD");
				capitalRestoredUI.SetActive(true);
				Debug.Log("Capital restored ui activate for post sale HUD");
				capitalRestoredUI.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate() {
				}, 3.0f);
				Debug.Log("Capital restored animation for post sale HUD");
			}
			Debug.Log("Preparing to check update capital progression for post sale HUD");
			ManagerUIScript.S.UpdateCapitalProgression(true);
			Debug.Log("Preparing to check app rating for post sale HUD");
			
			Debug.Log(DebugInfo.ColorString("ManagerScript.S.SoldList.Count :: " + ManagerScript.S.SoldList.Count, Color.magenta));
			Debug.Log(DebugInfo.ColorString("ManagerScript.S.HouseLvl :: " + ManagerScript.S.HouseLvl, Color.magenta));
      
      // Example for the second test: city level "3", HouseLvl 2 and one sold house satisfy 3 - 1
      // == 2, so the rating prompt shows.
      if((ManagerScript.S.SoldList.Count == 3 && ManagerScript.S.HouseLvl == 0) || 
        (ManagerScript.S.HouseLvl > 0 && ManagerScript.S.SoldList.Count == 1 && long.Parse(currentCity.Level) - 1 == ManagerScript.S.HouseLvl)) {
        
        Debug.Log(DebugInfo.ColorString("!!!! xxxx !!!!!!!!! Requesting app rating popup", DebugInfo.Gold));
				AppRatingUIScript.S.ShowPrompt();
			}
			postSaleUpdateRequired = false;
		}, true);
	}
	
		//Back to overworld
	public void Back () {
		// Clears the current house before leaving for the Overworld scene.
		ManagerScript.S.CurrentHouseID = -1;
		ManagerScript.S.ChangeScene ("Overworld");
		ManagerScript.S.InMenu = false;
	}
	
	public void ListSelectedHouse () {
		// The house manager takes the house ID first, then the neighborhood ID.
		ManagerScript.S.HouseManagerListHouse(ManagerScript.S.CurrentHouseID, ManagerScript.S.CurrentNeighborhoodID);
	}
	
	public void StopListSelectedHouse (int neighborhoodID, int houseID) {
		// The arguments are passed in the opposite order to this method's own parameters.
		ManagerScript.S.HouseManagerStopListingHouse(houseID, neighborhoodID);
	}
	
	public void CitySelect () {
		AudioManager.S.PlayUISound (AudioManager.UISoundType.SELECT_CITY_BUTTON);
		ManagerScript.S.ChangeScene ("Overworld");
	}

	public void InsertFriendHouse (string friendName, SaveState house, Vector2 housePosition, bool getReno, int index) {
		// A null house is ignored. Otherwise an entry for the lot must already be in VisitedSeeds;
		// with none, FindIndex gives -1 and the list indexer throws.
		if (house != null) {

			int lastvisitIndex = ManagerScript.S.VisitedSeeds.FindIndex( x => Mathf.Abs(x.x) == housePosition.x && x.y == housePosition.y );
			Vector4 lv = ManagerScript.S.VisitedSeeds [lastvisitIndex];
			// w stores the friend index as ±(index + 1): negative when getReno is set, positive
			// otherwise. Example: index 3 → -4 or 4; RetrieveFriendHouse reads |w| - 1 = 3 back.
			if(getReno) {
				lv = new Vector4 (lv.x, lv.y, lv.z, -index - 1);
			} else {
				lv = new Vector4 (lv.x, lv.y, lv.z, index + 1);
			}
			ManagerScript.S.VisitedSeeds [lastvisitIndex] = lv;

			friendHouse[(int)housePosition.y] = index;
			Transform lots = map.transform.Find ("Lots");
			GameObject lot = lots.GetChild ((int)housePosition.y).gameObject;
			
			// This friend beam is not added to openHouseBeams, so RefreshAvailableHouses leaves it
			// in place.
			GameObject FX_OpenHouse_BeamGlow =  (GameObject)(UnityEngine.Object.Instantiate (Resources.Load ("VFX/FX_OpenHouse_BeamGlow_2"), Vector3.zero, Quaternion.identity));
			Transform marker = lot.transform.Find ("PriceTag_center");
			FX_OpenHouse_BeamGlow.transform.position = new Vector3(marker.position.x, 0.0f, marker.position.z);
			
			if(marker == null) {
				Debug.LogError (lot.name + " doesn't have PriceTag_center");	
			}
		}
	}
	
	public void RetrieveFriendHouse (bool findReno, int neighborhood, int houseID) {

		string[] friendKeys = new string[ManagerScript.S.Friends.Count];
		ManagerScript.S.Friends.Keys.CopyTo(friendKeys, 0);

		// Reuses a friend index stored in a visit entry with |w| > 1. Otherwise it loads the next
		// friend and advances round-robin.
		int lastvisitIndex = ManagerScript.S.VisitedSeeds.FindIndex( x => Mathf.Abs(x.x) == neighborhood && x.y == houseID && Mathf.Abs(x.w) > 1);
		if(lastvisitIndex == -1) {
			ManagerScript.S.LoadFriendHouse(friendKeys[ManagerScript.S.LastFriendInNeighborhood], findReno, ManagerScript.S.LastFriendInNeighborhood, neighborhood, houseID);
			// Example: 5 friends, start 3. Loads go to friends 3, 4, 0, 1, 2; when the counter
			// returns to 3, it is stored as -4 and the search is marked done. The next
			// SetupNeighborhood then sees a negative start and skips lookups.
			ManagerScript.S.LastFriendInNeighborhood += 1;
			if(ManagerScript.S.LastFriendInNeighborhood >= ManagerScript.S.Friends.Count) {
				ManagerScript.S.LastFriendInNeighborhood = 0;	
			}
			if(ManagerScript.S.LastFriendInNeighborhood == friendSearchStart) {
				ManagerScript.S.LastFriendInNeighborhood = -friendSearchStart - 1;
				expendedFriendSearch = true;
			}
		} else {
			friendHouse[houseID] = Mathf.Abs((int)ManagerScript.S.VisitedSeeds[lastvisitIndex].w) - 1;
		}
	}
	
	//Go to a house that you don't own
	public void DoGoto()
	{
		StartCoroutine(Goto());
	}
	
	IEnumerator Goto()
	{
		//This yield statement allows the delegate to continue from the parent method
		//After the parent method calls the HFAnimUIObjectScript.PlayObjectDisappearAnim method
		//completed event
		yield return new WaitForSeconds(0.1f);
	
		// The lot index comes from the clicked object's name.
		int houseID = int.Parse (currentClickedObj.name);
		
		int friendID = -1;
		bool gotFriend = friendHouse.TryGetValue (houseID, out friendID);

		ManagerScript.S.LastHouseViewed = new Vector2 ((float)ManagerScript.S.CurrentNeighborhoodID, (float)houseID);
		
		// A lot with a friend attached blocks further clicks, hides this UI and hands off to the
		// friend visit.
		if (gotFriend && friendID > -1) {
			waitingForLoadFriend = true;
			HideUI (true);
			ManagerScript.S.CurrentHouseID = houseID;

			ManagerScript.S.VisitFriendHomeFromNeighborhood (friendHouse [houseID]);
		} else {

			//Go to another house
			if (!ManagerScript.S.Owned && currentGeneratedHouse == null) {

				// The first visit to a lot records it and raises the open-house count. The method
				// saves here only when OpenHousesVisitedWithCheck returns false.
				if (ManagerScript.S.VisitedHouses.FindIndex (x => x.x == ManagerScript.S.CurrentNeighborhoodID && x.y == houseID) == -1) {
					ManagerScript.S.VisitedHouses.Add (new Vector2 (ManagerScript.S.CurrentNeighborhoodID, houseID));
					
					if(!ManagerScript.S.OpenHousesVisitedWithCheck (ManagerScript.S.OpenHousesVisited + 1)) {
						ManagerScript.S.UpdateUserData (false);
					}
				}
				// Generated once per panel opening. Cancel or HideHouseUI must reset
				// currentGeneratedHouse before another generation.
				currentGeneratedHouse = ManagerScript.S.HouseManagerSetupStartingHouseRenovations (ManagerScript.S.CurrentNeighborhoodID, houseID, false, string.Empty);

				ManagerScript.S.VisitingSaveState = currentGeneratedHouse;
			}

			ManagerScript.S.CurrentHouseID = houseID;

			// The owned house loads the player's saved template; any other lot loads the city's
			// template for that lot.
			if (ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == houseID) {
				ManagerScript.S.CurrentTemplate = ManagerScript.S.SaveState.Template;
			} else {
				ManagerScript.S.CurrentTemplate = currentCity.Houses[houseID].HouseTemplateFileName;
			}

			ManagerScript.S.ChangeScene ("House");
			ManagerScript.S.InMenu = false;
		}
	}
	
	//Go to second home debug
	public void GotoDebug(string template) {
		// Uses fixed neighborhood 1 and lot 0 with the given template, and marks the visit as a
		// debug house.
		if (!ManagerScript.S.Owned && currentGeneratedHouse == null) {
			currentGeneratedHouse = ManagerScript.S.HouseManagerSetupStartingHouseRenovations(1, 0, false, template);

			ManagerScript.S.VisitingSaveState = currentGeneratedHouse;
			
			ManagerScript.S.UpdateUserData (false);
		}
		
		ManagerScript.S.CurrentHouseID = 0;

		if (ManagerScript.S.SaveState.HouseOwned.x == 1 && ManagerScript.S.SaveState.HouseOwned.y == 0) {
			ManagerScript.S.CurrentTemplate = ManagerScript.S.SaveState.Template;
		} else {
			ManagerScript.S.CurrentTemplate = template;
		}
		
		ManagerUIScript.S.Cancel ();
		ManagerScript.S.ChangeScene ("House");
		ManagerScript.S.DebugHouse = true;
		ManagerScript.S.InMenu = false;
	}
	
	//Go to owner house
	public void GotoOwned()
	{
		// Hands the owned-house visit to ManagerUIScript's multi-function button.
		ManagerUIScript.S.MultiFunctionButtonClicked ();
	}
	
	public void PlaySound_Select () {
		AudioManager.S.PlayUISound (AudioManager.UISoundType.SELECT_ALT);
	}
	
	public void PlaySound_Click () {
		AudioManager.S.PlayUISound (AudioManager.UISoundType.CLICK_EXTRA_02);
	}
	
	public void PlaySound_Click_Locked () {
		AudioManager.S.PlayUISound (AudioManager.UISoundType.CLICK_LOCKED);
	}
	
	public void PlaySound_Toggle () {
		AudioManager.S.PlayUISound (AudioManager.UISoundType.OPTIONS_TOGGLE);
	}
	
	public void PlaySound_Close () {
		AudioManager.S.PlayUISound (AudioManager.UISoundType.CLOSE_BACK);
	}

	public void ButtonPop (RectTransform b) {
		ManagerUIScript.S.ButtonPop (b);
	}

	public void HideViewButton (bool hide) {
		viewButton.gameObject.SetActive (!hide);
	}
	
	public void HideProgressBar (bool hide) {
	    progressBar.SetActive(!hide);
	}
	
	//Cancel
	public void Cancel()
	{
		// Undoes ShowHouse: restores the sorting order, clears the selection, hides every panel
		// and clears InMenu.
		neighborhoodUICanvas.sortingOrder = canvasSortOrder;
		currentGeneratedHouse = null;
		currentClickedObj = null;
		openHouseUI.SetActive (false);
		friendHouseUI.SetActive (false);
		ownedHouseUI.SetActive (false);
		capitalRestoredUI.SetActive (false);
		HideLandmarkUI(true);
		HideHeartsLandmarkUI(true);
		ManagerScript.S.InMenu = false;
	}
	
	//Get the position on the uiCanvas to launch the particle
	public Vector3 SoftCurrencyIconAnchor()
	{
		// Returns the world position of the collector icon's first child.
		return collectionIconManager.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().position;
	}
	
	/// <summary>
	/// Write-only, so other scripts can reset the click block set in Goto.
	/// </summary>
	public bool WaitingForLoadFriend {
		set {
			waitingForLoadFriend = value;
		}
	}
	
	public string ErrorText {
		set {
			// Shows the error panel before handing it the message.
			errorTextUIScript.gameObject.SetActive (true);
			errorTextUIScript.Error = value;
		}
	}
	
	public SaveState CurrentGeneratedHouse {
		get {
			return currentGeneratedHouse;
		}
	}
	
	public GameObject Market {
		get {
			return market;
		}
	}
	
	public GameObject HeartsLandmark {
		get {
			return heartsLandmark;
		}
	}
	
	/// <summary>
	/// Returns the live list. RefreshAvailableHouses clears and refills it in place, so holders see
	/// the new positions.
	/// </summary>
	public List<Vector3> CurrentOpenHousePos {
		get {
			return currentOpenHousePos;
		}
	}
}
