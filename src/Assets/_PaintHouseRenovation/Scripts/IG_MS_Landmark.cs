/*
 * Runs a step-by-step tutorial in the Neighborhood scene: collecting the landmark currency, the
 * tech and skill tree screens, the hearts landmark, the daily gift cards and two closing dialogue
 * lines. CheckMilestoneStart decides whether the milestone may begin, Init shows the tutorial
 * panel and starts a blockPanel freeze, and CheckProgress runs one switch case for each value of
 * currentStep. Most steps are one of three kinds: a dialogue line, a hint that points a hand icon
 * and an invisible hit area at a target, or a click step that hides the hint and acts on the game.
 * Some steps reuse objects found earlier: MagnoliaSilos is looked up in step 1 and reused in step
 * 5, and sponsorshipUI is looked up in step 16 and used through step 23, so the steps must run in
 * order.
 */
using UnityEngine;
using UnityEngine.UI;

using com.adjust.sdk;
using UnityEngine.SceneManagement;

/// <summary>
/// Each case below first sets up the block panel or the hidden button and then waits; this class
/// never changes currentStep itself.
/// </summary>
public class IG_MS_Landmark : InGameTutorialMilestone
{
    /// <summary>
    /// Shared with the block panel: several steps point blockPanel.currentMilestone at this
    /// milestone before starting a Freeze coroutine.
    /// </summary>
    public TutorialBlockPanel blockPanel;

    /// <summary>
    /// Screen-space buttons whose RectTransforms are copied onto the hidden hit area in steps 7, 10
    /// and 11.
    /// </summary>
    public GameObject skillTreeButton;
    public GameObject skillTreeBackButton;
    public GameObject backButton;

    /// <summary>
    /// Hand icon and its locator; the locator pins the hand to a scene object when
    /// isFollowingAnchor is true, while SetTapIconPosition places it directly for UI targets.
    /// </summary>
    public TutorialHandTapIcon HandTapIndicator;
    public TutorialIconUIScript HandTapLocator;

    /// <summary>
    /// Mirrored hand icon, used only for the skill tree back button in steps 10 and 11.
    /// </summary>
    public TutorialHandTapFlippedInversedIcon HandTapFlippedInversedIndicator;
    public TutorialIconUIScript HandTapFlippedInversedLocator;

    /// <summary>
    /// Invisible hit area over the current target; hiddenButtonEvent is handed this milestone and
    /// made interactable in every hint step.
    /// </summary>
    public TutorialHiddenButtonIcon hiddenButton;
    public TutorialButtonEvent hiddenButtonEvent;
    public TutorialIconUIScript hiddenButtonLocator;

    public GameObject heartsLandmarkBackButton;

    /// <summary>
    /// Set in step 16 and read in steps 17, 20 and 23, so those steps fail with a null reference if
    /// step 16 did not run first.
    /// </summary>
    private GameObject sponsorshipUI;
    private GameObject rewardCard;
    /// <summary>
    /// Assigned by GameObject.Find in step 1 and reused as the anchor in step 5; GameObject.Find
    /// returns null when no active object has that name.
    /// </summary>
    private GameObject MagnoliaSilos;

    // audio clip name
    private string collectSoftCurrencyAudioClipName = "46 Collect Soft Currency";
    /// <summary>
    /// Clip names passed to ManagerScript.S.GetVoiceOver; each must match a voice-over name exactly
    /// for a clip to come back.
    /// </summary>
    private string softCurrencyAudioClipName = "47 Soft Currency";
    private string skillTreeAudioClipName = "48 Skill Tree";
    private string abilitiesAudioClipName = "49 Abilities";
    private string storyProgressionAudioClipName = "50 Story Progression";
    private string storyFinaleAudioClipName = "51 Story Finale";


    /// <summary>
    /// Sets the key before any Start runs; step 23 also sends this key to analytics when the
    /// milestone completes.
    /// </summary>
    void Awake()
    {
        // note: after Start() function has run, the instance would change to itself, so this is for pre-start usage only
        MilestoneKeyString = "IG_MS_Landmark";

    }

