/*
 * Holds public parameterless methods that forward to singleton managers. They switch to the
 * loading screen, deactivate this object, reset resource displays, close the buy/list/sell fanfare
 * and drive the parent's timer hover UI. Start caches the parent's TimeHoverUIScript or, if there
 * is none, its TutorialTimeHover. Only TimerHideFinished handles the tutorial case, so the other
 * timer methods need a TimeHoverUIScript parent.
 */
using UnityEngine;

public class AnimEvents : MonoBehaviour
{
	TimeHoverUIScript timeHoverUIScript;
    TutorialTimeHover tutorialTimeHover;

    void Start()
    {
        timeHoverUIScript = transform.parent.GetComponent<TimeHoverUIScript>();

        if(timeHoverUIScript == null)
        {
            tutorialTimeHover = transform.parent.GetComponent<TutorialTimeHover>();
        }
    }
	
	
	
	// POPUP EVENTS ----------------------------------
	public void PopupSlideOutDone()		{	}
	
	
	// TOP ----------------------------
	public void HangingButtonSlideInDone()	{	}
	
	public void HangingButtonSlideOutDone()	{	}
	
	
	// NEW TIMER AND TIMER POPUP ------------
	
	public void PopupPopInStart()		{	}
	
	
	public void PopupPopOutStart()		{	}
	
	
	public void PopupPopOutDone()		{	}
	
	
	public void ButtonFlipInDone()		{	}
	
	public void ButtonFlipOutDone()		{	}
	
	public void ShowTutorialHUDElement()
	{
	}
	
	public void ShowTutorialHUDAnimCall()
	{
	}
	
	
	// EQUIPMENT --------------------------------
	public void ShowTimer()
	{
	}
	
	public void ScreenHidden()
	{
		ManagerScript.S.ChangeToLoadingScreen();
	}
	
	public void ScreenClear()
	{
		this.gameObject.SetActive(false);
	}
	
	public void CollectSoft()
	{
		ManagerUIScript.S.SetDisplaySweat(0);
	}
	
	public void CollectBlood()
	{
		ManagerUIScript.S.SetDisplayBlood(0);
	}
	
	public void CollectCapital()
	{
		ManagerUIScript.S.SetDisplayCapital(0);
	}
	
	public void CollectWorker()
	{
		ManagerUIScript.S.UpdateDisplayWorkers();
	}
	
	public void HideBuyListSellFanfare()
	{
		GameUIScript.S.DisableBuyListSellFanfare();
	}
	
	public void HideBuyListSellFanfare_HouseSold()
	{
		GameUIScript.S.DisableBuyListSellFanfare();
		
		// ConfirmHouseSold is queued on ManagerUIScript rather than called now, so it runs when
		// that queue processes it, after the fanfare is already disabled.
		ManagerUIScript.S.EnqueueAction(()=>
		{
			GameUIScript.S.offerUIScript.ConfirmHouseSold();
		});
	}
	
	public void TimerShowFinished()
	{
        UpdateTimerSkillLevel();
	}
	
	public void TimerHideFinished()
	{
        if (timeHoverUIScript != null)
        {
            timeHoverUIScript.PlayCompleteLoop();
        }
        else
        {
            tutorialTimeHover.PlayCompleteLoop();
        }
    }
    
	public void TimerHideTechFinished()
	{
        timeHoverUIScript.expBar.SetActive(false);
        timeHoverUIScript.SetGlowOff();
        timeHoverUIScript.StopHeartRushVFX();
        // Reparents into timerStorage with worldPositionStays false, which keeps the local
        // transform values, before deactivating it and clearing timerAnimating.
        timeHoverUIScript.transform.SetParent(GameManagerScript.S.timerStorage.transform, false);
        timeHoverUIScript.gameObject.SetActive(false);
        ManagerScript.S.timerAnimating = false;
        GameUIScript.S.ResetRenovationIcons();
    }

    void OnDisable()
    {
        if(timeHoverUIScript != null)
        {
            timeHoverUIScript.StopHeartRushVFX();
        }
    }
    
	public void TimerShowTechFinished()
	{
        UpdateTimerSkillLevel();
	}
	
	public void ExpBarFinishedSliding()
	{
        UpdateTimerSkillLevel();
    }
	
	public void UpdateTimerSkillLevel()
	{
        // The coroutine runs on this component, so Unity stops it if this GameObject is
        // deactivated, for example by ScreenClear.
        StartCoroutine(timeHoverUIScript.StartIncreaseExp());
    }
	
	public void ExpBarFinishedSlidingBack()
	{
	}
	
	public void PlaySound_Window_Activated()
	{
	}
	
	public void EnableRushButtons()
	{
	}
	
	public void EnableObj()
	{
	}
}
