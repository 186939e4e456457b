using UnityEngine;
using System.Collections;

// The tutorial's buy / list / sell fanfare. Its Animator takes the AnimationID values that GameUIScript
// gives the game's BuyListSellFanfare (0/1 buy in/out, 3/4 list in/out, 6/7 sold in/out).
public class TutorialBuyListSellFanfareScript : MonoBehaviour {

	public TutorialMilestone currentMilestone;
	public float showTime = 2.5f;
	public float hideTime = 1f;

	public void AssignCurrentMilestone(TutorialMilestone milestone){
		currentMilestone = milestone;
	}

	public void PlayBuyAnimation_Start(){
		Show(0, 1);
	}

	// The list fanfare stays up until PlayListAnimation_End.
	public void PlayListAnimation_Start(){
		Show(3, -1);
	}

	public void PlayListAnimation_End(){
		StartCoroutine(Hide(4));
	}

	public void PlaySellAnimation_Start(){
		Show(6, 7);
	}

	void Show(int showID, int hideID){
		gameObject.SetActive(true);
		SetAnimation(showID);
		StartCoroutine(Showing(hideID));
	}

	// Advances the milestone once the fanfare has been seen, then closes it unless the milestone does.
	IEnumerator Showing(int hideID){
		yield return new WaitForSeconds(showTime);
		if(currentMilestone != null){
			currentMilestone.IncreaseStep();
		}else{
			Debug.LogError("no milestone attached");
		}
		if(hideID >= 0){
			yield return Hide(hideID);
		}
	}

	IEnumerator Hide(int hideID){
		SetAnimation(hideID);
		yield return new WaitForSeconds(hideTime);
		gameObject.SetActive(false);
	}

	void SetAnimation(int id){
		Animator animator = GetComponent<Animator>();
		if(animator != null){
			animator.SetInteger("AnimationID", id);
		}
	}
}
