/*
 * Builds the renovation menu with two panels, one for walls and floors and one for furniture, and
 * swaps which one is shown. Reset restores the wall and floor view. ChooseFurniture switches to
 * the furniture panel and rebuilds its ring of buttons, one per prop set in the current room.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenovationUIScript : MonoBehaviour 
{
	RenovationButtonScript wallButton;
	RenovationButtonScript floorButton;

	float radius;


	GameObject furnitureRenovation;
	GameObject otherRenovation;

	void Awake()
	{
		// The prefab layout is fixed by index: child 1 is the furniture panel, child 2 holds the
		// floor button at child 1 and the wall button at child 3.
		furnitureRenovation = transform.GetChild (1).transform.gameObject;
		otherRenovation = transform.GetChild (2).transform.gameObject;

		floorButton = transform.GetChild (2).GetChild (1).GetComponent<RenovationButtonScript> ();
		wallButton = transform.GetChild (2).GetChild (3).GetComponent<RenovationButtonScript> ();
	}

	// Use this for initialization
	void Start () 
	{
		// Half the furniture panel's width sets the radius of the button ring that Setup builds.
		radius = furnitureRenovation.GetComponent<RectTransform> ().rect.width/2;

		furnitureRenovation.SetActive (false);
		otherRenovation.SetActive (true);

	}

	void Setup()
	{

		// Starts at 1 so the panel's first child is kept while the buttons from an earlier call
		// are destroyed.
		for (int x = 1; x < furnitureRenovation.transform.childCount; x++) {
			Destroy (furnitureRenovation.transform.GetChild (x).gameObject);
		}

        var props = GameManagerScript.S.Props [GameUIScript.S.CurrentRoom];

        var totalAngle = 2 * Mathf.PI;
		// Angle step between buttons, for example 4 props give 2π/4, which is 90 degrees.
		var angle = totalAngle / (props.Count);
		
		for (int x = 0; x < props.Count; x++) {

            var furnitureButtonGameObject = (GameObject) Instantiate (Resources.Load ("UI/RenovationButton"), Vector3.zero, Quaternion.identity);

			furnitureButtonGameObject.transform.GetComponent<RenovationButtonScript> ().Setup (CollectionToolUIScript.CollectionType.furniture, props [x].SetType, x);

			// Angles start at one step, not zero, so 4 props sit at 90, 180, 270 and 360 degrees.
			var x_pos = radius * Mathf.Cos (angle * (x+1));
			var y_pos = radius * Mathf.Sin (angle * (x+1));

            furnitureButtonGameObject.transform.GetComponent<RectTransform> ().position = new Vector3 (x_pos, y_pos, 0);

            // The button has no parent when it is positioned, so with worldPositionStays false
            // those coordinates become offsets from the furniture panel.
            furnitureButtonGameObject.transform.SetParent (furnitureRenovation.transform, false);
		}


	}

	public void Reset()
	{
		otherRenovation.SetActive (true);
		furnitureRenovation.SetActive (false);

		// The -1 index marks wall and floor buttons, while furniture buttons get their prop index.
		wallButton.Setup (CollectionToolUIScript.CollectionType.walls, "Wallpaper/Paint", -1);
		floorButton.Setup (CollectionToolUIScript.CollectionType.floors, "Flooring", -1);
	}


	public void ChooseFurniture()
	{
		otherRenovation.SetActive (false);
		furnitureRenovation.SetActive (true);

		Setup ();
	}
}
