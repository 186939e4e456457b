/*
 * Runs a scripted consultation tutorial as 26 steps, 0 through 25, that CheckProgress picks by
 * currentStep. Dialogue steps call Speak with localized text and a fallback line. Each tap step
 * points the hand icon at a real button and lays the invisible hidden button exactly over it. The
 * step after it hides the icon, invokes that real button's onClick and starts a one-second Freeze.
 * The houseSceneButton field carries the button found in one step to the next, so those pairs must
 * stay adjacent. FakeConsultation is set at step 18 and deleted at step 25.
 */
using UnityEngine;
using UnityEngine.UI;

public class IG_MS_Consultation : InGameTutorialMilestone
{
	public TutorialBlockPanel blockPanel;

	public TutorialHandTapIcon HandTapIndicator;

	public TutorialIconUIScript tapIconLocator;

	public TutorialHiddenButtonIcon hiddenButton;

	public TutorialButtonEvent hiddenButtonEvent;

	public TutorialIconUIScript hiddenButtonLocator;

	/// <summary>
	/// The checklist, close and social buttons are assigned in the inspector; every other target
	/// button is found by hierarchy path at run time.
	/// </summary>
	public Button checklistButton;

	public Button checklistCloseButton;

	public Button socialButton;

	/// <summary>
	/// Set by steps 7, 10, 12, 16 and 18 and read by the step right after each, so an invoking step
	/// reuses the exact button the previous step measured.
	/// </summary>
	private Button houseSceneButton;

	private void Awake()
	{
		// Key passed to analytics when step 25 completes the tutorial.
		MilestoneKeyString = "IG_MS_Consultation";
	}

	/// <summary>
	/// Shows the tutorial panel and gives the block panel this milestone before its first
	/// one-second Freeze; the later Freeze calls here never reassign currentMilestone, so they rely
	/// on this assignment.
	/// </summary>
	public override void Init()
	{
		tutorialMainPanel.SetActive(true);
		blockPanel.currentMilestone = this;
		StartCoroutine(blockPanel.Freeze(1f));
	}

	/// <summary>
	/// Never starts this milestone: each check writes -1 to ConsultationTutorial2Done, clears
	/// repeatable, marks it finished and returns false; step 25 writes the same -1.
	/// </summary>
	public override bool CheckMilestoneStart()
	{
		PlayerPrefs.SetInt("ConsultationTutorial2Done", -1);
		repeatable = false;
		SetAsFinished(true);
		return false;
	}

