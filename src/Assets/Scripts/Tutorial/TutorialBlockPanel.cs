using UnityEngine;
using System.Collections;

// A full-screen panel that swallows input while it is on.
public class TutorialBlockPanel : MonoBehaviour {

	public TutorialMilestone currentMilestone;

	// Run through StartCoroutine: blocks input for the given time, then advances the milestone.
	public IEnumerator Freeze(float time){
		On();
		yield return new WaitForSeconds(time);
		Off();
		if(currentMilestone != null){
			currentMilestone.IncreaseStep();
		}else{
			Debug.LogError("no milestone attached");
		}
	}

	public void On(){
		gameObject.SetActive(true);
	}

	public void Off(){
		gameObject.SetActive(false);
	}
}
