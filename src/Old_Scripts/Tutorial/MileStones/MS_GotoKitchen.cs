/*
 * Runs a scripted tutorial that takes the player from the house exterior into the kitchen, through
 * a countertop renovation, a heart-currency rush and a camera-angle change. CheckProgress is a
 * switch on the inherited currentStep, and each case sets up the hints, hand icons, dialogue and
 * interactable buttons for one step. Only a few steps advance themselves here, through animation
 * callbacks that call IncreaseStep. The other steps hand this milestone to buttons, the tap rect,
 * the block panel, the time hover or the game manager, then wait until currentStep is advanced
 * from outside this class. Start must have run before step 8, because it caches the counter's
 * original rim color and material, and later steps use both.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MS_GotoKitchen : TutorialMilestone
{
    public TutorialHandHoldIcon handHoldIcon;
    public TutorialIconUIScript handHoldIconLocator;

    public TutorialHandTapIcon handTapIcon;
    public TutorialIconUIScript handTapIconLocator;

    public TutorialHandTapFlippedIcon handTapFlippedIcon;
    public TutorialIconUIScript handTapFlippedIconLocator;

    public TutorialHiddenButtonIcon hiddenButton;
    public TutorialButtonEvent hiddenButtonEvent;
    public TutorialIconUIScript hiddenButtonLocator;

    public GameObject HouseAnchor;
    public GameObject KitchenAnchor;
    public GameObject CounterAnchor;

    [Space(10)]
    public GameObject kitchenFloor;
    public GameObject bedroomFloor;

    [Space(10)]
    public TutorialBlockPanel blockPanel;

    [Space(10)]
    public HFAnimUIObjectScript RenovationPanelAnimObject;
    public GameObject ContentPanel;
    public TutorialButtonEvent MaterialButton;
    public HFAnimUIObjectScript MaterialAnimObject;
    public HFAnimUIObjectScript ColorAnimObject;
    public HFAnimUIObjectScript ConfirmButtonAnimObject;
    public ScrollRect scrollPanel;

    public TutorialButtonEvent ConfirmButtonEvent;
    public TutorialButtonEvent ColorButtonEvent;

    public TutorialTimeHover TimeHover;
    public TutorialHandTapIcon TimeHoverBloodTapIcon;
    public TutorialButtonEvent RenovationButtonEvent;
    public TutorialButtonEvent BloodRushButtonEvent;
    /// <summary>
    /// Renderers of the counter. Start reads the first entry, so the array needs at least one
    /// element. Every entry is switched between the new and original materials in steps 11, 12 and
    /// 20.
    /// </summary>
    public Renderer[] HouseCounterMaterials;

    [Space(10)]
    public TutorialButtonEvent horizontalViewChangingButton;

    [Space(10)]
    public GameObject CheckMark;

    [Space(10)]
    public AudioClip navigationVO;
    public AudioClip dilapidatedStatesVO;
    public AudioClip renovationFlowVO;
    public AudioClip bloodCurrencyVO;
    public AudioClip bloodIntroVO;
    public AudioClip cameraAngleVO;
    // Coroutines
    private Coroutine counterBlinkingCoroutine;
    /// <summary>
    /// Rim color cached in Start from the first counter renderer. Step 11 passes it back so the
    /// highlight can be undone.
    /// </summary>
    private Color counterOriginalColor;
    /// <summary>
    /// Material from the first counter renderer only, cached in Start. Step 12 puts it back on
    /// every counter renderer, undoing the preview applied in step 11.
    /// </summary>
    private Material counterOriginalMaterial;
    [SerializeField]
    private Material newCounterMaterial;
    public Image TimeHoverIcon;
    /// <summary>
    /// Reads .material, which gives the renderer its own material instance; that instance is the
    /// one cached and later restored.
    /// </summary>
    void Start()
    {
        counterOriginalColor = HouseCounterMaterials[0].material.GetColor("_RimColor");
        counterOriginalMaterial = HouseCounterMaterials[0].material;

    }

    /// <summary>
    /// Prepares whichever step currentStep holds, so the case order is the order the player sees. A
    /// case sets up UI and listeners and usually returns without advancing.
    /// </summary>
    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));

        switch (currentStep)
        {
            case 0:
                // Click to go into the Kitchen Milestone
                SetHint(GameTextManager._instance.GetText("goInsideHouseTooltip", GameTextManager.GameTextType.dialogue,"Press and hold the house to go inside."));
                ShowHint();
                TutorialDialogueSystem.S.Hide();
                handHoldIcon.ShowHandHoldIcon();
                // The hold icon follows the house anchor each time its position changes, until a
                // later step turns following off or hides the icon.
                handHoldIconLocator.SetObj(HouseAnchor);
                handHoldIconLocator.isFollowingAnchor = true;
                // Registering this milestone and allowing a view transfer lets the hold on the
                // house move the view. Steps 2 and 23 repeat this pair for the kitchen and the
                // inner room view.
                TutorialGameManager.S.currentMilestone = this;
                TutorialGameManager.S.canViewTransfer = true;
                break;
            case 1:
                // Player Click and Load
                TutorialAudioManager.S.PlayZoomInClip();
                handHoldIcon.HideHandHoldIcon();
                blockPanel.currentMilestone = this;
                // The block panel is told which milestone it belongs to before the freeze starts,
                // so the freeze can report back to this milestone.
                StartCoroutine(blockPanel.Freeze(0.5f));
                break;
            case 2:
                // Click to go Figure out why the house didnt sell in the Kitchen and head to the kitchen
                SetHint(GameTextManager._instance.GetText("goInsideKitchenTooltip", GameTextManager.GameTextType.dialogue,"Press and hold the kitchen to go inside."));
                handHoldIcon.ShowHandHoldIcon();

                tempV2.x = 118;
                tempV2.y = 118;
                handHoldIconLocator.SetObj(KitchenAnchor, tempV2);
                handHoldIconLocator.isFollowingAnchor = true;
                TutorialGameManager.S.currentMilestone = this;
                TutorialGameManager.S.canViewTransfer = true;
                // HACK FOR THIS - DONT USE IN OTHER PLACES
                bedroomFloor.tag = "Untagged";
                kitchenFloor.tag = "Marker";
                // HACK FOR THIS - DONT USE IN OTHER PLACES
                break;
            case 3:
                // Player Click and Load
                TutorialAudioManager.S.PlayZoomInClip();
                HideHint();
                handHoldIcon.HideHandHoldIcon();
                StartCoroutine(blockPanel.Freeze(1.6f));
                break;
            case 4:
                // Explain what they need to do in the kitchen
                tapRect.currentMasterMilestone = this;
                tempV2.x = 2208;
                tempV2.y = 1242;
                tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
                tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                tapRect.gameObject.SetActive(true);
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("dilapidatedStates", GameTextManager.GameTextType.dialogue,"Those countertops don't look too hot. Don't worry, I've got this!"), TutorialDialogueSystem.Expression.SILLY, dilapidatedStatesVO);
                break;
            case 5:
                // Explain what they need to do in the kitchen
                tapRect.currentMasterMilestone = this;
                tempV2.x = 2208;
                tempV2.y = 1242;
                tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
                tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                tapRect.gameObject.SetActive(true);
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("renovationFlow", GameTextManager.GameTextType.dialogue,"It's time for #demoday! I'd recommend using butcherblock for those countertops."), TutorialDialogueSystem.Expression.SILLY, renovationFlowVO);
                break;
            case 6:
                // Choose the countertops
                SetHint(GameTextManager._instance.GetText("tapCountertopTooltip", GameTextManager.GameTextType.dialogue,"Tap the Countertops."));
                ShowHint();
                TutorialDialogueSystem.S.Hide();
                handTapIcon.ShowHandTapIcon();
                tempV2.x = 118;
                tempV2.y = 118;
                handTapIconLocator.SetObj(CounterAnchor, tempV2);
                handTapIconLocator.isFollowingAnchor = true;
                // HACK FOR THIS
                hiddenButton.ShowHandTapIcon();
                tempV2.x = 118;
                tempV2.y = 118;
                hiddenButtonLocator.SetObj(CounterAnchor, tempV2);
                hiddenButtonLocator.isFollowingAnchor = true;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);
                break;
            case 7:
                // Kitchen Fanfare: Slide in
                TutorialAudioManager.S.PlaySlideInSound();
                hiddenButton.HideHiddenIcon();
                // Following is switched off for both locators so they stop tracking the counter
                // once the renovation panel covers it.
                hiddenButtonLocator.isFollowingAnchor = false;
                handTapIcon.HideHandTapIcon();
                handTapIconLocator.isFollowingAnchor = false;
                RenovationPanelAnimObject.gameObject.SetActive(true);
                // The camera shift starts together with the panel's slide-in. When the appear
                // animation finishes, its callback advances to step 8.
                TutorialGameManager.S.ShiftCamera(true);
                RenovationPanelAnimObject.PlayObjectAppearAnim(() =>
                {
                    IncreaseStep(); // 8
                }, 3.0f);

                break;
            case 8:
                // Fanfare Wait For Completion, Set the Material Pannel can be clickable: Butcherblock
                // Hand Tap Position Change
                tempV2.x = MaterialButton.transform.position.x;
                tempV2.y = MaterialButton.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();
                handHoldIconLocator.isFollowingAnchor = false;
                MaterialButton.currentMasterMilestone = this;
                MaterialButton.SetInteractable(true);

                // Starts the counter highlight on all counter renderers and keeps the returned
                // coroutine so that step 11 can stop it.
                counterBlinkingCoroutine = TutorialGameManager.S.HighlightCollection(HouseCounterMaterials);

                SetHint(GameTextManager._instance.GetText("tapButcherblockTooltip", GameTextManager.GameTextType.dialogue,"Tap Butcherblock card."));
                break;
            case 9:
                // Butcherblock: Slide out for Backsplash, Fanfare Wait For Completion 
                handTapIcon.HideHandTapIcon();
                // Three chained animations: the material panel slides out and is disabled, the
                // color panel slides in, then the confirm button appears. Only the last callback
                // advances to step 10.
                MaterialAnimObject.PlayObjectDisappearAnim(() =>
                {
                    MaterialAnimObject.gameObject.SetActive(false);
                    ColorAnimObject.gameObject.SetActive(true);
                    ColorAnimObject.PlayObjectAppearAnim(() =>
                    {
                        // Confirm Button
                        ConfirmButtonAnimObject.gameObject.SetActive(true);
                        ConfirmButtonAnimObject.PlayObjectAppearAnim(() =>
                        {
                            IncreaseStep(); // 10
                        }, 3.0f);
                        // Both buttons are bound now but left non-interactable. Step 10 enables
                        // the color button and step 11 enables confirm.
                        ConfirmButtonEvent.currentMasterMilestone = this;
                        ConfirmButtonEvent.SetInteractable(false);

                        ColorButtonEvent.currentMasterMilestone = this;
                   
                        ColorButtonEvent.SetInteractable(false);
                    }, 3.0f);

                    // Started inside the same callback as the color panel's appear animation, so
                    // the list scrolls while the panel slides in.
                    StartCoroutine(IncreaseTheScrollRect());
                }, 3.0f);

                break;
            case 10:
                // Butcherblock: Slide out for Backsplash, Fanfare Wait For Completion 
                // Hand Tap Position Change
                tempV2.x = ColorButtonEvent.transform.position.x;
                tempV2.y = ColorButtonEvent.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                ColorButtonEvent.currentMasterMilestone = this;
                ColorButtonEvent.SetInteractable(true);

                SetHint(GameTextManager._instance.GetText("pickColorTooltip", GameTextManager.GameTextType.dialogue,"Pick a color."));
                break;
            case 11:
                // Backsplash: pressed on Confirm Button and Confirm the checklist
                // Hand Tap Position Change
                CheckMark.gameObject.SetActive(true);
                // Stops the highlight started in step 8 and passes the cached rim color back to
                // the call.
                TutorialGameManager.S.StopHighlightCollection(counterBlinkingCoroutine, HouseCounterMaterials, counterOriginalColor);
                // Set New Counter
                for (int i = 0; i < HouseCounterMaterials.Length; i++)
                {
                    HouseCounterMaterials[i].material = newCounterMaterial;
                }

                ColorButtonEvent.SetInteractable(false);

                // Move to the confirm button
                tempV2.x = ConfirmButtonEvent.transform.position.x;
                tempV2.y = ConfirmButtonEvent.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                ConfirmButtonEvent.SetInteractable(true);

                SetHint(GameTextManager._instance.GetText("tapChecklistTooltip", GameTextManager.GameTextType.dialogue,"Tap Confirm button."));
                break;
            case 12:
                HideHint();
                // Deducts the renovation cost from the HUD before the panels slide away.
                TutorialHUDManager.S.ReduceCurrency(2000);
                TutorialHUDManager.S.ReduceSweat(360);

                handTapIcon.HideHandTapIcon();
                TutorialAudioManager.S.PlaySlideOutSound();
                // Fanfare Slide In Alert

                ConfirmButtonAnimObject.PlayObjectDisappearAnim(() =>
                {
                    TutorialGameManager.S.ShiftCamera(false);

                    RenovationPanelAnimObject.PlayObjectDisappearAnim(() =>
                    {
                        // Slide Out 
                        RenovationPanelAnimObject.gameObject.SetActive(false);

                        TimeHover.gameObject.SetActive(true);
                        TimeHover.StartTimer(3000, CounterAnchor);

                        RenovationButtonEvent.currentMasterMilestone = this;

                        RenovationButtonEvent.SetInteractable(false);

                        blockPanel.currentMilestone = this;
                        // Old Counter
                        for (int i = 0; i < HouseCounterMaterials.Length; i++)
                        {
                            HouseCounterMaterials[i].material = counterOriginalMaterial;
                        }

                        TutorialAudioManager.S.PlayTaskConfirmSound();

                        StartCoroutine(blockPanel.Freeze(0.5f));
                    }, 3.0f);

                    // Runs as soon as the panel's disappear animation starts, not when it ends, so
                    // the confirm button is disabled first.
                    ConfirmButtonAnimObject.gameObject.SetActive(false);
                }, 1.0f);


                break;
            case 13:
                // Bonus Currency Tutorial
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("bloodCurrency", GameTextManager.GameTextType.dialogue,"You can also accelerate renovations by using hearts."), TutorialDialogueSystem.Expression.SERIOUS_FUN, bloodCurrencyVO);
                tapRect.currentMasterMilestone = this;
                tempV2.x = 2208;
                tempV2.y = 1242;
                tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
                tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                tapRect.gameObject.SetActive(true);

                break;
            case 14:
                // Bonus Currency Tutorial

                TutorialHUDManager.S.ShowInTheFront();
                TutorialHUDManager.S.ShowBloodBar();
                StartCoroutine(blockPanel.Freeze(1f));

                break;
            case 15:
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("bloodIntro", GameTextManager.GameTextType.dialogue,"The game of House Flip takes passion and hard work, so use hearts and elbow grease to do your renos. Don't worry, you'll get plenty more after the tutorial!"), TutorialDialogueSystem.Expression.SERIOUS_FUN, bloodIntroVO);
                tapRect.currentMasterMilestone = this;
                tempV2.x = 2208;
                tempV2.y = 1242;
                tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
                tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                tapRect.gameObject.SetActive(true);

                break;
            case 16:
                TutorialDialogueSystem.S.Hide();
                TutorialHUDManager.S.BackToTheOrigin();
                TimeHover.ShowRushUI();

                // The rush button is enabled and bound while the block panel freezes. Step 17 only
                // moves the hand icon onto it.
                BloodRushButtonEvent.SetInteractable(true);
                BloodRushButtonEvent.currentMasterMilestone = this;
               StartCoroutine(blockPanel.Freeze(0.8f));
                
                break;
            case 17:
                // Point to Blood rush button
                tempV2.x = BloodRushButtonEvent.transform.position.x;
                tempV2.y = BloodRushButtonEvent.transform.position.y;
                handTapIcon.SetTapIconPosition(tempV2);
                handTapIcon.ShowHandTapIcon();

                break;
            case 18:
                // Rush and Complete the Kitchen!
                TutorialAudioManager.S.PlayTaskRushedClip();
                TutorialHUDManager.S.ReduceBlood(1);

                handTapIcon.HideHandTapIcon();

                TimeHover.PlayHeartRushVFX();

                // Removing the rush and so on
                TimeHover.currentMileStone = this;
                TimeHover.HideRushUI();
                // Setting the timer to zero finishes the renovation at once. Beforehand this
                // milestone is assigned to the time hover.
                TimeHover.SetTimer(0);

                break;
            case 19:
                // Set RenovationButton can be clickable
                RenovationButtonEvent.SetInteractable(true);
                break;
            case 20:
                // The new material goes on every counter for good, and the counters blink once.
                for (int i = 0; i < HouseCounterMaterials.Length; i++)
                {
                    HouseCounterMaterials[i].material = newCounterMaterial;
                }
                TutorialGameManager.S.PlayOneBlink(HouseCounterMaterials);
                TimeHover.PlayIncreaseExpAnimation(0, false);
                StartCoroutine(TimeHover.LateIncreaseStar());
                break;
            case 21:
                // Change the view
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("cameraAngle", GameTextManager.GameTextType.dialogue,"Don't forget to take a look at all the fruits of your labor too!"), TutorialDialogueSystem.Expression.HAPPY, cameraAngleVO);
                tapRect.currentMasterMilestone = this;
                tempV2.x = 2208;
                tempV2.y = 1242;
                tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
                tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                tapRect.gameObject.SetActive(true);
                break;
            case 22:
                TutorialDialogueSystem.S.Hide();
                horizontalViewChangingButton.currentMasterMilestone = this;
                horizontalViewChangingButton.gameObject.SetActive(true);
                horizontalViewChangingButton.SetInteractable(true);

                handTapFlippedIconLocator.isFollowingAnchor = false;
                tempV2.x = horizontalViewChangingButton.transform.position.x;
                tempV2.y = horizontalViewChangingButton.transform.position.y;
                handTapFlippedIcon.SetTapIconPosition(tempV2);
                handTapFlippedIcon.ShowHandTapIcon();

                SetHint(GameTextManager._instance.GetText("tapCameraAngleTooltip", GameTextManager.GameTextType.dialogue,"Tap Camera Angle icon."));
                ShowHint();
                break;
            case 23:
                TutorialAudioManager.S.PlayZoomInClip();
                SetHint(GameTextManager._instance.GetText("rotateTooltip", GameTextManager.GameTextType.dialogue,"Rotate by swiping."));
                TutorialGameManager.S.canViewTransfer = true;
                TutorialGameManager.S.currentMilestone = this;
                TutorialGameManager.S.RoomToRoom_Inner();

                handTapFlippedIcon.HideHandTapIcon();
                break;
            case 24:
                // Show the view transfer button
                Invoke("ShowViewChangingButton", 4);

                break;
            case 25:
                TutorialAudioManager.S.PlayZoomOutClip();
                HideHint();
                horizontalViewChangingButton.SetInteractable(false);
                handTapFlippedIcon.HideHandTapIcon();
                TutorialGameManager.S.canViewTransfer = true;
                TutorialGameManager.S.Room_InnerToRoom();
                break;
            case 26:
                StartCoroutine(blockPanel.Freeze(2));
                break;
            case 27:
                ContentPanel.SetActive(false);
                TimeHoverIcon.gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Does the same as step 22 but with the exit-view hint. It calls no ShowHint, because the hint
    /// has been showing since step 22.
    /// </summary>
    public void ShowViewChangingButton()
    {
        horizontalViewChangingButton.currentMasterMilestone = this;
        horizontalViewChangingButton.gameObject.SetActive(true);
        horizontalViewChangingButton.SetInteractable(true);

        handTapFlippedIconLocator.isFollowingAnchor = false;
        tempV2.x = horizontalViewChangingButton.transform.position.x;
        tempV2.y = horizontalViewChangingButton.transform.position.y;
        handTapFlippedIcon.SetTapIconPosition(tempV2);
        handTapFlippedIcon.ShowHandTapIcon();

        SetHint(GameTextManager._instance.GetText("exitViewTooltip", GameTextManager.GameTextType.dialogue,"Exit this view by tapping Camera Angle icon."));
    }
    /// <summary>
    /// Entry setup before step 0: the full-screen tap rect and the opening dialogue. It also
    /// enables the content panel and the time icon, which step 27 turns off again, and hides the
    /// checklist check mark until step 11.
    /// </summary>
    public override void Init()
    {
        tapRect.currentMasterMilestone = this;
        tempV2.x = 2208;
        tempV2.y = 1242;
        tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
        tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        tapRect.gameObject.SetActive(true);
        TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("navigation", GameTextManager.GameTextType.dialogue,"Now let's take care of a needs improvement reno inside the kitchen."), TutorialDialogueSystem.Expression.HAPPY, navigationVO);
        ContentPanel.SetActive(true);
        TimeHoverIcon.gameObject.SetActive(true);

        CheckMark.gameObject.SetActive(false);
    }
    /// <summary>
    /// Scrolls the list down to the bottom over about a tenth of a second. The loop stops once
    /// verticalNormalizedPosition is at or below zero.
    /// </summary>
    IEnumerator IncreaseTheScrollRect()
    {
        float delta = 0;

        // The step per iteration is position × deltaTime / 0.1. With position 1 and deltaTime 0.02
        // the step is 0.2, so five waits of 0.02 s bring it to zero. The step is fixed from the
        // first frame's deltaTime, so slower later frames stretch the time.
        delta = scrollPanel.verticalNormalizedPosition / (0.1f / Time.deltaTime);
        while (scrollPanel.verticalNormalizedPosition > 0)
        {
            scrollPanel.verticalNormalizedPosition -= delta;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return 0;
    }


}
