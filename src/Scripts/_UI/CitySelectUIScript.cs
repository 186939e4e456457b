/*
 * Runs a city picker: one postcard per city laid side by side in a horizontal ScrollRect, each
 * with a lock overlay and an owned-house badge taken from the manager's data. Setup builds the
 * postcards on first use and refreshes them on later calls, then jumps to the current city. Swipe
 * moves the selection by at most one city, and SnapToPosition glides the scroll there while
 * horizontal scrolling and the postcard buttons are turned off. Picking an unlocked city gathers
 * its neighborhood IDs, stores the city and a neighborhood in ManagerScript.S and requests the
 * Neighborhood scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

public class CitySelectUIScript : MonoBehaviour {

	private ScrollRect cityScrollContainer;
	public GameObject backButtonGroup;
	private Animator anim;

	private int currentCityIndex;
	private List<GameObject> postcards;
	private List<Vector2> normalizedPositions;
	private int[] neighborhoodIDs = new int[3];

	private bool viewingNeighborhoods;
	private bool inOverworld;

	/// <summary>
	/// Adds an event at time 0 of the clip named Idle, so the Animator's GameObject receives
	/// PlayAnimationWithSound with int parameter 29 whenever that clip plays from its start.
	/// </summary>
	public void Awake()
	{
		anim = transform.GetComponent<Animator>();

		AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
		AnimationEvent evt;
		foreach(AnimationClip c in clips)
		{
			if(c.name == "Idle")
			{
				evt = new AnimationEvent();
				evt.functionName = "PlayAnimationWithSound";
				evt.intParameter = 29;
				evt.time = 0;
				c.AddEvent(evt);
			}
		}
	}

	/// <summary>
	/// The first call finds the ScrollRect (first child) and builds the postcards; later calls only
	/// refresh locks and house counts. In the Overworld scene the back button is hidden, and
	/// inOverworld stops Back from calling Cancel.
	/// </summary>
	public void Setup() {
		// Set up
		if(cityScrollContainer == null) {
			cityScrollContainer = transform.GetChild(0).GetComponent<ScrollRect>();
			SetupCityScrollContainer();
		}
		else {
			for(int i = 0; i < postcards.Count; i++) {
				SetupLockAndHouseCounts(i);
			}

			cityScrollContainer.normalizedPosition = normalizedPositions[0];
		}

		viewingNeighborhoods = false;

		if(SceneManager.GetActiveScene().name == "Overworld") {
			inOverworld = true;
			backButtonGroup.SetActive(false);
		}
		else {
			inOverworld = false;
			backButtonGroup.SetActive(true);
		}

		// The startup snap jumps straight to currentCityIndex, so the city held there is the one
		// shown.
		StartCoroutine(SnapToPosition(true));
	}

	private void SetupCityScrollContainer() {
		GameObject anchorObject = cityScrollContainer.transform.GetChild(0).GetChild(0).gameObject;

		postcards = new List<GameObject>();
		normalizedPositions = new List<Vector2>();

		// Scales the container so its height matches the canvas, then the template card so its
		// height matches the container, keeping each aspect ratio; the content is then one card
		// width per city.
		float sizeMultiplier = GetComponentInParent<Canvas>().transform.GetComponent<RectTransform>().rect.height / cityScrollContainer.GetComponent<RectTransform>().rect.height;
		cityScrollContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(cityScrollContainer.GetComponent<RectTransform>().sizeDelta.x * sizeMultiplier, cityScrollContainer.GetComponent<RectTransform>().sizeDelta.y * sizeMultiplier);
		float anchorMultipler = cityScrollContainer.GetComponent<RectTransform>().rect.height / anchorObject.GetComponent<RectTransform>().rect.height;
		anchorObject.GetComponent<RectTransform>().sizeDelta = new Vector2(anchorObject.GetComponent<RectTransform>().sizeDelta.x * anchorMultipler, anchorObject.GetComponent<RectTransform>().sizeDelta.y * anchorMultipler);
		cityScrollContainer.content.sizeDelta = new Vector2((float) ManagerScript.S.Cities.Count * anchorObject.GetComponent<RectTransform>().rect.width, cityScrollContainer.content.sizeDelta.y);

		for(int i = 0; i < ManagerScript.S.Cities.Count; i++) {
			// The template itself becomes the first card, placed half a card in from the content's
			// left edge; each clone sits one card width to the right of the previous card.
			// Example: 3 cities with 400-wide cards give a 1200-wide content and x positions -400,
			// 0 and 400.
			if(i == 0) {
				postcards.Add(anchorObject);
				postcards[i].transform.localPosition = new Vector2(anchorObject.GetComponent<RectTransform>().rect.width / 2f - cityScrollContainer.content.rect.width / 2f, 0);
			}
			else {
				postcards.Add(GameObject.Instantiate(anchorObject));
				postcards[i].transform.SetParent(cityScrollContainer.content.transform);
				postcards[i].GetComponent<RectTransform>().localScale = Vector3.one;
				postcards[i].transform.localPosition = new Vector2(postcards[i - 1].transform.localPosition.x + anchorObject.GetComponent<RectTransform>().rect.width, 0);
			}

			Sprite postcardSprite = null;

			// The sprite is replaced only when the manager returns one for the city; otherwise the
			// card keeps the template's image.
			if(ManagerScript.S.GetPostcards(ManagerScript.S.CityNames[i], out postcardSprite)) {
				postcards[i].GetComponent<Image>().sprite = postcardSprite;
			}
				
			// Scroll targets spread evenly from 0 to 1; 3 cities give 0, 0.5 and 1.
			normalizedPositions.Add(new Vector2(((float) i) / (ManagerScript.S.Cities.Count - 1), 0));
			SetupLockAndHouseCounts(i);
		}

		cityScrollContainer.normalizedPosition = normalizedPositions[0];
	}

	/// <summary>
	/// Counts the city's neighborhoods whose ID equals SaveState.HouseOwned.x. The card is locked
	/// (child 0 shown, button disabled) when NeighborhoodLvl is below the city's Level string,
	/// which int.Parse throws on if it is not numeric.
	/// </summary>
	private void SetupLockAndHouseCounts(int index)
	{
		int requiredLevel = int.MaxValue;
		int numHousesOwned = 0;
		foreach(string neighborhoodName in ManagerScript.S.Cities[ManagerScript.S.CityNames[index]].Neighborhoods) {
			int neighborhoodID = ManagerScript.S.NeighborhoodNames[neighborhoodName];
			if(ManagerScript.S.SaveState.HouseOwned.x == neighborhoodID)
				numHousesOwned++;
		}

		requiredLevel = int.Parse(ManagerScript.S.Cities[ManagerScript.S.CityNames[index]].Level);

		if(ManagerScript.S.NeighborhoodLvl < requiredLevel) {
			postcards[index].transform.GetChild(0).gameObject.SetActive(true);
			postcards[index].GetComponent<Button>().enabled = false;
		}
		else {
			postcards[index].transform.GetChild(0).gameObject.SetActive(false);
			postcards[index].GetComponent<Button>().enabled = true;
		}

		// Child 1 is the house badge; its text sits three levels down.
		if(numHousesOwned > 0) {
			postcards[index].transform.GetChild(1).gameObject.SetActive(true);
			postcards[index].transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<HFTextUIHelper>().text = numHousesOwned.ToString();
		}
		else {
			postcards[index].transform.GetChild(1).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A cleared horizontal flag means a snap is running, so the gesture is dropped. A drag longer
	/// than a quarter of the screen width moves one city, leftward to the next and rightward to the
	/// previous, with no move past either end. Example: on a 1080-wide screen a 300-pixel leftward
	/// drag moves on, while shorter drags snap back to the current card.
	/// </summary>
	public void Swipe(Gesture gesture) {
		if(!cityScrollContainer.horizontal) {
			return;
		}

		cityScrollContainer.horizontal = false;

		for(int i = 0; i < postcards.Count; i++) {
			postcards[i].GetComponent<Button>().interactable = false;
		}

		if(gesture.position.x - gesture.startPosition.x < -Screen.width * 0.25f) {
			if(currentCityIndex + 1 != postcards.Count) {
				currentCityIndex++;
			}
		}
		else if(gesture.position.x - gesture.startPosition.x > Screen.width * 0.25f) {
			if(currentCityIndex - 1 >= 0) {
				currentCityIndex--;
			}
		}

		StartCoroutine(SnapToPosition());
	}

	/// <summary>
	/// Each step lerps from the current position toward the target by a fraction that grows by 0.1,
	/// with a 0.01 s wait between steps, so every step closes a larger share of the remaining gap
	/// and about ten steps leave only a tiny remainder. Startup jumps there directly. Input is
	/// turned back on at the end.
	/// </summary>
	private IEnumerator SnapToPosition(bool startup = false) {
		if(!startup) {
			float time = 0.1f;

			while(true) {
				if(time > 1) {
					break;
				}

				cityScrollContainer.normalizedPosition = Vector2.Lerp(cityScrollContainer.normalizedPosition, normalizedPositions[currentCityIndex], time);
				time += 0.1f;
				yield return new WaitForSeconds(0.01f);
			}												
		}
		else {
			cityScrollContainer.normalizedPosition = normalizedPositions[currentCityIndex];
		}
		
		for(int i = 0; i < postcards.Count; i++) {
			postcards[i].GetComponent<Button>().interactable = true;
		}


		cityScrollContainer.horizontal = true;

		yield return null;
	}

	/// <summary>
	/// Fills neighborhoodIDs with the current city's neighborhoods in dictionary enumeration order;
	/// the array holds three entries, so the code expects at most three per city.
	/// </summary>
	public void SetupNeighborhoods() {
		string currentCityName = ManagerScript.S.CityNames[currentCityIndex];
		int index = 0;

		foreach(KeyValuePair<int, Neighborhood> neighborhood in ManagerScript.S.Neighborhoods) {
			if(neighborhood.Value.NeighborhoodCityName == currentCityName) {
				neighborhoodIDs[index] = neighborhood.Value.NeighborhoodID;
				index++;
			}
		}
	}

	public void ShowNeighborhoodSelection() {
		// Child 0 is the lock overlay; tapping a locked city does nothing.
		if(postcards[currentCityIndex].transform.GetChild(0).gameObject.activeInHierarchy) {
			return;
		}
		
		SetupNeighborhoods();

		AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON);
		Goto(0);
	}

	/// <summary>
	/// Stores the city and neighborhood slot i and requests the Neighborhood scene; DoGoto then
	/// calls Cancel once its wait ends.
	/// </summary>
	public void Goto(int i) {
		ManagerScript.S.CurrentCityID = currentCityIndex;
		ManagerScript.S.CurrentNeighborhoodID = neighborhoodIDs[i];
		ManagerScript.S.ChangeScene("Neighborhood");
		ManagerScript.S.DebugHouse = false;
		StartCoroutine(DoGoto());
	}

	/// <summary>
	/// Goes to city i and its first neighborhood without the snap or the sound, and cancels the
	/// menu at once.
	/// </summary>
	public void QuickGoto(int i) {
		currentCityIndex = i;
		SetupNeighborhoods();

		ManagerScript.S.CurrentCityID = i;
		ManagerScript.S.CurrentNeighborhoodID = neighborhoodIDs[0];
		ManagerScript.S.ChangeScene("Neighborhood");
		ManagerScript.S.DebugHouse = false;

		ManagerUIScript.S.Cancel();
	}

	/// <summary>
	/// Closes the neighborhood view if it is open; otherwise, outside Overworld, it cancels the
	/// menu. In Overworld with no view open it does nothing.
	/// </summary>
	public void Back() {
		if(viewingNeighborhoods) {
			anim.Play("HideNeighborhoodSelection");
			AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON);
			viewingNeighborhoods = false;
			if(inOverworld) {
				backButtonGroup.SetActive(false);
			}
		}
		else if(!inOverworld) {
			ManagerUIScript.S.Cancel();
		}
		
	}

	/// <summary>
	/// Checks at the end of each frame and calls Cancel only once the active scene is no longer
	/// named Neighborhood.
	/// </summary>
	private IEnumerator DoGoto() {
		while(SceneManager.GetActiveScene().name == "Neighborhood") {
			yield return new WaitForEndOfFrame();
		}

		ManagerUIScript.S.Cancel();
	}
}
