/*
 * Singleton that holds the tutorial milestone list, prunes finished milestones and starts the next
 * one. The first CheckProgress call marks non-repeatable milestones finished for players past the
 * tutorial or owning a house. Otherwise it resets all milestones and stores the done flags. Later
 * calls, from IncreaseStep and SetAsFinished, only prune. Update waits for that first check, then
 * starts the first milestone in list order whose CheckMilestoneStart is true, and no other starts
 * until a finished one clears isMilestoneRunning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class InGameTutorialMainManager : MonoBehaviour {

	public CanvasScaler c;
	public List<InGameTutorialMilestone> mileStones;
	private static InGameTutorialMainManager instance;
	public static InGameTutorialMainManager S
	{
		get
		{
			if (instance == null)
			{
				// While null, the scene is searched on each access; once found, the result is
				// cached.
				instance =  FindObjectOfType(typeof(InGameTutorialMainManager)) as InGameTutorialMainManager;
				return instance;
			}
			return instance;
		}
	}
	public bool isMilestoneRunning;

	private bool initialCheckDone;

	void Start(){
		isMilestoneRunning = false;
	}

	public void CheckProgress(){
		if (!initialCheckDone) {
			if (ManagerScript.S.DoneTutorial || PlayerPrefs.GetInt ("InGameTutorialDone") == 1 || ManagerScript.S.SaveState.HouseOwned.x>-1) {
				FinishAllMilestone ();
			} else {
				NotificationScript.S.ScheduleNotification("NoHouse","Oops! You forgot to pick up another property to flip!",300000);
				ResetAllMilestone ();
				PlayerPrefs.SetInt ("InGameTutorialDone", 1);
				ManagerScript.S.DoneTutorial = true;
				ManagerScript.S.UpdateUserData(false,false,false,true);
			}

		}

		for (int i = 0; i < mileStones.Count; i++) {
			if(mileStones[i].IsFinished()){
				isMilestoneRunning = false;
				if (!mileStones [i].repeatable || (mileStones[i].reminder && PlayerPrefs.GetInt(mileStones [i].playerPrefCheck) ==1)) {
					mileStones [i].SetAsFinished ();
					mileStones.Remove (mileStones [i]);
					// Remove shifts later entries down one place, so stepping i back keeps the
					// next milestone from being skipped.
					i--;
				} else {
					Debug.Log (DebugInfo.ColorString (mileStones[i].name + " current steps is being reset due to being set as finished", Color.gray));
					mileStones[i].currentStep = -1;
				}
			}
		}

		initialCheckDone = true;
	}


	public void FinishAllMilestone(){
		var milestones = GameObject.FindObjectsOfType<InGameTutorialMilestone> ();
		foreach (InGameTutorialMilestone s in milestones) {
			if (!s.repeatable) {
				s.SetAsFinished ();
			}
		}
	}

	public void ResetAllMilestone(){
		var milestones = GameObject.FindObjectsOfType<InGameTutorialMilestone> ();
		foreach (InGameTutorialMilestone s in milestones) {
			s.SetAsNotFinished ();
		}
	}

	void Update(){
		if (initialCheckDone && !isMilestoneRunning) {
			for(int i = 0 ; i<mileStones.Count ; i++){
				if(mileStones[i].CheckMilestoneStart()){
					mileStones[i].Init();
					isMilestoneRunning = true;
					break;
				}
			}
		}
	}
}
