/*
 * Base class for one tutorial milestone: subclasses override Init and CheckProgress and call
 * IncreaseStep as the player acts, and the milestone is finished once currentStep reaches
 * RequireStep. Each step also asks TutorialMainManager to check progress, which may start the next
 * milestone. Protected helpers show dialogue behind a full-screen tap area, show, set and hide a
 * hint panel, and run timed condition checks.
 */
using UnityEngine;
using System.Collections;

public class TutorialMilestone : MonoBehaviour {

    public delegate bool CheckCondition();
    public delegate void DoSomethingIfConditionIsMet();

	public int RequireStep;
	/// <summary>
	/// Starts at -1, so a milestone with RequireStep 2 finishes after three IncreaseStep calls (-1,
	/// 0, 1, 2).
	/// </summary>
	public int currentStep = -1;

    public string playerPrefCheck = string.Empty;
    public bool repeatable;
    public bool reminder;

    public TutorialTapEvent tapRect;
    public HFAnimUIObjectScript HintPanelAnimObject;
    public HFTextUIHelper HintText;

	void Start () {
	}

	public virtual bool IsFinished()
	{
		return currentStep == RequireStep;
	}

	/// <summary>
	/// The milestone's own CheckProgress runs before the main manager's, so it reacts to the new
	/// step before the manager may move on.
	/// </summary>
	public virtual void IncreaseStep()
	{
		currentStep++;
        CheckProgress();
        TutorialMainManager.S.CheckProgress();
	}

    protected virtual void CheckProgress()
	{
	}

	public virtual void Init()
	{
	}

	/// <summary>
	/// Tests the condition each frame for up to maxWaitTime seconds and runs doSomething once,
	/// either as soon as the condition holds or when the time runs out.
	/// </summary>
	protected IEnumerator ConditionChecker(CheckCondition triggerCondition, DoSomethingIfConditionIsMet doSomething, float maxWaitTime)
	{
        float currentTimer = 0;
		while (currentTimer < maxWaitTime)
		{
			if (triggerCondition())
			{
				doSomething();
				yield break;
			}
			currentTimer += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}

		doSomething();
		yield return null;
	}

    protected void Speak(TutorialDialogueSystem.character whosTalking, TutorialDialogueSystem.character whosShowing, string content, TutorialDialogueSystem.Expression expression, AudioClip vo = null)
    {
        TutorialDialogueSystem.S.Speak(whosTalking, whosShowing, content, expression, vo);
        // Points the tap area at this milestone, stretches it to a fixed size centred on its
        // anchor, and then shows it.
        tapRect.currentMasterMilestone = this;
        // screen size is 2208x1242
        tempV2.x = 2208f;
        tempV2.y = 1242f;
        tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
        tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        tapRect.gameObject.SetActive(true);

    }

    protected void HideSpeak()
    {
        TutorialDialogueSystem.S.Hide();
    }

    protected void ShowHint()
    {
        HintPanelAnimObject.gameObject.SetActive(true);
        HintPanelAnimObject.PlayObjectAppearAnim(delegate { }, 3);
    }

    protected void SetHint(string hintString)
    {
        HintText.text = hintString;
    }

    protected void HideHint()
    {
        // The panel is deactivated only in the disappear animation's callback, after the animation
        // has played.
        HintPanelAnimObject.PlayObjectDisappearAnim(delegate { HintPanelAnimObject.gameObject.SetActive(false); }, 3);
    }

    /// <summary>
    /// Reused vector for the tap area size in Speak.
    /// </summary>
    protected Vector2 tempV2 = new Vector2();

}
