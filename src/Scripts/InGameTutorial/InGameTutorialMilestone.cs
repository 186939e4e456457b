/*
 * Base for tutorial milestones that keeps completion in PlayerPrefs under MilestoneKeyString and
 * reports each step change to InGameTutorialMainManager. IncreaseStep advances currentStep, runs
 * the subclass's step logic, then has the manager prune finished milestones.
 */
using UnityEngine;

public class InGameTutorialMilestone : TutorialMilestone {
	public GameObject tutorialMainPanel;
	protected string MilestoneKeyString = string.Empty;

	void Start(){
	}

	public override bool IsFinished (){
		// GetInt returns 0 for a missing key, so the milestone counts as finished only once it is
		// flagged or currentStep reaches RequireStep.
		if (PlayerPrefs.GetInt (MilestoneKeyString)==1 || currentStep == RequireStep ) {
			return true;
		}
		return false;
	}

	public override void IncreaseStep(){
		currentStep ++;
		CheckProgress();
		InGameTutorialMainManager.S.CheckProgress ();
	}

	public void SetAsFinished(bool removeNow = false){
		Debug.Log (DebugInfo.ColorString (this.GetType().Name + " is being set as finished at current step " + currentStep, Color.gray));
		PlayerPrefs.SetInt (MilestoneKeyString, 1);
		// removeNow runs the manager's pruning at once instead of waiting for the next step
		// change.
		if(removeNow){
			InGameTutorialMainManager.S.CheckProgress();
		}
	}

	public void SetAsNotFinished(){
		PlayerPrefs.SetInt (MilestoneKeyString, 0);
	}

	public void ShowPlayerPrefsStats(){
		Debug.Log (MilestoneKeyString + PlayerPrefs.GetInt (MilestoneKeyString));
	}

	/// <summary>
	/// By default a milestone never starts; subclasses override this with their start condition.
	/// </summary>
	public virtual bool CheckMilestoneStart(){
		return false;
	}

	public Vector2 GetTargetPositon(Transform target){
		tempV2 = new Vector2 (target.position.x, target.position.y);
		return tempV2;
	}

	public void SetButton(RectTransform target, TutorialHiddenButtonIcon hiddenButton){
		tempV2.x = target.rect.width;
		tempV2.y = target.rect.height;
		hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
		hiddenButton.GetComponent<RectTransform>().localScale = target.localScale;
		hiddenButton.GetComponent<RectTransform>().pivot = target.pivot;
		hiddenButton.GetComponent<RectTransform>().position = target.position;
	}
}
