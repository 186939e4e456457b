/*
 * Runs a scripted sequence of tutorial screens: an achievement fanfare, claiming a reward, opening
 * the store, buying a worker, and then a run of closing dialogue. CheckProgress switches on the
 * inherited currentStep, and each case sets up one screen state. A case either advances itself
 * through IncreaseStep inside an animation callback, or hands this milestone to a button event or
 * the block panel, which then moves the sequence on. Init shows the fanfare with the hand icon
 * over its continue button, and step 0 removes it. Every hand-icon placement writes through the
 * inherited scratch vector tempV2.
 */
using UnityEngine;
using UnityEngine.UI;
using com.adjust.sdk;

public class MS_Achievement : TutorialMilestone
{
    [Header("Milestone 0")]
    public TutorialHandTapIcon handTapIcon;
    public TutorialIconUIScript handTapIconLocator;
    public TutorialHandTapFlippedIcon handTapFlippedIcon;
    public TutorialIconUIScript handTapFlippedIconLocator;
    public HFAnimUIObjectScript achievementFanfare;
    public TutorialButtonEvent achievementContinueButton;
    public TutorialBlockPanel blockPanel;

    [Header("Milestone 1")]
    public TutorialButtonEvent achievementIconButtonEvent;
    public HFAnimUIObjectScript achievementIconAnimObject;

    [Header("Milestone 2")]
    public HFAnimUIObjectScript OptionPanelAnimObject;
    public HFAnimUIObjectScript optionTapAnimObject;
    public HFAnimUIObjectScript achievementTapAnimObject;
    public TutorialButtonEvent achievementTapButtonEvent;
    [Space(10)]
    public GameObject optionPanel;
    public GameObject AchievementPanel;

    [Header("Milestone 3")]
    [Space(10)]
    public TutorialButtonEvent addBloodButton;

    [Header("Milestone 4")]
    [Space(10)]
    public TutorialHUDManager currencyBar;

    [Header("Milestone 5")]
    [Space(10)]
    public HFAnimUIObjectScript marketButtonAnimObject;
    public TutorialButtonEvent marketButtonEvent;
    public TutorialButtonEvent marketCloseButtonEvent;

    [Header("Milestone 6")]
    [Space(10)]
    public GameObject Store;

    [Header("Milestone 7")]
    [Space(10)]
    public TutorialButtonEvent workButtonEvent;

    [Header("Milestone 8")]
    [Space(10)]
    public GameObject BuyPopUp;
    public TutorialButtonEvent ConfirmBuyWorker;
    public GameObject storeVignette;

    [Header("Timeline VO")]
    [Space(10)]
    public AudioClip   hardCurrencyVO;
    public AudioClip   storeAndWorkersVO;
    public AudioClip   workerIntroVO;
    public AudioClip   complimentVO;
    public AudioClip   chipCommentVO;
    public AudioClip   joCommentVO;
    public AudioClip   firstHouseVO;
    public AudioClip   wacoTexasVO;
    public AudioClip   loadingMessageVO;
    public AudioClip   loadingMessage1VO;
    public AudioClip   loadingStartVO;