    /// <summary>
    /// Makes the tutorial overlay visible and gives the block panel this milestone before starting
    /// its one-unit Freeze coroutine, so the panel knows which milestone it is holding.
    /// </summary>
    public override void Init()
    {
        // enbable ui
        tutorialMainPanel.SetActive(true);

        // Setting up BlockPanel to the MS
        blockPanel.currentMilestone = this;

        // setup block panel
        StartCoroutine(blockPanel.Freeze(1.0f));
    }

    /// <summary>
    /// Returns true only when all four conditions hold, in this order: the active scene is
    /// Neighborhood, the earlier milestone flag is 1, the neighborhood manager exists, and soft
    /// currency can be collected.
    /// </summary>
    public override bool CheckMilestoneStart()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a player who never set the flag fails
        // here; the && short-circuits, so IsSoftCurrencyCollectable is only called once S is known
        // to be non-null.
        if (SceneManager.GetActiveScene().name == "Neighborhood" && PlayerPrefs.GetInt("IG_MS_GoBackToNeighborhood") == 1 && NeighborhoodManagerScript.S != null && NeighborhoodManagerScript.S.IsSoftCurrencyCollectable())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called once for each step; the variable cs declared in case 0 belongs to the whole switch
    /// block, and each later case that uses it first assigns it through the out parameter of
    /// GetVoiceOver.
    /// </summary>
    protected override void CheckProgress()
    {
        // Logs the class name and step number in yellow to trace progress through the steps.
        Debug.Log(DebugInfo.ColorString("" + GetType().Name + " Step: " + currentStep, Color.yellow));

        // check if the condition has triggered for the next step
        switch (currentStep)
        {
            // A dialogue-only step; nothing is left interactable apart from the dialogue itself.
            case 0:
                // Get hidden landmark guidance
                AudioClip cs = null;
                // On return, cs holds whatever clip GetVoiceOver found under this name and is
                // passed straight to Speak.
                ManagerScript.S.GetVoiceOver(collectSoftCurrencyAudioClipName, out cs);
                Speak(
                    TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Chip,
                    GameTextManager._instance.GetText("collectSoftCurrency", GameTextManager.GameTextType.dialogue, "You used elbow grease on your first house. Get more by visiting the Magnolia Silos found in each city!"),
                    TutorialDialogueSystem.Expression.HAPPY,
                    cs
                );
                break;

            // The landmark is looked up here instead of being assigned as a field, because it is a
            // scene object.
            case 1:
                HideSpeak();

                // Find the actual landmark
                MagnoliaSilos = GameObject.Find("Market_Anchor");

                // Show hand
                HandTapIndicator.ShowHandTapIcon();
                // The hand sits at an offset of (100, 100) from the anchor while the hit area
                // below uses (0, 0), so the tap target stays on the landmark itself.
                tempV2.x = 100f;
                tempV2.y = 100f;
                HandTapLocator.SetObj(MagnoliaSilos, tempV2);
                HandTapLocator.isFollowingAnchor = true;
 
                // Show hit area
                hiddenButton.Mimic(HandTapIndicator.GetComponent<RectTransform>());
                hiddenButton.ShowHandTapIcon();
                tempV2.x = 0;
                tempV2.y = 0;
                hiddenButtonLocator.SetObj(MagnoliaSilos, tempV2);
                hiddenButtonLocator.isFollowingAnchor = true;
                hiddenButtonEvent.currentMasterMilestone = this;
                // With the event wired to this milestone and the panel on, the only thing the
                // player can tap is this hit area.
                hiddenButtonEvent.SetInteractable(true);

                blockPanel.On();

                break;

            // Follows the landmark tap: both locators stop tracking the anchor before the icons
            // are hidden.
            case 2:
                // Button was clicked
                blockPanel.Off();
                HandTapLocator.isFollowingAnchor = false;
                hiddenButtonLocator.isFollowingAnchor = false;

                // Hide hand and wait
                HandTapIndicator.HideHandTapIcon();
                hiddenButton.HideHiddenIcon();
                NeighborhoodManagerScript.S.ForceGetSweat();//force get sweat so the animation will be run
                blockPanel.currentMilestone = this;

                // Uses a Freeze argument of 3.0 instead of the 1.0 used elsewhere, giving the
                // collection animation started above longer to play.
                StartCoroutine(blockPanel.Freeze(3.0f));
               
                break;

            case 3:
                // sweat from landmark
                ManagerScript.S.GetVoiceOver(softCurrencyAudioClipName, out cs);
                Speak(
                    TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("softCurrency", GameTextManager.GameTextType.dialogue, "Just make sure you have enough elbow grease for every job. Plus, unlocking new cities increases your elbow grease collection!"),
                    TutorialDialogueSystem.Expression.HAPPY,
                    cs
                );
                break;

            case 4:
                // tech tree
                ManagerScript.S.GetVoiceOver(skillTreeAudioClipName, out cs);
                Speak(
                    TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Chip,
                    GameTextManager._instance.GetText("skillTree", GameTextManager.GameTextType.dialogue, "Visit the Magnolia Silos in each city to check elbow grease collection as well as skill tree progression."),
                    TutorialDialogueSystem.Expression.HAPPY,
                    cs
                );
                break;

            // Repeats the hint from step 1 on MagnoliaSilos, which must still hold the object
            // found there.
            case 5:
                HideSpeak();

                // Show hand
                HandTapIndicator.ShowHandTapIcon();
                tempV2.x = 100f;
                tempV2.y = 100f;
                HandTapLocator.SetObj(MagnoliaSilos, tempV2);
                HandTapLocator.isFollowingAnchor = true;

                // Show hit area
                hiddenButton.Mimic(HandTapIndicator.GetComponent<RectTransform>());
                hiddenButton.ShowHandTapIcon();
                tempV2.x = 0;
                tempV2.y = 0;
                hiddenButtonLocator.SetObj(MagnoliaSilos, tempV2);
                hiddenButtonLocator.isFollowingAnchor = true;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);

                blockPanel.On();

                break;

            // Closes the neighborhood interaction and the menu, then opens the tech tree, in that
            // order, before freezing.
            case 6:
                // Button was clicked
                blockPanel.Off();
                HandTapLocator.isFollowingAnchor = false;
                hiddenButtonLocator.isFollowingAnchor = false;

                // Hide hand, close this menu, open skill tree menu and wait
                HandTapIndicator.HideHandTapIcon();
                hiddenButton.HideHiddenIcon();
                NeighborhoodManagerScript.S.Cancel();
                ManagerUIScript.S.ToggleMenu();

                ManagerUIScript.S.ToggleTechTree();
                blockPanel.currentMilestone = this;
                StartCoroutine(blockPanel.Freeze(1.0f));
                break;

            // UI targets are placed by world position rather than by locator, so z is dropped and
            // only x and y are copied into tempV2.
            case 7:
                // Find the Skill Tree Button
                HandTapIndicator.ShowHandTapIcon();
                tempV2.x = skillTreeButton.transform.position.x;
                tempV2.y = skillTreeButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();

                hiddenButton.ShowHandTapIcon();
                // Copies size, scale and pivot before position: a RectTransform's position is
                // where its pivot sits, so matching the pivot first makes the hit area cover the
                // same rectangle as the skill tree button.
                tempV2.x = skillTreeButton.GetComponent<RectTransform>().rect.width;
                tempV2.y = skillTreeButton.GetComponent<RectTransform>().rect.height;
                hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
                hiddenButton.GetComponent<RectTransform>().localScale = skillTreeButton.GetComponent<RectTransform>().localScale;
                hiddenButton.GetComponent<RectTransform>().pivot = skillTreeButton.GetComponent<RectTransform>().pivot;
                hiddenButton.GetComponent<RectTransform>().position = skillTreeButton.GetComponent<RectTransform>().position;
                // Left off because this hit area is placed by copying a RectTransform, not by
                // following a scene anchor.
                hiddenButtonLocator.isFollowingAnchor = false;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);
                blockPanel.On();