	protected override void CheckProgress()
	{
		// Logs the step in yellow; a currentStep outside 0 to 25 matches no case and does nothing.
		Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));
		switch (currentStep)
		{
		case 0:
			// Step 0 is dialogue only; the tap steps start at step 1.
			Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_00", GameTextManager.GameTextType.dialogue, "Now that you’re connected with Facebook, let’s visit your current house and get a consultation request started."), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 1:
			HideSpeak();
			// The hand icon is placed at the checklist button's world x and y.
			tempV2.x = checklistButton.transform.position.x;
			tempV2.y = checklistButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			// tempV2 is then reused for size: the button rect's width and height become the hidden
			// button's sizeDelta, and scale, pivot and position are copied too, so the invisible
			// button covers the checklist button with the same bounds.
			tempV2.x = checklistButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = checklistButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = checklistButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = checklistButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = checklistButton.GetComponent<RectTransform>().position;
			// The overlay is positioned directly, so the locator must not keep moving it to an
			// anchor; the event is handed this milestone and then made tappable.
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 2:
			HandTapIndicator.HideHandTapIcon();
			// Fires the checklist button's own click handlers, opening the checklist as a tap
			// would, then starts a one-second Freeze.
			checklistButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 3:
			Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_01", GameTextManager.GameTextType.dialogue, "Looks like you’ve got a few items on your checklist. Close this menu so that we can request a consultation."), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 4:
			HideSpeak();
			// Same overlay setup as step 1, aimed at the checklist close button.
			tempV2.x = checklistCloseButton.transform.position.x;
			tempV2.y = checklistCloseButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			tempV2.x = checklistCloseButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = checklistCloseButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = checklistCloseButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = checklistCloseButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = checklistCloseButton.GetComponent<RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 5:
			HandTapIndicator.HideHandTapIcon();
			// Closes the checklist through the close button's own handlers.
			checklistCloseButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 6:
			Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_02", GameTextManager.GameTextType.dialogue, "Consultations are a great option if you don't need to use one of your contractors for a renovation."), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 7:
			HideSpeak();
			// The renovation button is found under GameUIScript.S by a fixed path; if any name on
			// the path changes, Find returns null and GetComponent throws here.
			houseSceneButton = GameUIScript.S.transform.Find("RenovationAnimUIObject/Base/Renovation").GetComponent<Button>();
			tempV2.x = houseSceneButton.transform.position.x;
			tempV2.y = houseSceneButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			tempV2.x = houseSceneButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = houseSceneButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = houseSceneButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = houseSceneButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = houseSceneButton.GetComponent<RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 8:
			HandTapIndicator.HideHandTapIcon();
			// Presses the renovation button stored in step 7.
			houseSceneButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 9:
			Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_03", GameTextManager.GameTextType.dialogue, "Consultations are available every 8 hours, so you can get help on renos a few times a day."), TutorialDialogueSystem.Expression.HAPPY);
			// The tutorial canvas is raised to sorting order 3 from this step on; no later step in
			// this class sets it back.
			tutorialMainPanel.GetComponent<Canvas>().sortingOrder = 3;
			break;
		case 10:
			HideSpeak();
			// houseSceneButton is overwritten with the GetHelp button, so the renovation button
			// from step 7 is no longer held.
			houseSceneButton = GameUIScript.S.transform.Find("ToolsAndPlacement/Base/ToolsAndPlacement/Selection/GetHelp").GetComponent<Button>();
			tempV2.x = houseSceneButton.transform.position.x;
			tempV2.y = houseSceneButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			tempV2.x = houseSceneButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = houseSceneButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = houseSceneButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = houseSceneButton.GetComponent<RectTransform>().pivot;
			// Same overlay copy as the earlier tap steps, so the hidden button takes the GetHelp
			// button's size, scale, pivot and position.
			hiddenButton.GetComponent<RectTransform>().position = houseSceneButton.GetComponent<RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 11:
			HandTapIndicator.HideHandTapIcon();
			houseSceneButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 12:
			// GetChild(0) takes the first entry of the tech selection panel and its
			// Base/TechButton, so the tap targets whichever tech is listed first; an empty panel
			// makes GetChild fail.
			houseSceneButton = GameUIScript.S.transform.Find("ToolsAndPlacement/Base/ToolsAndPlacement/Selection/TechSelection/Panel").GetChild(0).Find("Base/TechButton").GetComponent<Button>();
			tempV2.x = houseSceneButton.transform.position.x;
			tempV2.y = houseSceneButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			tempV2.x = houseSceneButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = houseSceneButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = houseSceneButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = houseSceneButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = houseSceneButton.GetComponent<RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 13:
			HandTapIndicator.HideHandTapIcon();
			// Presses that first tech button.
			houseSceneButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 14:
			// Steps 14 and 15 are two lines of dialogue in a row with no tap between them.
			Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_04", GameTextManager.GameTextType.dialogue, "My favorite thing about consultations is that you can ask for skills even if you haven’t unlocked them yet!"), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 15:
			Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_05", GameTextManager.GameTextType.dialogue, "Your friends contribute their own design expertise by picking a color for the skill you requested."), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 16:
			HideSpeak();
			// Unlike the earlier tap steps, this one also shows a hint line, which step 17 hides
			// before pressing the card.
			ShowHint();
			SetHint(GameTextManager._instance.GetText("hint_ig_ms_consultation_00", GameTextManager.GameTextType.dialogue, "Choose a Material Card."));
			// GetChild(1) picks the second entry of the renovation selection panel as the material
			// card, so the panel needs at least two children.
			houseSceneButton = GameUIScript.S.transform.Find("ToolsAndPlacement/Base/ToolsAndPlacement/Selection/RenoSelection/Panel").GetChild(1).GetComponent<Button>();
			tempV2.x = houseSceneButton.transform.position.x;
			tempV2.y = houseSceneButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			tempV2.x = houseSceneButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = houseSceneButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = houseSceneButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = houseSceneButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = houseSceneButton.GetComponent<RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 17:
			HideHint();
			HandTapIndicator.HideHandTapIcon();
			houseSceneButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 18:
			// FakeConsultation is set to 1 before the consultation button is found and pressed in
			// step 19; step 25 deletes the key.
			PlayerPrefs.SetInt("FakeConsultation", 1);
			// The consultation button lies deep under the confirm button, so this path must match
			// the hierarchy exactly.
			houseSceneButton = GameUIScript.S.transform.Find("ToolsAndPlacement/Base/ToolsAndPlacement/Selection/RenoSelection/Panel/ConfirmButton/ConfirmButton/Base/ConfirmButton/Consultation/Base/Consultation").GetComponent<Button>();
			tempV2.x = houseSceneButton.transform.position.x;
			tempV2.y = houseSceneButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			tempV2.x = houseSceneButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = houseSceneButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = houseSceneButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = houseSceneButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = houseSceneButton.GetComponent<RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 19:
			HandTapIndicator.HideHandTapIcon();
			// Presses the consultation button found in step 18.
			houseSceneButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 20:
			Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_06", GameTextManager.GameTextType.dialogue, "Your timer starts once your friend finishes the consultation. For this job, I’ll be your friend and fulfill your consultation request!"), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 21:
			// Steps 20 and 21 only speak; step 22 hides the speech bubble before showing the
			// social hint.
			Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_07", GameTextManager.GameTextType.dialogue, "With Jo helping, you still have all of your contractors. Be generous with your friends' requests—helping them out gives skill points, too!"), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 22:
			HideSpeak();
			ShowHint();
			SetHint(GameTextManager._instance.GetText("tapSocialIcon", GameTextManager.GameTextType.dialogue, "Tap Social icon."));
			// The social button is an inspector field, so its position is read directly rather
			// than found by path.
			tempV2.x = socialButton.transform.position.x;
			tempV2.y = socialButton.transform.position.y;
			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			hiddenButton.ShowHandTapIcon();
			tempV2.x = socialButton.GetComponent<RectTransform>().rect.width;
			tempV2.y = socialButton.GetComponent<RectTransform>().rect.height;
			hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
			hiddenButton.GetComponent<RectTransform>().localScale = socialButton.GetComponent<RectTransform>().localScale;
			hiddenButton.GetComponent<RectTransform>().pivot = socialButton.GetComponent<RectTransform>().pivot;
			hiddenButton.GetComponent<RectTransform>().position = socialButton.GetComponent<RectTransform>().position;
			hiddenButtonLocator.isFollowingAnchor = false;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			break;
		case 23:
			HideHint();
			HandTapIndicator.HideHandTapIcon();
			// Opens the social screen through its own handlers after clearing the hint from step
			// 22.
			socialButton.onClick.Invoke();
			StartCoroutine(blockPanel.Freeze(1f));
			break;
		case 24:
			Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dialogue_ig_ms_consultation_08", GameTextManager.GameTextType.dialogue, "Finally, tap ‘Invite Friends’ and start collaborating. Or, close the menu to continue playing on your own. Good luck!"), TutorialDialogueSystem.Expression.HAPPY);
			break;
		case 25:
			HideSpeak();
			// Step 25 stops both locators following anchors, hides the hand and hidden icons,
			// deletes FakeConsultation, writes -1 to ConsultationTutorial2Done, reports completion
			// and closes the tutorial panel.
			HandTapIndicator.HideHandTapIcon();
			StartCoroutine(blockPanel.Freeze(1f));
			tapIconLocator.isFollowingAnchor = false;
			hiddenButtonLocator.isFollowingAnchor = false;
			HandTapIndicator.HideHandTapIcon();
			hiddenButton.HideHiddenIcon();
			PlayerPrefs.DeleteKey("FakeConsultation");
			PlayerPrefs.SetInt("ConsultationTutorial2Done", -1);
			AnalyticsManager.S.RegisterTutorialMilestoneComplete(MilestoneKeyString);
			tutorialMainPanel.SetActive(false);
			break;
		}
	}
}
