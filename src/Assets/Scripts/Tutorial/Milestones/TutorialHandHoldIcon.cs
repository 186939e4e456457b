using UnityEngine;

// The hand that shows a press-and-hold; its HFAnimUIObjectScript plays the hold animation.
public class TutorialHandHoldIcon : MonoBehaviour {

	public void ShowHandHoldIcon(){
		gameObject.SetActive(true);
		HFAnimUIObjectScript anim = GetComponent<HFAnimUIObjectScript>();
		if(anim != null && anim.currentAnimator != null){
			anim.PlayHandHoldAnimation();
		}
	}

	public void HideHandHoldIcon(){
		gameObject.SetActive(false);
	}
}