                break;

            case 8:
                // Open the skill tree
                blockPanel.Off();
                HandTapLocator.isFollowingAnchor = false;
                hiddenButtonLocator.isFollowingAnchor = false;

                // Hide hand, open the skill tree and wait
                HandTapIndicator.HideHandTapIcon();
                hiddenButton.HideHiddenIcon();
                // Opens the skill tree from code, which stands in for the tap the player made on
                // the hidden button.
                ManagerUIScript.S.ToggleSkillTree(true);
                blockPanel.currentMilestone = this;

                StartCoroutine(blockPanel.Freeze(1.0f));

                break;

            case 9:
                ManagerScript.S.GetVoiceOver(abilitiesAudioClipName, out cs);
                Speak(
                    TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("abilities", GameTextManager.GameTextType.dialogue, "You may still be a beginner, but you'll learn new abilities in construction and staging quickly!"),
                    TutorialDialogueSystem.Expression.HAPPY,
                    cs
                );
                break;

            // Points at the skill tree back button using the mirrored hand icon, with the hit area
            // copied from that button's rect in the same way as step 7.
            case 10:
                HideSpeak();

                // Find the Skill Tree Back Button
                tempV2.x = skillTreeBackButton.transform.position.x;
                tempV2.y = skillTreeBackButton.transform.position.y;
                HandTapFlippedInversedIndicator.SetTapIconPosition(tempV2);
                HandTapFlippedInversedIndicator.ShowHandTapIcon();

