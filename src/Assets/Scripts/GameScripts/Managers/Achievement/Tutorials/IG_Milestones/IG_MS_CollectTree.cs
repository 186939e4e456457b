/*
 * Guides the player, only in the House scene, to tap the collectible tree, in four steps that
 * CheckProgress picks by currentStep. Step 0 speaks a line with a voice clip. Step 1 anchors the
 * hand icon and a hidden button to the tree and turns the block panel on. Step 2 removes them and
 * calls CollectSweatOnly on the tree's clone, and step 3 closes the panel and reports completion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IG_MS_CollectTree : InGameTutorialMilestone
{
	public TutorialBlockPanel blockPanel;

	public Button checklistButton;

	public TutorialHandTapIcon HandTapIndicator;

	public TutorialIconUIScript tapIconLocator;

	public TutorialHiddenButtonIcon hiddenButton;

	public TutorialButtonEvent hiddenButtonEvent;

	public TutorialIconUIScript hiddenButtonLocator;

	private GameObject tree;

	private string openHouseCurrencyAudioClipName = "44 Open House Currency";

	private void Awake()
	{
		MilestoneKeyString = "IG_MS_CollectTree";
	}

	public override void Init()
	{
		tutorialMainPanel.SetActive(true);
		blockPanel.currentMilestone = this;
		StartCoroutine(blockPanel.Freeze(1f));
	}

	public override bool CheckMilestoneStart()
	{
		// Starts only when the active scene is named House.
		if (SceneManager.GetActiveScene().name == "House") // house
		{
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
			AudioClip audioClip = null;
			ManagerScript.S.GetVoiceOver(openHouseCurrencyAudioClipName, out audioClip);
			Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Jo, GameTextManager._instance.GetText("openHouseCurrency", GameTextManager.GameTextType.dialogue, "Every open house has a Magnolia tree where you will find hearts and elbow grease. Visit new open houses regularly to collect more!"), TutorialDialogueSystem.Expression.HAPPY, audioClip);
			break;
		case 1:
			HideSpeak();
			ShowHint();
			SetHint(GameTextManager._instance.GetText("tapMagnoliaTooltip", GameTextManager.GameTextType.dialogue, "Tap Magnolia Tree"));
			tree = GameObject.Find("Collectible_Tree");
			HandTapIndicator.ShowHandTapIcon();
			// The hand icon follows the tree at an offset of (100, 200); the hidden button copies
			// the hand icon's rect and follows the tree at (100, 100).
			tempV2.x = 100f;
			tempV2.y = 200f;
			tapIconLocator.SetObj(tree, tempV2);
			tapIconLocator.isFollowingAnchor = true;
			hiddenButton.Mimic(HandTapIndicator.GetComponent<RectTransform>());
			hiddenButton.ShowHandTapIcon();
			tempV2.x = 100f;
			tempV2.y = 100f;
			hiddenButtonLocator.SetObj(tree, tempV2);
			hiddenButtonLocator.isFollowingAnchor = true;
			hiddenButtonEvent.currentMasterMilestone = this;
			hiddenButtonEvent.SetInteractable(true);
			blockPanel.On();
			break;
		case 2:
			blockPanel.Off();
			HideHint();
			tapIconLocator.isFollowingAnchor = false;
			hiddenButtonLocator.isFollowingAnchor = false;
			HandTapIndicator.HideHandTapIcon();
			hiddenButton.HideHiddenIcon();
			// This step looks for the name Unity gives an instantiated copy; if no active object
			// has it, Find returns null and the next line throws.
			tree = GameObject.Find("Collectible_Tree(Clone)");
			tree.transform.GetComponent<MagnoliaTreeOverworldCollectScript>().CollectSweatOnly();
			blockPanel.currentMilestone = this;
			StartCoroutine(blockPanel.Freeze(3f));
			break;
		case 3:
			tutorialMainPanel.SetActive(false);
			AnalyticsManager.S.RegisterTutorialMilestoneComplete(MilestoneKeyString);
			break;
		}
	}
}
