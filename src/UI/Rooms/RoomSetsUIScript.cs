/*
 * Lists the furniture sets whose names match the selected room's type and size. Clicking one
 * spawns a preview of its pieces on the room's first floor. Accept places the previews as starter
 * collections, and Cancel destroys them. Three parallel lists hold each preview object, its set
 * type and its prefab key at the same position, and every step that edits them adds, removes or
 * clears all three together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomSetsUIScript : MonoBehaviour 
{

	public GameObject content;
	public Button accept;

	/// <summary>
	/// The currentChoice field holds the index of the clicked set button, and -1 means nothing is
	/// chosen yet or the preview failed.
	/// </summary>
	private int roomID = -1;
	private int currentChoice = -1;
	private List<string> previewSetObjTypes = new List<string>();
	private List<string> previewSetObjIDs = new List<string>();
	private List<GameObject> previewSetObjs = new List<GameObject>();

	void OnDisable()
	{
		// The accept button is locked again each time the panel closes, so a new preview has to be
		// made before anything can be accepted.
		accept.interactable = false;
	}

	public void Setup(int roomID)
	{
		this.roomID = roomID;

		// Room IDs here are 1-based, so Rooms[roomID - 1] is the selected room.
		var roomName = GridSystemScript.S.Rooms[roomID - 1].RoomName;

		// Room names are read as size, then type, so "3x4_kitchen" splits into "3x4" and
		// "kitchen".
		var splitRoomList = roomName.Split('_');

		foreach(Transform child in content.transform)
		{
			Destroy(child.gameObject);
		}

		if(splitRoomList.Length >= 2)
		{
			// For "3x4_kitchen" this gives "kitchen 3x4", and the next lines also build "kitchen
			// 4x3" so rotated rooms match too.
			var fillerID = splitRoomList[1].ToLower() + " " + splitRoomList[0].ToLower();

			// The size part must contain an 'x', or the [1] lookup below throws.
			var splitSizeString = splitRoomList[0].ToLower().Split('x');

			var fillerIDBackwards = splitRoomList[1].ToLower() + " " + splitSizeString[1] + "x" + splitSizeString[0];

			var keys = new List<string>(GridSystemScript.S.RoomAndSizeSetPrefabs.Keys);

			// Any prefab key that contains either form as a substring matches.
			var setList = new List<string>(keys.FindAll(x => x.Contains(fillerID) || x.Contains(fillerIDBackwards)));

			if(setList.Count > 0)
			{
				var i = 0;

				// Content height grows by 50 units per set button, so the scroll area fits the
				// whole list.
				content.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 50 * setList.Count);

				foreach(var set in setList)
				{
					Debug.Log("Found in roomAndSizeSetPrefabsList using " + fillerID + " set: " + set + " in room " + roomID);

					var setButton = Instantiate(Resources.Load<GameObject>("UI/SetButton"));

					setButton.transform.SetParent(content.transform);

					setButton.transform.Find("Text").GetComponent<Text>().text = set;

					// The button's name stores its position, and the click handler parses it back
					// into currentChoice.
					setButton.name = i.ToString();

					setButton.GetComponent<Button>().onClick.AddListener(() =>
					{
						// Clicking a set first clears any preview left from an earlier click, so
						// only one set is ever previewed.
						foreach(var previewObj in previewSetObjs)
						{
							Destroy(previewObj);
						}

						previewSetObjs.Clear();
						previewSetObjTypes.Clear();
						previewSetObjIDs.Clear();

						currentChoice = int.Parse(setButton.name);

						if(GridSystemScript.S.RoomManagers[roomID - 1].transform.childCount == 0)
						{
							Debug.LogError("Room has no floors!");

							currentChoice = -1;

							return;
						}

						// Previews are spawned at the minimum corner of the first floor's collider
						// bounds.
						var floor = GridSystemScript.S.RoomManagers[roomID - 1].transform.GetChild(0);

						// The pieces are looked up by the button's label text, which is the
						// matching key from setList.
						foreach(var prefabName in GridSystemScript.S.RoomAndSizeSetPrefabs[setButton.transform.Find("Text").GetComponent<Text>().text])
						{
							Debug.Log("Placing preview furniture " + prefabName);

							var previewFurnitureObj = Instantiate(GridSystemScript.S.SetPrefabs[prefabName], floor.GetComponent<BoxCollider>().bounds.min, Quaternion.identity);
							
							previewSetObjs.Add(previewFurnitureObj);

							var setInfo = previewFurnitureObj.name.Split('_');

							// The set type is the third '_' part of the spawned object's name,
							// with its last two characters dropped.
							previewSetObjTypes.Add(setInfo[2].Remove(setInfo[2].Length - 2, 2));

							previewSetObjIDs.Add(prefabName);
						}

						accept.interactable = true;
					});

					++i;
				}
			}
			else
			{
				MainUIScript.S.HideRoomSet(true);

				Debug.LogError("No sets found for this particular room type and size: " + roomID);
			}
		}
		else
		{
			MainUIScript.S.HideRoomSet(true);

			Debug.LogError("Room name not set properly");
		}
	}

	public void Accept()
	{
		var index = 0;

		var dummy = false;

		if(currentChoice > -1 && previewSetObjs.Count > 0)
		{
			// Each existing set slot in the room is paired with a preview of the same type,
			// ignoring case, and passes its slot index on to placement.
			foreach(var furnitureTypeSet in GridSystemScript.S.Props[roomID])
			{
				var i = previewSetObjTypes.FindIndex(x => x.ToLower() == furnitureTypeSet.SetType.ToLower());

				if(i > -1)
				{
					Debug.Log("Found existing set: " + furnitureTypeSet.SetType);

					GridSystemScript.S.PlaceNewStarterCollection(roomID, index, previewSetObjs[i], previewSetObjIDs[i], furnitureTypeSet.SetType);

					// The same entry is removed from all three lists so they stay aligned for
					// later lookups.
					previewSetObjTypes.RemoveAt(i);

					previewSetObjIDs.RemoveAt(i);

					previewSetObjs.RemoveAt(i);
				}
				else
				{
					Debug.LogError("Missing set prop from currently existing set: " + furnitureTypeSet.SetType);
				}

				++index;
			}

			// Previews left over after matching have no existing slot, so they are placed with
			// index -1.
			for(var i = 0; i < previewSetObjs.Count; ++i)
			{
				dummy = true;

				var setObj = previewSetObjs[i];

				var setObjType = previewSetObjTypes[i];

				Debug.Log("Generating set for remaining set obj " + setObjType);

				GridSystemScript.S.PlaceNewStarterCollection(roomID, -1, setObj, previewSetObjIDs[i], setObjType);
			}

			// If any leftover was placed, Accept runs again over the lists as they then stand.
			// Otherwise Cancel destroys whatever remains and resets the choice.
			if(dummy)
			{
				Accept();
			}
			else
			{
				Cancel();
			}
		}
		else
		{
			Debug.LogError("Current choice is invalid or there are no sets present");
		}
	}

	public void Cancel()
	{
		foreach(var previewObj in previewSetObjs)
		{
			Destroy(previewObj);
		}

		previewSetObjs.Clear();
		previewSetObjIDs.Clear();
		previewSetObjTypes.Clear();
		currentChoice = -1;
		// Once local previews and state are cleared, closing the panel is left to MainUIScript.
		MainUIScript.S.Cancel();
	}
}