                hiddenButton.ShowHandTapIcon();
                tempV2.x = skillTreeBackButton.GetComponent<RectTransform>().rect.width;
                tempV2.y = skillTreeBackButton.GetComponent<RectTransform>().rect.height;
                hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
                hiddenButton.GetComponent<RectTransform>().localScale = skillTreeBackButton.GetComponent<RectTransform>().localScale;
                hiddenButton.GetComponent<RectTransform>().pivot = skillTreeBackButton.GetComponent<RectTransform>().pivot;
                hiddenButton.GetComponent<RectTransform>().position = skillTreeBackButton.GetComponent<RectTransform>().position;
                hiddenButtonLocator.isFollowingAnchor = false;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);

                break;

            // Closes the skill tree, swaps the mirrored hand for the normal one and points at the
            // main back button.
            case 11:
                // back out of skill tree
                ManagerUIScript.S.ToggleSkillTree(false);

                HandTapFlippedInversedIndicator.HideHandTapIcon();

                // Find the Back Button
                tempV2.x = backButton.transform.position.x;
                tempV2.y = backButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();

                hiddenButton.ShowHandTapIcon();
                tempV2.x = backButton.GetComponent<RectTransform>().rect.width;
                tempV2.y = backButton.GetComponent<RectTransform>().rect.height;
                hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
                hiddenButton.GetComponent<RectTransform>().localScale = backButton.GetComponent<RectTransform>().localScale;
                hiddenButton.GetComponent<RectTransform>().pivot = backButton.GetComponent<RectTransform>().pivot;
                hiddenButton.GetComponent<RectTransform>().position = backButton.GetComponent<RectTransform>().position;
                hiddenButtonLocator.isFollowingAnchor = false;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);
                blockPanel.On();

                break;
            case 12:
                // Back button was clicked
                blockPanel.Off();
                HandTapLocator.isFollowingAnchor = false;
                hiddenButtonLocator.isFollowingAnchor = false;

                // Hide hand, close this menu, check the close building button
                HandTapIndicator.HideHandTapIcon();
                hiddenButton.HideHiddenIcon();
                // GetComponentInParent searches the back button object and then its ancestors for
                // a Button, and Invoke runs its onClick listeners as if the player had tapped it.
                backButton.GetComponentInParent<Button>().onClick.Invoke();

                StartCoroutine(blockPanel.Freeze(1.0f));

                break;

            // Moves the camera to the hearts landmark before the line is spoken; the null clip
            // means this line has no voice-over.
            case 13:
                // Heart Landmark
                NeighborhoodManagerScript.S.FlyToHouse(NeighborhoodManagerScript.S.HeartsLandmark.transform.position);
                Speak(
                    TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Chip,
                    GameTextManager._instance.GetText("heartsLandmarkIntro", GameTextManager.GameTextType.dialogue, "Visiting this landmark in each city also gifts you valuable hearts so you can hire contractors and accelerate those renos!"),
                    TutorialDialogueSystem.Expression.SERIOUS_FUN,
                    null
                );
                break;

            // Same hint pattern as steps 1 and 5, but anchored to the hearts landmark held by the
            // neighborhood manager.
            case 14:
                HideSpeak();

                // Show hand
                HandTapIndicator.ShowHandTapIcon();
                tempV2.x = 100f;
                tempV2.y = 100f;
                HandTapLocator.SetObj(NeighborhoodManagerScript.S.HeartsLandmark, tempV2);
                HandTapLocator.isFollowingAnchor = true;

                // Show hit area
                hiddenButton.Mimic(HandTapIndicator.GetComponent<RectTransform>());
                hiddenButton.ShowHandTapIcon();
                tempV2.x = 0;
                tempV2.y = 0;
                hiddenButtonLocator.SetObj(NeighborhoodManagerScript.S.HeartsLandmark, tempV2);
                hiddenButtonLocator.isFollowingAnchor = true;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);

                blockPanel.On();

                break;

            case 15:
                // Button was clicked
                blockPanel.Off();
                HandTapLocator.isFollowingAnchor = false;
                hiddenButtonLocator.isFollowingAnchor = false;

                // Hide hand, close this menu, open landmark menu and wait
                HandTapIndicator.HideHandTapIcon();
                hiddenButton.HideHiddenIcon();
                // Cancels the current neighborhood interaction first, then shows the hearts
                // landmark UI with the argument false.
                NeighborhoodManagerScript.S.Cancel();
                NeighborhoodManagerScript.S.HideHeartsLandmarkUI(false);
                blockPanel.currentMilestone = this;
                StartCoroutine(blockPanel.Freeze(1.0f));

                break;

            // The sponsorship canvas is given sorting order -1 while the tutorial runs; step 23
            // sets it back to 0.
            case 16:
                // Get pass landmark guidance and load the sponsorship ui
                sponsorshipUI = GameObject.Find("SponsorshipLandmark");
                sponsorshipUI.transform.parent.GetComponent<Canvas>().sortingOrder = -1;
                Speak(
                    TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("giftBox", GameTextManager.GameTextType.dialogue, "Open the gift box every day to collect your daily reward."),
                    TutorialDialogueSystem.Expression.SERIOUS_FUN,
                    null
                );
                break;
            case 17:
                HideSpeak();

                // Go through every card and find one that is ready
                HandTapIndicator.ShowHandTapIcon();
                // Starts at 0, so if no gift is ready the hand points at the first card; for
                // example, if only the third gift is ready the loop stops with index 2.
                int dailyCardIndex = 0;
                for (int i = 0; i < ManagerScript.S.CurrentDailyGifts.Length; i++)
                {
                    // The first ready gift wins, and break stops the search there.
                    if (ManagerScript.S.CurrentDailyGifts[i].state == DailyGift.DailyGiftState.ready)
                    {
                        dailyCardIndex = i;
                        break;
                    }
                }
                // Fanfares are turned off for the tutorial's card open and turned back on in step
                // 23.
                sponsorshipUI.GetComponent<SponsorshipLandmarkUIScript>().ShowFanfares = false;
                // Show hand
                rewardCard = sponsorshipUI.GetComponent<SponsorshipLandmarkUIScript>().rewardCards[dailyCardIndex];
                tempV2.x = rewardCard.transform.position.x;
                tempV2.y = rewardCard.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();

                // Show hit area
                hiddenButton.ShowHandTapIcon();
                tempV2.x = rewardCard.GetComponent<RectTransform>().rect.width;
                tempV2.y = rewardCard.GetComponent<RectTransform>().rect.height;
                hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
                hiddenButton.GetComponent<RectTransform>().localScale = rewardCard.GetComponent<RectTransform>().localScale;
                hiddenButton.GetComponent<RectTransform>().pivot = rewardCard.GetComponent<RectTransform>().pivot;
                hiddenButton.GetComponent<RectTransform>().position = rewardCard.GetComponent<RectTransform>().position;
                hiddenButtonLocator.isFollowingAnchor = false;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);
                blockPanel.On();

                break;

            // Opens the chosen card through its own Button listeners, then speaks over the result.
            case 18:
                // Open card
                blockPanel.Off();

                HandTapIndicator.HideHandTapIcon();
                rewardCard.GetComponent<Button>().onClick.Invoke();

                // weekly card
                Speak(
                    TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Chip,
                    GameTextManager._instance.GetText("dailyWithWeeklyBonus", GameTextManager.GameTextType.dialogue, "If you visit every day of the week in a row, you also get a weekly bonus in hearts!"),
                    TutorialDialogueSystem.Expression.SERIOUS_FUN,
                    null
                );
                break;

            // Dialogue only; the next step then points at the menu's close button.
            case 19:
                // get pass
                Speak(
                    TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("incentiveWithoutWeeklyBonus", GameTextManager.GameTextType.dialogue, "Even if you miss a day, the amount you collect still climbs as you unlock more cities!"),
                    TutorialDialogueSystem.Expression.SERIOUS_FUN,
                    null
                );
                break;

            case 20:
                HideSpeak();

                // Close the Menu
                GameObject closeButton = sponsorshipUI.transform.Find("SponsorshipLandmarkAnimUIObject/Base/Background/Cancel").gameObject;

                tempV2.x = closeButton.transform.position.x;
                tempV2.y = closeButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();

                hiddenButton.ShowHandTapIcon();
                tempV2.x = closeButton.GetComponent<RectTransform>().rect.width;
                tempV2.y = closeButton.GetComponent<RectTransform>().rect.height;
                hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
                hiddenButton.GetComponent<RectTransform>().localScale = closeButton.GetComponent<RectTransform>().localScale;
                hiddenButton.GetComponent<RectTransform>().pivot = closeButton.GetComponent<RectTransform>().pivot;
                hiddenButton.GetComponent<RectTransform>().position = closeButton.GetComponent<RectTransform>().position;
                hiddenButtonLocator.isFollowingAnchor = false;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);
                blockPanel.On();

                break;

            // Turns the block panel off and hides the hand, then cancels the neighborhood
            // interaction to close the sponsorship menu before the story dialogue.
            case 21:
                // close the ui, and talk about story progression
                blockPanel.Off();
                HandTapIndicator.HideHandTapIcon();

                NeighborhoodManagerScript.S.Cancel();
                ManagerScript.S.GetVoiceOver(storyProgressionAudioClipName, out cs);
                Speak(
                    TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("storyProgression", GameTextManager.GameTextType.dialogue, "Now that you know the basics to play our game, you can venture out and find new House Flips on your own."),
                    TutorialDialogueSystem.Expression.HAPPY,
                    cs
                );
                // Marks in the log that this step ran.
                Debug.Log(DebugInfo.ColorString("21a", DebugInfo.Greenish));
                break;

            // Records completion of the second tutorial with the analytics manager, then builds an
            // AdjustEvent, updates user data with all flags false and all counts zero, and sends
            // the event.
            case 22:
                ManagerScript.S.GetVoiceOver(storyFinaleAudioClipName, out cs);
                Speak(
                    TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("storyFinale", GameTextManager.GameTextType.dialogue, "You're not alone! While you've finished our in-game tutorial, we'll still check in when you unlock new cities and skills. Your next House Flip is waiting—go get 'em!"),
                    TutorialDialogueSystem.Expression.HAPPY,
                    cs
                );
                AnalyticsManager.S.RegisterTutorial2Complete();
                // adjust - Daily Tutorial 2
                AdjustEvent adjustEventTutorial2 = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
                ManagerScript.S.UpdateUserData(false, false, false, false, 0, 0, 0);
                Adjust.trackEvent(adjustEventTutorial2);

                break;

            // Closes the dialogue and the overlay and reports this milestone's key to analytics.
            case 23:
                // Clear up the UI
                HideSpeak();

                // disable tutorial ui
                tutorialMainPanel.SetActive(false);

                // Register analytics for the milestone
                AnalyticsManager.S.RegisterTutorialMilestoneComplete(MilestoneKeyString);
                // Restores the two sponsorship settings changed in steps 16 and 17, so the daily
                // gift screen shows fanfares again and returns to its usual canvas order.
                sponsorshipUI.GetComponent<SponsorshipLandmarkUIScript>().ShowFanfares = true;
                sponsorshipUI.transform.parent.GetComponent<Canvas>().sortingOrder = 0;
                // Any currentStep above 23 matches no case, so CheckProgress then only writes the
                // log line.
                break;
        }
    }
}
