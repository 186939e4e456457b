/*
 * Scripted tutorial that runs once the Neighborhood scene is active. It plays two voiced lines,
 * then has the player open the checklist and tap the first open house. For each target,
 * CheckProgress lays a hidden button over it, shows a hand icon and turns blockPanel on. The next
 * step turns the block off and performs the real action itself. Step 5 reports completion to
 * analytics and hides the tutorial panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

using Random = UnityEngine.Random;

public class IG_MS_VisitHouse : InGameTutorialMilestone {

	public TutorialBlockPanel blockPanel;
	public Button checklistButton;
	public TutorialHandTapIcon HandTapIndicator;
	public TutorialIconUIScript tapIconLocator;
	public TutorialHiddenButtonIcon hiddenButton;
	public TutorialButtonEvent hiddenButtonEvent;
	public TutorialIconUIScript hiddenButtonLocator;

	private string mapIntroAudioClipName  = "42 Map Intro";
	private string newOpenHouseAudioClipName  = "43 New Open House";

	void Awake () {
		// This key names the PlayerPrefs entry that IsFinished reads and SetAsFinished writes, and
		// it is the id sent to analytics at step 5.
		MilestoneKeyString = "IG_MS_VisitHouse";
	}

	public override void Init (){
		tutorialMainPanel.SetActive (true);
		blockPanel.currentMilestone = this;
		// blockPanel gets its back-reference to this milestone before the one-second Freeze
		// coroutine starts.
		StartCoroutine (blockPanel.Freeze (1f));
	}

	public override bool CheckMilestoneStart (){
		// The manager polls this every frame while no milestone runs, so this milestone starts
		// only in the Neighborhood scene.
		if(SceneManager.GetActiveScene().name == "Neighborhood"){
			return true;
		}
		return false;
	}

	protected override void CheckProgress(){
		Debug.Log (DebugInfo.ColorString(this.GetType().Name + " Step: " + currentStep, Color.yellow ));

		
		switch(currentStep){
		case 0:
			// Declared in case 0 but scoped to the whole switch, so case 1 reuses it; the out
			// argument assigns it each time.
			AudioClip audioClip = null;
			ManagerScript.S.GetVoiceOver(mapIntroAudioClipName, out audioClip);
			Speak(TutorialDialogueSystem.character.Jo,TutorialDialogueSystem.character.Jo,GameTextManager._instance.GetText("mapIntro",GameTextManager.GameTextType.dialogue,"Waco is where you begin your adventure. We'll walk you through app navigation before you explore on your own. First, let's check out our city."), TutorialDialogueSystem.Expression.HAPPY, audioClip);
			break;
		case 1:
			ManagerScript.S.GetVoiceOver(newOpenHouseAudioClipName, out audioClip);
			Speak(TutorialDialogueSystem.character.Chip,TutorialDialogueSystem.character.Chip,GameTextManager._instance.GetText("newOpenHouse",GameTextManager.GameTextType.dialogue,"We can start by finding a new house to flip."), TutorialDialogueSystem.Expression.HAPPY, audioClip);
			break;
		case 2:
			HideSpeak ();		
			tempV2.x = checklistButton.transform.position.x;
			tempV2.y = checklistButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition (tempV2);
			HandTapIndicator.ShowHandTapIcon ();

			hiddenButton.ShowHandTapIcon ();
			// Copying size, scale, pivot and position from the checklist button (the same work
			// SetButton does) makes the hidden button cover it exactly.
			tempV2.x = checklistButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = checklistButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = checklistButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = checklistButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = checklistButton.GetComponent <RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable (true);
			blockPanel.On();
			break;
		case 3:
			blockPanel.Off();
			HandTapIndicator.HideHandTapIcon ();
			// The player's tap hit the hidden button, so the tutorial fires the checklist's own
			// onClick.
			checklistButton.onClick.Invoke();

			StartCoroutine (blockPanel.Freeze (1f));
			break;
		case 4:
			HandTapIndicator.ShowHandTapIcon ();		
			tempV2.x = 236f;
			tempV2.y = 118f;
			// CurrentOpenHousePos needs at least one entry; both icons follow the first house,
			// each with its own tempV2 offset.
			tapIconLocator.SetObj (NeighborhoodManagerScript.S.CurrentOpenHousePos[0],tempV2);
			tapIconLocator.isFollowingAnchor = true;
			tempV2.x = HandTapIndicator.GetComponent<RectTransform>().rect.width;
			tempV2.y = HandTapIndicator.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = HandTapIndicator.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = HandTapIndicator.GetComponent<RectTransform>().pivot;

			hiddenButton.ShowHandTapIcon ();	
			tempV2.x =  118;
			tempV2.y = 0;
			hiddenButtonLocator.SetObj(NeighborhoodManagerScript.S.CurrentOpenHousePos[0], tempV2);
			hiddenButtonLocator.isFollowingAnchor = true;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable (true);
			blockPanel.On ();
			break;
		case 5:
			blockPanel.Off();
			tapIconLocator.isFollowingAnchor = false;
			hiddenButtonLocator.isFollowingAnchor = false;
			HandTapIndicator.HideHandTapIcon ();
			hiddenButton.HideHiddenIcon ();
			// The hidden button's position is passed on as the click the player aimed at the
			// house.
			NeighborhoodManagerScript.S.Click (hiddenButton.GetComponent<RectTransform>().position);
			// Disabling Close keeps the player on the open-house panel after the tutorial panel
			// hides.
			GameObject.Find("UI/OpenHouse/Panel/Background/Close").GetComponent<Button>().interactable = false;
			AnalyticsManager.S.RegisterTutorialMilestoneComplete (MilestoneKeyString);
			tutorialMainPanel.SetActive (false);
			break;
		}
	}

}
