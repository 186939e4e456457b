/*
 * Drives the staging part of the tutorial as a step machine: CheckProgress switches on
 * currentStep, and each case sets up one prompt, such as a hand icon over a button, a hint or a
 * spoken line. Each case also hands this milestone to the button, block panel or time hover
 * involved, as their current milestone. The steps lead the player from the back view into the
 * bedroom, open the renovation panel and its staging tab, and pick the French style, a card and a
 * colour. The player then confirms and waits on a timer before the finished room is shown. Init
 * runs first: it hides the renovation panels that later steps reveal one at a time, and it starts
 * the opening line. State is shared across cases: bedBlinkingCoroutine and bedOriginalColor tie
 * the highlight started at step 11 to its stop at step 14, ShiftCamera(true) at step 7 is undone
 * at step 15, and OldStaging and NewStaging are swapped at steps 14, 15 and 17.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Tutorial Milestone - Staging
/// </summary>
public class MS_Staging : TutorialMilestone
{
    #region Public Variables
    /// <summary>
    /// Each hand icon has its own locator. Steps that put an icon at a button first set that
    /// locator's isFollowingAnchor to false. Step 5 instead gives the hold locator BedroomAnchor
    /// with isFollowingAnchor true.
    /// </summary>
    public TutorialHandHoldIcon handHoldIcon;
    public TutorialIconUIScript handHoldIconLocator;

    public TutorialHandTapIcon handTapIcon;
    public TutorialIconUIScript handTapIconLocator;

    public TutorialHandTapFlippedIcon handTapFlippedIcon;
    public TutorialIconUIScript handTapFlippedIconLocator;

    public TutorialHiddenButtonIcon hiddenButton;
    public TutorialButtonEvent hiddenButtonEvent;
    public TutorialIconUIScript hiddenButtonLocator;

    /// <summary>
    /// BedAnchor is where step 15 anchors the time hover and starts its timer. BedroomAnchor is
    /// what the hold icon tracks at step 5.
    /// </summary>
    public GameObject BedAnchor;
    public GameObject BedroomAnchor;
    public TutorialButtonEvent BackViewButton;

    /// <summary>
    /// This pair drives step 6. RenovationButtonEvent further down is a separate field, used at
    /// steps 15 and 16 after the staging is confirmed.
    /// </summary>
    public HFAnimUIObjectScript renovationButtonAnimObject;
    public TutorialButtonEvent renovationButtonEvent;
    public HFAnimUIObjectScript renovationTab;
    public HFAnimUIObjectScript stagingTab;
    public TutorialButtonEvent stagingTabButtonEvent;
    public GameObject stagingTabButtonAnchor;

    public TutorialButtonEvent frenchButton;

    public GameObject CheckMark;
    public GameObject ShadowObj;

    [Space(10f)]
    //floors in kitchen and bedroom
    public GameObject kitchenFloor;
    public GameObject bedroomFloor;

    [Space(10f)]
    public TutorialBlockPanel blockPanel;

    /// <summary>
    /// In the shown steps only one of these is active at a time. Step 14 turns on NewStaging as a
    /// preview, step 15 returns to OldStaging, and step 17 shows NewStaging again once the timer is
    /// done.
    /// </summary>
    [Space(10f)]
    public GameObject OldStaging, NewStaging;

    /// <summary>
    /// Made interactable with a colour-tint transition at step 7, when the staging tab is first
    /// pointed at.
    /// </summary>
    public Button stagingTabButton;
    #endregion

    #region Tutorial Self-Populated Panel Configs
    [Space(10f)]
    public HFAnimUIObjectScript RenovationPanelAnimObject;
    /// <summary>
    /// Init hides all three panels. ConstructionPanel then appears at step 7, StagingPanel replaces
    /// it at step 8, and ContentPanel replaces StagingPanel at step 11.
    /// </summary>
    public GameObject ContentPanel, ConstructionPanel, StagingPanel;
    public Transform RenovationBackground;
    public Transform StagingBackground;
    public GameObject BackButton;

    [Space(10f)]
    public TutorialButtonEvent MaterialButton;
    public HFAnimUIObjectScript MaterialAnimObject;
    public HFAnimUIObjectScript ColorAnimObject;
    public HFAnimUIObjectScript ConfirmButtonAnimObject;
    #endregion
    public ScrollRect scrollPanel;
    public TutorialButtonEvent ConfirmButtonEvent;
    public TutorialButtonEvent ColorButtonEvent;
    public TutorialTimeHover TimeHover;
    public TutorialHandTapIcon TimeHoverRenovationHandTouchIcon;
    public TutorialButtonEvent RenovationButtonEvent;
    public Image TimeHoverIcon;

    [Space(10f)]
    public Renderer[] HouseBedMaterials;
    /// <summary>
    /// Blinked once at step 17, when the finished room is shown.
    /// </summary>
    public Renderer[] NewHouseStagingMaterials;

    #region Audio
    [Space(10f)]
    public AudioClip backVO;
    public AudioClip stagingIntroVO;
    public AudioClip stagingFlowVO;
    public AudioClip stagingConfirmVO;
    public AudioClip listHouseIntroVO;
    #endregion

    /// <summary>
    /// Holds the handle returned by HighlightCollection at step 11, so that step 14 can stop the
    /// same blink.
    /// </summary>
    private Coroutine bedBlinkingCoroutine;
    private Color bedOriginalColor;

    /// <summary>
    /// Caches the bed's rim colour before any highlight changes it, so that step 14 can put it
    /// back. Reading Renderer.material gives that renderer its own material instance.
    /// </summary>
    void Start()
    {
        bedOriginalColor = HouseBedMaterials[0].material.GetColor("_RimColor");
    }

    protected override void CheckProgress()
    {
        // Logs the step number in yellow on every call, which shows which case ran.
        Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));

        switch (currentStep)
        {
            //Starting off in Front view, step 1.
            case 0:

                // The button gets this milestone before it is made interactable. BackButton is
                // hidden until step 11 shows it again.
                BackViewButton.currentMasterMilestone = this;
                BackViewButton.gameObject.SetActive(true);
                BackViewButton.SetInteractable(true);
                BackButton.SetActive(false);

                handTapFlippedIconLocator.isFollowingAnchor = false;
                // Only x and y of the button's transform position go into the shared tempV2. Later
                // steps use the same pattern to place hand icons on their buttons.
                tempV2.x = BackViewButton.transform.position.x;
                tempV2.y = BackViewButton.transform.position.y;
                handTapFlippedIcon.SetTapIconPosition(tempV2);
                handTapFlippedIcon.ShowHandTapIcon();

                //streamline text
                SetHint(GameTextManager._instance.GetText("tapBackTooltip", GameTextManager.GameTextType.dialogue, string.Empty));
                ShowHint();

                // Hides the line that Init started, leaving only the tap hint on screen.
                HideSpeak();
                break;

            //User presses "Back View" Button
            //once done, bring them in, step 2
            case 1:

                TutorialAudioManager.S.PlayZoomOutClip();

                HideHint();

                // The milestone and canViewTransfer are set on the game manager before
                // RoomToInterior is called, as step 5 does again before the bedroom hold.
                TutorialGameManager.S.currentMilestone = this;
                TutorialGameManager.S.canViewTransfer = true;
                TutorialGameManager.S.RoomToInterior();

                break;

            // Camera changed to bedroom
            case 2:

                handTapFlippedIcon.HideHandTapIcon();
                // Freeze runs as a coroutine on this component. It therefore stops if this
                // milestone's GameObject is deactivated during the 1.5 seconds.
                blockPanel.currentMilestone = this;
                StartCoroutine(blockPanel.Freeze(1.5f));
                break;

            // Staging introduction
            case 3:

                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("stagingIntro", GameTextManager.GameTextType.dialogue,
                                                                "As you might already know, staging a space adds a ton of value to your House Flip by helping prospective buyers see the home's potential."),
                TutorialDialogueSystem.Expression.SERIOUS_FUN, stagingIntroVO);

                break;

            // Staging Flow VO step 4
            case 4:
                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("stagingFlow", GameTextManager.GameTextType.dialogue,
                                                                "Let's get started with staging the master bedroom."),
                TutorialDialogueSystem.Expression.SERIOUS_FUN, stagingFlowVO);
                break;

            // Hold hand to bedroom
            // Step 5
            // Current step after this is 6
            case 5:
                // Clears the step 4 line before the hold prompt appears.
                HideSpeak();

                handHoldIcon.ShowHandHoldIcon();
                tempV2.x = 118f;
                tempV2.y = 118f;
                handHoldIconLocator.SetObj(BedroomAnchor, tempV2);
                handHoldIconLocator.isFollowingAnchor = true;

                TutorialGameManager.S.currentMilestone = this;
                TutorialGameManager.S.canViewTransfer = true;

                //Set bed tag to bedroom floor for future raycasting
                bedroomFloor.tag = "Marker";
                // After this swap only the bedroom floor carries the Marker tag, so the kitchen
                // floor no longer matches the tag.
                kitchenFloor.tag = "Untagged";

                //hint
                SetHint(GameTextManager._instance.GetText("masterBedroomTooltip", GameTextManager.GameTextType.dialogue, "Press and hold the Master Bedroom to go inside."));
                ShowHint();

                break;

            // Switch to interior
            // Tap renovation button
            // Step 6
            // Current step after this is 7
		case 6:
			TutorialAudioManager.S.PlayZoomInClip ();
			handHoldIcon.HideHandHoldIcon();
			renovationButtonAnimObject.gameObject.SetActive(true);
			// The button becomes interactable only inside the appear callback, so it can't be
			// tapped mid-animation. The hint shown at step 5 is not hidden in between, so only its
			// text changes here.
			renovationButtonAnimObject.PlayObjectAppearAnim(delegate () {
				renovationButtonEvent.currentMasterMilestone = this;
				renovationButtonEvent.SetInteractable(true);

                handTapIconLocator.isFollowingAnchor = false;
                tempV2.x = renovationButtonEvent.transform.position.x;
                tempV2.y = renovationButtonEvent.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                SetHint(GameTextManager._instance.GetText("tapRenovationTooltip", GameTextManager.GameTextType.dialogue, "Tap Renovation button."));
            });
                break;

            // User clicks renovation button
            // Staging Panel is available to be tapped
            // Players goes into staging panel when pressed
            // Step 7
            // Current step after this is 8
            case 7:
                handTapIcon.HideHandTapIcon();
                // The construction panel is turned on before the renovation panel slides in, so
                // that panel is its first visible content.
                ConstructionPanel.SetActive(true);
                RenovationPanelAnimObject.gameObject.SetActive(true);

                stagingTabButton.interactable = true;
                stagingTabButton.transition = Selectable.Transition.ColorTint;

                TutorialAudioManager.S.PlaySlideInSound();

                // Moves the camera for the open panel. Step 15 reverses this with
                // ShiftCamera(false) after the confirm button is gone.
                TutorialGameManager.S.ShiftCamera(true);
                RenovationPanelAnimObject.PlayObjectAppearAnim(delegate () {

                    // The staging tab gets this milestone, and the hand icon appears, only after
                    // the panel has finished appearing.
                    handTapIconLocator.isFollowingAnchor = false;
                    tempV2.x = stagingTabButtonAnchor.transform.position.x;
                    tempV2.y = stagingTabButtonAnchor.transform.position.y;
                    handTapIcon.SetTapIconPosition(tempV2);
                    handTapIcon.ShowHandTapIcon();

					stagingTabButtonEvent.currentMasterMilestone = this;

                    SetHint(GameTextManager._instance.GetText("tapStagingTooltip", GameTextManager.GameTextType.dialogue, "Tap Staging tab."));
                });
                break;

            // User is now in Staging Panel.  Player should choose style
            case 8:
                HideHint();

                // Later UI siblings draw on top, so this order puts the shadow above the
                // renovation background and the staging background above both, before the
                // construction panel gives way to the staging panel.
                RenovationBackground.SetSiblingIndex(1);
                ShadowObj.transform.SetSiblingIndex(2);
                StagingBackground.SetSiblingIndex(3);
                ConstructionPanel.gameObject.SetActive(false);
                StagingPanel.gameObject.SetActive(true);
                handTapIcon.HideHandTapIcon();

                // A one-second block before Jo suggests the style at step 9.
                StartCoroutine(blockPanel.Freeze(1f));
                break;

            //Jo suggests the style
            //Confirm the French Style
            case 9:
                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
					GameTextManager._instance.GetText("stagingConfirm", GameTextManager.GameTextType.dialogue, "Based on the style of this house, I suggest we stage this room with a French-inspired design."),
                    TutorialDialogueSystem.Expression.HAPPY, stagingConfirmVO);
                break;

            // Now we want to stage the french inspired room
            case 10:
                HideSpeak();
                // The French button gets this milestone before the hand icon and hint point at it.
                frenchButton.currentMasterMilestone = this;

                handTapIconLocator.isFollowingAnchor = false;
                tempV2.x = frenchButton.transform.position.x;
                tempV2.y = frenchButton.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                SetHint(GameTextManager._instance.GetText("collectFrenchInspiredTooltip", GameTextManager.GameTextType.dialogue, "Tap French Inspired icon."));
                ShowHint();

                break;

            // Shows new bedroom cards
            case 11:
                // Step 0 hid BackButton; here it returns, and the content panel with the cards
                // replaces the style panel.
                BackButton.SetActive(true);
                StagingPanel.SetActive(false);
                ContentPanel.SetActive(true);

                // Starts the bed blink and keeps its handle for step 14.
                bedBlinkingCoroutine = TutorialGameManager.S.HighlightCollection(HouseBedMaterials);

                handTapIconLocator.isFollowingAnchor = false;
                tempV2.x = MaterialButton.transform.position.x;
                tempV2.y = MaterialButton.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                MaterialButton.currentMasterMilestone = this;

                SetHint(GameTextManager._instance.GetText("tapPaintingsTooltip", GameTextManager.GameTextType.dialogue, "Tap Level 6 card."));
                break;

            // New material chosen, play color picking animation
            case 12:
                // Chained animations: the material list disappears, then the colour list appears,
                // then the confirm button appears. The scroll coroutine starts in parallel once
                // the material list is gone.
                handTapIcon.HideHandTapIcon();
                MaterialAnimObject.PlayObjectDisappearAnim(delegate () {
                    MaterialAnimObject.gameObject.SetActive(false);
                    ColorAnimObject.gameObject.SetActive(true);
                    ColorAnimObject.PlayObjectAppearAnim(delegate () {
						ConfirmButtonEvent.currentMasterMilestone = this;
                        ConfirmButtonEvent.SetInteractable(false);
                        ConfirmButtonAnimObject.gameObject.SetActive(true);
                        ConfirmButtonAnimObject.PlayObjectAppearAnim(delegate (){
                            // This callback, not a player tap, calls IncreaseStep once the confirm
                            // button has finished appearing.
                            IncreaseStep();
                        });
						ConfirmButtonEvent.currentMasterMilestone = this;
						ConfirmButtonEvent.SetInteractable(false);
						ColorButtonEvent.currentMasterMilestone = this;
						ColorButtonEvent.SetInteractable(false);
                    });
                    // Started inside the material-disappear callback, so the scroll runs while the
                    // colour list animates in.
                    StartCoroutine(IncreaseTheScrollRect());
                });
                break;

            // Tap Desired Color
            case 13:
                // The hint stays visible from step 10, since no step in between hides it, so only
                // its text changes.
                SetHint(GameTextManager._instance.GetText("pickColorTooltip", GameTextManager.GameTextType.dialogue, "Pick the color."));

                tempV2.x = ColorButtonEvent.transform.position.x;
                tempV2.y = ColorButtonEvent.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                ColorButtonEvent.currentMasterMilestone = this;
                ColorButtonEvent.SetInteractable(true);
                  
                break;

            // Tap Confirm Button
            case 14:
                // The check mark, hidden by Init, marks the colour as picked.
                CheckMark.gameObject.SetActive(true);

                SetHint(GameTextManager._instance.GetText("tapConfirmTooltip", GameTextManager.GameTextType.dialogue, "Tap Confirm button."));

				// Stops the blink started at step 11 and restores the rim colour cached in Start.
				TutorialGameManager.S.StopHighlightCollection(bedBlinkingCoroutine, HouseBedMaterials, bedOriginalColor);
                  
                // Shows the new staging as a preview. Step 15 swaps it back until the timer
                // finishes.
                OldStaging.SetActive(false);
                NewStaging.SetActive(true);

                // With colour locked, the confirm button becomes the only interactive choice left.
                ColorButtonEvent.SetInteractable(false);

                tempV2.x = ConfirmButtonEvent.transform.position.x;
                tempV2.y = ConfirmButtonEvent.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                ConfirmButtonEvent.SetInteractable(true);
                break;

            //Bedroom staged!
            case 15:
                HideHint();

                // Confirming charges fixed amounts of currency and sweat.
                TutorialHUDManager.S.ReduceCurrency(3800);
                TutorialHUDManager.S.ReduceSweat(214);

                handTapIcon.HideHandTapIcon();
                OldStaging.SetActive(true);
                NewStaging.SetActive(false);

                TutorialAudioManager.S.PlaySlideInSound();

                // Two nested delays: the confirm button disappears after 1 second, then the camera
                // shifts back and the renovation panel disappears after 3 more. The confirm object
                // is deactivated right after the panel's disappear starts, without waiting for it.
                ConfirmButtonAnimObject.PlayObjectDisappearAnim(delegate ()
                {
                    TutorialGameManager.S.ShiftCamera(false);
                    
                    RenovationPanelAnimObject.PlayObjectDisappearAnim(delegate () {
                        TutorialAudioManager.S.PlayTaskConfirmSound();

                        RenovationPanelAnimObject.gameObject.SetActive(false);
                        // The time hover is set up only after the panel has gone. Its rush UI is
                        // turned off, and it is anchored to the bed with the timer started there.
                        TimeHover.currentMileStone = this;
                        TimeHover.gameObject.SetActive(true);
                        TimeHover.DisableRushUI();
                        TimeHover.SetAnchor(BedAnchor);
                        TimeHover.StartTimer(3, BedAnchor);

                        // The renovation button gets this milestone but stays non-interactable
                        // until step 16 enables it.
                        RenovationButtonEvent.currentMasterMilestone = this;
                        RenovationButtonEvent.SetInteractable(false);

                        blockPanel.currentMilestone = this;
                    }, 3f); //a couple seconds delay before swiping down

                    ConfirmButtonAnimObject.gameObject.SetActive(false);
                }, 1f);

                break;

            //Tap renovation button
            case 16:
                SetHint(GameTextManager._instance.GetText("collectFrenchInspiredTooltip", GameTextManager.GameTextType.dialogue, "Tap French Inspired icon."));
                ShowHint();
                // Enables the renovation button and places the time hover's own hand icon on it.
                renovationButtonEvent.currentMasterMilestone = this;
                RenovationButtonEvent.SetInteractable(true);
                tempV2.x = RenovationButtonEvent.transform.position.x;
                tempV2.y = RenovationButtonEvent.transform.position.y;
                TimeHoverRenovationHandTouchIcon.SetTapIconPosition(tempV2);
                TimeHoverRenovationHandTouchIcon.ShowHandTapIcon();
                break;

            //Finished bedroom
            case 17:
                HideHint();
                // The finished room replaces the old staging for good, and its materials blink
                // once.
                OldStaging.SetActive(false);
                NewStaging.SetActive(true);
                TutorialGameManager.S.PlayOneBlink(NewHouseStagingMaterials);

                // Plays the experience animation and starts the late star coroutine on this
                // component.
                TimeHover.PlayIncreaseExpAnimation(0, true);
                StartCoroutine(TimeHover.LateIncreaseStar());

                TimeHoverRenovationHandTouchIcon.HideHandTapIcon();
                blockPanel.Freeze(4f);//unfreeze in interior going outside
                break;

            //Jo final scene,
            case 18:
                Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
					GameTextManager._instance.GetText("listHouseIntro", GameTextManager.GameTextType.dialogue, "Congratulations! This house looks great, and you've done enough jobs to get 3 stars! You're a natural."),
                    TutorialDialogueSystem.Expression.HAPPY, listHouseIntroVO);
                break; 

            // Back Button to list
            case 19:
                // Closes Jo's closing line and hides the time hover icon that Init turned on.
                HideSpeak();
                TimeHoverIcon.gameObject.SetActive(false);
                break;
        }
    }

    #region Actions
    // Player must go to bedroom by clicking back button
    // Tutorial characters explain to the player
    public override void Init()
    {
        // Hides the three panels that steps 7, 8 and 11 reveal, and points the shared tap area at
        // this milestone.
        ConstructionPanel.SetActive(false);
        StagingPanel.SetActive(false);
        ContentPanel.SetActive(false);
        tapRect.currentMasterMilestone = this;

        Speak(TutorialDialogueSystem.character.Jo,
                                        TutorialDialogueSystem.character.Jo,
						GameTextManager._instance.GetText("backButton", GameTextManager.GameTextType.dialogue, "Now it's time we get your third and final star by staging this house."),
                                        TutorialDialogueSystem.Expression.HAPPY, backVO);

        // The time hover icon stays visible from here until step 19. The check mark stays hidden
        // until step 14.
        TimeHoverIcon.gameObject.SetActive(true);
        CheckMark.gameObject.SetActive(false);

    }

    #endregion

    /// <summary>
    /// Scrolls the panel down to the bottom. Example: starting at 1 with deltaTime 0.02 gives 0.1 /
    /// 0.02 = 5 and a step of 0.2, so five steps, about 0.1 seconds in all.
    /// </summary>
    private IEnumerator IncreaseTheScrollRect()
    {
        float delta = 0;
        // The step size is fixed once, from the starting position and the current frame time. The
        // loop ends once the position reaches 0 or passes below it. A panel already at 0 gets a
        // step of 0 and the loop never runs.
        delta = scrollPanel.verticalNormalizedPosition / (0.1f / Time.deltaTime);
        while (scrollPanel.verticalNormalizedPosition > 0)
        {
            scrollPanel.verticalNormalizedPosition -= delta;
            // Waits at least one frame's length between steps.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return null;
    }
}
