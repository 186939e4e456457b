using UnityEngine;
using UnityEngine.UI;

// The button twin of TutorialTapEvent: a click on this button advances the milestone it is handed.
[RequireComponent(typeof(Button))]
public class TutorialButtonEvent : MonoBehaviour {

	public TutorialMilestone currentMasterMilestone;

	void Awake(){
		GetComponent<Button>().onClick.AddListener(IncreaseMilestoneStep);
	}

	public void SetInteractable(bool interactable){
		GetComponent<Button>().interactable = interactable;
	}

	void IncreaseMilestoneStep(){
		if(currentMasterMilestone == null){
			Debug.LogError("no milestone attached to " + name);
			return;
		}
		if(currentMasterMilestone.IsFinished()){
			return;
		}
		// one click, one step: the milestone makes the button interactable again when it wants the next click
		SetInteractable(false);
		currentMasterMilestone.IncreaseStep();
	}
}
