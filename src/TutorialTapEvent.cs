/*
 * Hides its own object and advances the attached milestone by one step, logging an error when none
 * is attached.
 */
using UnityEngine;

public class TutorialTapEvent : MonoBehaviour {

	public TutorialMilestone currentMasterMilestone; 


	public TutorialTapEvent(){
	}

	public TutorialTapEvent(TutorialMilestone masterMilestone){
		currentMasterMilestone = masterMilestone;
	}

	public void IncreaseMilestoneStep(){
		gameObject.SetActive(false);
		if(currentMasterMilestone != null){
			currentMasterMilestone.IncreaseStep();
		}else{
			Debug.LogError("no milestone attached");
		}
	}
}
