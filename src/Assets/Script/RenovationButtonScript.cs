/*
 * Drives one renovation choice button in the current room. Setup labels it and checks
 * ManagerScript.S.Renovations to decide whether the button is disabled, opens a pending event, or
 * opens the selection tool for its collection type. The click handler reads the fields at click
 * time, so Setup may run before or after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenovationButtonScript : MonoBehaviour {
	
	Button button;
	HFTextUIHelper text;
	CollectionToolUIScript.CollectionType type;
	int id = -1;
	int workingRenovationID = -1;
	string inEvent = string.Empty;

	void Awake() {
		text = transform.GetChild (0).GetComponent<HFTextUIHelper> ();
		button = gameObject.GetComponent<Button> ();
	}

	void Start () {
		button.onClick.AddListener(()=>{
			GameUIScript.S.CurrentSetType = id;
			if(inEvent == string.Empty) {
				if (type == CollectionToolUIScript.CollectionType.furniture) {
					// The -2 and -1 arguments match the ones
					// RenovationProgressUIScript.ViewConsultation passes to the same selection
					// screens.
					GameUIScript.S.ShowFurnitureSelection (false, -1, -1, -2, -1, -1, -1);
				} else if (type == CollectionToolUIScript.CollectionType.walls) {
					GameUIScript.S.ShowWallCollectionSelection (false, -1, -2, -1, -1, -1);
				} else if (type == CollectionToolUIScript.CollectionType.floors) {
					GameUIScript.S.ShowFloorCollectionSelection (false, -1, -2, -1, -1, -1);
				}
			} else {
				// The flag passed with the event is true only when the event id starts with P.
				GameUIScript.S.ShowRenovationEvent(workingRenovationID, inEvent, inEvent.Substring(0,1)=="P"? true : false);
			}		
			
		});
	}

	public void Setup(CollectionToolUIScript.CollectionType type, string set, int id) {
		text.text = set;
		this.id = id;
		this.type = type;
		// A match needs the current neighborhood, house and room, the same type as an int, and the
		// same set id.
		int index = ManagerScript.S.Renovations.FindIndex(r=>{return r.Neighborhood == ManagerScript.S.CurrentNeighborhoodID &&
			r.House == ManagerScript.S.CurrentHouseID && r.Room == GameUIScript.S.CurrentRoom && r.Type==(int)type && r.Set == id;});
		if(index > -1) {
			// A matching renovation disables the button unless its HadEvents entry is 1. In that
			// case the click opens that renovation's event instead of the selection tool.
			if(ManagerScript.S.HadEvents[index] != 1) {
				button.interactable = false;
			} else {
				button.interactable = true;
				workingRenovationID = index;
				inEvent = ManagerScript.S.EventIDs[index];
			}
		} else {
			button.interactable = true;
			inEvent = string.Empty;
		}
	}
}
