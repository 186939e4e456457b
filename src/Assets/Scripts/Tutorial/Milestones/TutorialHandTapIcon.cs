using UnityEngine;

// The pointing hand of the tutorials; its HFAnimUIObjectScript plays the tap animation.
public class TutorialHandTapIcon : MonoBehaviour {

	public void SetTapIconPosition(Vector2 position){
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}

	public void ShowHandTapIcon(){
		gameObject.SetActive(true);
		HFAnimUIObjectScript anim = GetComponent<HFAnimUIObjectScript>();
		if(anim != null && anim.currentAnimator != null){
			PlayAnimation(anim);
		}
	}

	public void HideHandTapIcon(){
		gameObject.SetActive(false);
	}

	protected virtual void PlayAnimation(HFAnimUIObjectScript anim){
		anim.PlayHandTapAnimation();
	}
}
