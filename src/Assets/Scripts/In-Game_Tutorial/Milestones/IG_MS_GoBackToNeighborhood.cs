/*
 * Runs a short tutorial that, once the active scene is "House", has Chip speak a voiced line and
 * then guides the player to the button that leads back out to the neighborhood. CheckProgress
 * performs the actions for currentStep. Step 1 places a flipped hand icon and a hidden overlay
 * button over the target so the tap is captured. Step 2 clicks the real navigation button itself,
 * then freezes the block panel for two seconds. Step 3 hides the tutorial panel and records
 * completion in analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IG_MS_GoBackToNeighborhood : InGameTutorialMilestone
{
    public TutorialBlockPanel blockPanel;

    GameObject backButton;

    public TutorialHandTapFlippedIcon HandTapFlippedIndicator;
    public TutorialIconUIScript HandTapFlippedLocator;

    public TutorialHiddenButtonIcon hiddenButton;
    public TutorialButtonEvent hiddenButtonEvent;
    public TutorialIconUIScript hiddenButtonLocator;

    GameObject tree;

    /// <summary>
    /// This name is passed to ManagerScript.S.GetVoiceOver to look up the clip that step 0 plays
    /// with the dialogue.
    /// </summary>
    string backToCityAudioClipName = "45 Back to City";

    private void Awake()
    {
        MilestoneKeyString = "IG_MS_GoBackToNeighborhood";
    }

    public override void Init()
    {
        tutorialMainPanel.SetActive(true);
        blockPanel.currentMilestone = this;
        StartCoroutine(blockPanel.Freeze(1f));
    }

    public override bool CheckMilestoneStart()
    {
        // Matches the scene name exactly, so the milestone starts in the "House" scene and nowhere
        // else.
        if (SceneManager.GetActiveScene().name == "House")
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
                AudioClip backToCityAudioClip = null;
                ManagerScript.S.GetVoiceOver(backToCityAudioClipName, out backToCityAudioClip);

                Speak(
                    TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("backToCity", GameTextManager.GameTextType.dialogue, "Don't forget that you need elbow grease for renos, too. Let's show our friend how to collect more at the Magnolia Silos."),
                    TutorialDialogueSystem.Expression.SERIOUS_FUN,
                    backToCityAudioClip);
                break;
            case 1:
                HideSpeak();
                // Requires an active object at this path. The object two levels above it is used
                // as the anchor for the icon and the overlay.
                backButton = GameObject.Find("ViewButton/Base/ViewButton").transform.parent.parent.gameObject;
                tempV2.x = backButton.transform.position.x;
                tempV2.y = backButton.transform.position.y;
                HandTapFlippedIndicator.SetTapIconPosition(tempV2);
                HandTapFlippedIndicator.ShowHandTapIcon();
                HandTapFlippedLocator.isFollowingAnchor = false;

                hiddenButton.ShowHandTapIcon();
                // Mimic copies the button's RectTransform settings, and the next line then sets
                // the world position explicitly so the overlay sits on the button.
                hiddenButton.Mimic(backButton.GetComponent<RectTransform>());
                hiddenButton.GetComponent<RectTransform>().position = backButton.GetComponent<RectTransform>().position;
                hiddenButtonLocator.isFollowingAnchor = false;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);

                blockPanel.On();
                break;
            case 2:
                // The lookup is redone here through a different object name, and the Button found
                // on it or above it is the one whose click is invoked.
                backButton = GameObject.Find("ExteriorToNeighborhood").transform.parent.parent.gameObject;

                // The block panel is switched off before the click, and this milestone is
                // registered with it again before the two-second freeze that follows.
                blockPanel.Off();
                HandTapFlippedLocator.isFollowingAnchor = false;
                hiddenButtonLocator.isFollowingAnchor = false;
                HandTapFlippedIndicator.HideHandTapIcon();
                hiddenButton.HideHiddenIcon();
                backButton.GetComponentInParent<Button>().onClick.Invoke();

                blockPanel.currentMilestone = this;
                StartCoroutine(blockPanel.Freeze(2f));
                break;
            case 3:
                tutorialMainPanel.SetActive(false);
                AnalyticsManager.S.RegisterTutorialMilestoneComplete(MilestoneKeyString);
                break;
        }
    }
}
