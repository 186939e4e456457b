/*
 * Shows a two-line welcome when the player enters a new city whose level equals the neighborhood
 * level. CheckMilestoneStart caches two rows from the new-city welcome table. CheckProgress speaks
 * their lines over steps 0 and 1; at step 2 it sends the second row's Adjust event, closes the
 * panel and shows the app rating prompt when one exists. The EnteredNewCity preference gates the
 * start and is set to 3 and then 0 as the steps run.
 */
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;

public class IG_MS_EnteredNewCity : InGameTutorialMilestone
{
	public TutorialBlockPanel blockPanel;

	public GameObject backButton;

	public TutorialHandTapIcon HandTapIndicator;

	public TutorialIconUIScript HandTapLocator;

	public TutorialHandTapFlippedInversedIcon HandTapFlippedInversedIndicator;

	public TutorialIconUIScript HandTapFlippedInversedLocator;

	public TutorialHiddenButtonIcon hiddenButton;

	public TutorialButtonEvent hiddenButtonEvent;

	public TutorialIconUIScript hiddenButtonLocator;

	private NewCityWelcomeRow newCityWelcomeRow;

	private NewCityWelcomeRow newCityWelcomeRow1;

	public List<string> achievementTextIDs = new List<string>();

	public List<string> unlockedTextIDs = new List<string>();

	private void Awake()
	{
		MilestoneKeyString = "IG_MS_EnteredNewCity";
	}

	public override void Init()
	{
		tutorialMainPanel.SetActive(true);
		blockPanel.currentMilestone = this;
		StartCoroutine(blockPanel.Freeze(1f));
	}

	public override bool CheckMilestoneStart()
	{
		// Needs EnteredNewCity at 1 or 2 and the current city's Level text to parse to
		// NeighborhoodLvl; at level 3 the rows are read from keys U3 and E3.
		if (PlayerPrefs.GetInt("EnteredNewCity") >= 1 && PlayerPrefs.GetInt("EnteredNewCity") < 3 && NeighborhoodManagerScript.S != null && int.Parse(ManagerScript.S.Cities[ManagerScript.S.CurrentCity].Level) == ManagerScript.S.NeighborhoodLvl)
		{
			newCityWelcomeRow = ManagerScript.S.TableNewCityWelcome["U" + ManagerScript.S.NeighborhoodLvl];
			newCityWelcomeRow1 = ManagerScript.S.TableNewCityWelcome["E" + ManagerScript.S.NeighborhoodLvl];
			return true;
		}
		return false;
	}

	protected override void CheckProgress()
	{
		Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));
		switch (currentStep)
		{
		case 0:
			// Text IDs are indexed at level minus 2, so level 2 reads entry 0 of each list;
			// writing 3 to the preference puts it outside the 1-to-2 range CheckMilestoneStart
			// requires.
			Speak(newCityWelcomeRow.Speaker, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText(achievementTextIDs[ManagerScript.S.NeighborhoodLvl - 2], GameTextManager.GameTextType.dialogue, string.Empty), newCityWelcomeRow.Expression);
			PlayerPrefs.SetInt("EnteredNewCity", 3);
			break;
		case 1:
			Speak(newCityWelcomeRow1.Speaker, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText(unlockedTextIDs[ManagerScript.S.NeighborhoodLvl - 2], GameTextManager.GameTextType.dialogue, string.Empty), newCityWelcomeRow1.Expression);
			break;
		case 2:
		{
			// The final step reports the second row's AnalyticsID to Adjust before hiding the
			// dialogue.
			AdjustEvent adjustEvent = new AdjustEvent(newCityWelcomeRow1.AnalyticsID);
			Adjust.trackEvent(adjustEvent);
			HideSpeak();
			tutorialMainPanel.SetActive(false);
			if (AppRatingUIScript.S != null)
			{
				AppRatingUIScript.S.ShowPrompt();
			}
			// Resetting to 0 keeps the start check failing until the preference is raised to 1 or
			// 2 again.
			PlayerPrefs.SetInt("EnteredNewCity", 0);
			break;
		}
		}
	}
}