    /// <summary>
    /// Called once per step value. Only case 3 calls IncreaseStep itself; every other case leaves
    /// the next step to a component that was given this milestone, or to the dialogue flow.
    /// </summary>
    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString(this.GetType().Name + " Step: " + currentStep, Color.yellow));

        switch (currentStep)
        {
            case 0:
                // Step 0 hides the hand that Init placed over the continue button before the
                // fanfare plays its exit.
                handTapIcon.HideHandTapIcon();

                achievementFanfare.PlayObjectDisappearAnim(() => {
                    // The block panel is pointed at this milestone before the freeze starts, and
                    // only after the fanfare's disappear animation has ended. The Freeze coroutine
                    // runs on this component, not on the fanfare, because the fanfare is
                    // deactivated on the next line.
                    blockPanel.currentMilestone = this;
                    StartCoroutine(blockPanel.Freeze(0.5f));
                    achievementFanfare.gameObject.SetActive(false);
                }, 3);

                break;
            case 1:
                // The dialogue line is looked up by key, with the literal text and a voice clip
                // passed alongside. Step 1 only speaks and has no tap target of its own.
                Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Jo, GameTextManager._instance.GetText("hardCurrency", GameTextManager.GameTextType.dialogue, "Keep track of your achievements and make sure you collect your hearts rewards as you unlock more!"), TutorialDialogueSystem.Expression.HAPPY, hardCurrencyVO);

                break;
            case 2:
                HideSpeak();
                // The icon is activated before its appear animation. Its button only becomes
                // interactable in the callback, so taps during the animation do nothing.
                achievementIconAnimObject.gameObject.SetActive(true);
                achievementIconAnimObject.PlayObjectAppearAnim(() => {
                    SetHint(GameTextManager._instance.GetText("tapAchievementsTooltip",
                        GameTextManager.GameTextType.dialogue, "Tap Achievements icon."));
                    ShowHint();
                    // Only x and y of the world position are copied into tempV2, so any z is
                    // dropped before the hand icon is placed.
                    tempV2.x = achievementIconButtonEvent.transform.position.x;
                    tempV2.y = achievementIconButtonEvent.transform.position.y;
                    handTapIcon.SetTapIconPosition(tempV2);
                    handTapIcon.ShowHandTapIcon();
                    // The milestone is assigned before the button is made interactable, so the
                    // first possible tap already reports to this milestone.
                    achievementIconButtonEvent.currentMasterMilestone = this;
                    achievementIconButtonEvent.SetInteractable(true);
                }, 3);

                break;
            case 3:
                // The option panel is switched off and the achievement panel on before the shared
                // panel animates in.
                optionPanel.SetActive(false);
                AchievementPanel.SetActive(true);

                handTapIcon.HideHandTapIcon();

                OptionPanelAnimObject.gameObject.SetActive(true);
                // The animations form a chain. The option tap scales up, then the panel appears,
                // then the option tap scales down while the achievement tap scales up. Only when
                // that last scale-up finishes does the step move to 4, so step 4 never starts
                // mid-animation.
                optionTapAnimObject.PlayScaleUpAnimation(() => { }, 0);
                OptionPanelAnimObject.PlayObjectAppearAnim(() => {
                    optionTapAnimObject.PlayScaleDownAnimation(() => { }, 0);
                    achievementTapAnimObject.PlayScaleUpAnimation(() => {
                        IncreaseStep();
                    }, 0);
                }, 3);

                break;
            case 4:
                handTapIcon.HideHandTapIcon();
                SetHint(GameTextManager._instance.GetText("tapClaimTooltip", GameTextManager.GameTextType.dialogue, "Tap Claim button"));
                tempV2.x = addBloodButton.transform.position.x;
                tempV2.y = addBloodButton.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();
                // The claim button is made interactable before the milestone is assigned. Both
                // happen in this same call, so no frame passes between them.
                addBloodButton.SetInteractable(true);
                addBloodButton.currentMasterMilestone = this;
                break;
            case 5:
                HideHint();
                RectTransform rectt = addBloodButton.gameObject.GetComponent<RectTransform>();
                // The button's rect centre is converted to world space and then divided by the
                // canvas scale factor. For example, a centre at world point (540, 960) with
                // scaleFactor 2 spawns the particles at (270, 480).
                Vector3 screenPositionn = rectt.TransformPoint(rectt.rect.center) / UIParticleManager.S.canvas.scaleFactor;
                UIParticleManager.S.SpawnParticle(UIParticleManager.PARTICLE_TYPE.BLOOD, screenPositionn, 5);

                handTapIcon.HideHandTapIcon();
                OptionPanelAnimObject.PlayObjectDisappearAnim(() => {
                    // The reduce call here gets a negative amount, -250. Step 10 later calls the
                    // HUD singleton's ReduceBlood with +250, so the two amounts are paired with
                    // opposite signs.
                    currencyBar.ReduceBlood(-250);
                    StartCoroutine(blockPanel.Freeze(1));
                    OptionPanelAnimObject.gameObject.SetActive(false);
                }, 3);
                
                break;
            case 6:
                Speak(TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Chip,
                    GameTextManager._instance.GetText("storeAndWorkers", GameTextManager.GameTextType.dialogue, "You now have enough hearts to add a new contractor to your crew. Check out the store!"),
                    TutorialDialogueSystem.Expression.HAPPY, storeAndWorkersVO);

                // The HUD is brought to the front, and the worker bar is shown while the dialogue
                // about buying a worker plays. Step 7 sends the HUD back with BackToTheOrigin.
                TutorialHUDManager.S.ShowInTheFront();
                TutorialHUDManager.S.ShowWorkerBar();

                break;
            case 7:
                HideSpeak();
                marketButtonAnimObject.gameObject.SetActive(true);
                marketButtonAnimObject.PlayObjectAppearAnim(() =>
                {
                    SetHint(GameTextManager._instance.GetText("tapStoreTooltip",
                        GameTextManager.GameTextType.dialogue, "Tap Store icon."));
                    ShowHint();
                    // The HUD is returned only after the store button has finished appearing, so
                    // the store button is not hidden behind it.
                    TutorialHUDManager.S.BackToTheOrigin();
                    marketButtonEvent.currentMasterMilestone = this;
                    marketButtonEvent.SetInteractable(true);

                    tempV2.x = marketButtonEvent.transform.position.x;
                    tempV2.y = marketButtonEvent.transform.position.y;
                    handTapFlippedIcon.SetTapIconPosition(tempV2);
                    handTapFlippedIcon.ShowHandTapIcon();

                    // The angle is -360 + 130 = -230 degrees about z. This is the same rotation as
                    // 130 degrees, which tilts the flipped hand toward the store button.
                    handTapFlippedIcon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, ((-360) + 130)));
                }, 3);

                break;
            case 8:
                // The flipped hand keeps its rotation between uses, so it is reset to zero before
                // being hidden.
                handTapFlippedIcon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                handTapFlippedIcon.HideHandTapIcon();
                TutorialAudioManager.S.PlayStoreOpenClip();
                HideHint();
                // The market button is swapped for the close button while the store is open. Step
                // 10 swaps them back.
                marketButtonEvent.gameObject.SetActive(false);
                marketCloseButtonEvent.gameObject.SetActive(true);
                Store.SetActive(true);
                TutorialHUDManager.S.ShowInTheFront();

                tempV2.x = workButtonEvent.transform.position.x;
                tempV2.y = workButtonEvent.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();
                // Here the work button only receives this milestone; unlike the other buttons, it
                // is not made interactable in this step.
                workButtonEvent.currentMasterMilestone = this;

                break;
            case 9:
                handTapIcon.HideHandTapIcon();
                BuyPopUp.gameObject.SetActive(true);
                storeVignette.SetActive(true);
                BuyPopUp.SetActive(true);
                SetHint(GameTextManager._instance.GetText("hint_ms_achievement_03", GameTextManager.GameTextType.dialogue, "Tap Yes button."));
                ConfirmBuyWorker.currentMasterMilestone = this;
                ConfirmBuyWorker.SetInteractable(true);

                tempV2.x = ConfirmBuyWorker.transform.position.x;
                tempV2.y = ConfirmBuyWorker.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();
                break;
            case 10:
                BuyPopUp.SetActive(false);
                HideHint();

                handTapIcon.HideHandTapIcon();

                // The HUD singleton receives -1 for workers and +250 for blood.
                TutorialHUDManager.S.ReduceWorker(-1);
                TutorialHUDManager.S.ReduceBlood(250);
                storeVignette.SetActive(false);
                marketButtonEvent.gameObject.SetActive(true);
                marketCloseButtonEvent.gameObject.SetActive(false);

                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("workerIntro", GameTextManager.GameTextType.dialogue, "With each new contractor, you're able to do more renovations and can collect more elbow grease, which means even more House Flips!"), TutorialDialogueSystem.Expression.HAPPY, workerIntroVO);

                break;
            case 11:
                // This closes the store and undoes the ShowInTheFront from step 8, before the
                // final run of dialogue in steps 11 to 14.
                Store.SetActive(false);
                TutorialHUDManager.S.BackToTheOrigin();
                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("compliment", GameTextManager.GameTextType.dialogue, "It takes someone with grit to be good at a House Flip! And I think you've got natural talent."), TutorialDialogueSystem.Expression.HAPPY, complimentVO);

                break;
            case 12:
                Speak(TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("chipComment", GameTextManager.GameTextType.dialogue, "That's what I like to see! Great job with your first House Flip!"), TutorialDialogueSystem.Expression.SERIOUS_FUN, chipCommentVO);

                break;
            case 13:
                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("wacoTexas", GameTextManager.GameTextType.dialogue, "It's a promising beginning to becoming a renovation expert! Let's check out our first neighborhood in Waco, Texas."), TutorialDialogueSystem.Expression.HAPPY, wacoTexasVO);

                break;
            case 14:
                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("loadingStart", GameTextManager.GameTextType.dialogue, "Please be patient as we load up the rest of our game. We hope you enjoy exploring the world of home renovation in House Flip!"), TutorialDialogueSystem.Expression.HAPPY, loadingStartVO);
              
                break;
            case 15:
                // The last step sends a single analytics event through the Adjust SDK, using the
                // token string as written, and then hides the dialogue.
                AdjustEvent adjustEvent = new AdjustEvent ("ADJUST_EVENT_TOKEN");
                Adjust.trackEvent (adjustEvent);
            HideSpeak();

                break;
        }
    }

    public override void Init()
    {
        // The continue button gets this milestone before the fanfare appears. The hand is placed
        // over it only when the appear animation ends. The store vignette starts hidden and is
        // first shown in step 9.
        achievementContinueButton.currentMasterMilestone = this;
        achievementFanfare.gameObject.SetActive(true);
        achievementFanfare.PlayObjectAppearAnim(() => {
            tempV2.x = achievementContinueButton.transform.position.x;
            tempV2.y = achievementContinueButton.transform.position.y;
            handTapIcon.SetTapIconPosition(tempV2);
            handTapIcon.ShowHandTapIcon();
        }, 3);
        storeVignette.SetActive(false);
    }
}
