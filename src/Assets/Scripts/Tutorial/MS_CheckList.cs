/*
 * Introduces the checklist. Init shows the star bar and the checklist button, hides the offer bar,
 * hands this milestone to the checklist button, the problem-area button and BlockPanel, and calls
 * IncreaseStep once the button's appear animation ends. The steps alternate between block-panel
 * freezes, full-screen tap areas under dialogue, and a hand icon over whichever button must be
 * tapped. Buttons stay non-interactable until their step enables them. Step 7 advances itself
 * after the panel closes, and step 8 shifts the camera. There are two block panel fields:
 * blockPanel, wired in step 0, and BlockPanel, wired in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class MS_CheckList : TutorialMilestone
{
    public HFAnimUIObjectScript CheckListButton;
    public HFAnimUIObjectScript CheckListOfferBar;
    public HFAnimUIObjectScript CheckListStarBar;
    public TutorialButtonEvent CheckListButtonEvent;

    [Header("Milestone 0")]
    [Space(10)]
    public TutorialBlockPanel blockPanel;
    public GameObject currencyHUD;

    [Header("Milestone 1")]
    [Space(10)]
    public TutorialHandTapIcon HandTapIndicator;

    [Header("Milestone 3")]
    [Space(10)]
    public GameObject vignette;

    [Header("Milestone 4")]
    [Space(10)]
    public HFAnimUIObjectScript CheckListPanelAnimObject;

    [Header("Milestone 5")]
    [Space(10)]
    public TutorialBlockPanel BlockPanel;
    [Space(10)]
    public TutorialButtonEvent ProblemAreaButtonEvent;

    [Header("Voice Over")]
    [Space(10)]
    public AudioClip checklistPresentationVO;
    public AudioClip checklistFeedbackVO;
    public AudioClip problemAreaPresentationVO;

    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString(this.GetType().Name + " Step: " + currentStep, Color.yellow));

        switch (currentStep)
        {
            case 0:
                // The currency HUD is shown again, and the lower-case blockPanel is pointed at
                // this milestone just before its half-second freeze.
                currencyHUD.SetActive(true);
                blockPanel.currentMilestone = this;
                StartCoroutine(blockPanel.Freeze(0.5f));
                break;

            case 1:
                // The tap rect is handed this milestone, then sized to the reference resolution
                // (for example 1080 by 1920) and centred on its anchor. A tap anywhere on it can
                // then end the dialogue step.
                tapRect.currentMasterMilestone = this;
                // Show tap Rect and wait for user to tap outside the current milestone alone.
                Vector2 resolutionReference = TutorialInterfaceManager.S.gameObject.GetComponent<CanvasScaler>().referenceResolution;
                tempV2.x = resolutionReference.x;
                tempV2.y = resolutionReference.y;
                tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;

                tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                tapRect.gameObject.SetActive(true);

                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("checklistPresentation", GameTextManager.GameTextType.dialogue, "Your checklist is an easy way to keep track of your renos including problem areas, needs improvement, and staging."),
                    TutorialDialogueSystem.Expression.HAPPY, checklistPresentationVO);

                break;
            case 2:
                TutorialDialogueSystem.S.Hide();
                SetHint(GameTextManager._instance.GetText("tapChecklistTooltip",
                    GameTextManager.GameTextType.dialogue, "Tap Checklist icon."));
                ShowHint();
                tempV2.x = CheckListButton.transform.position.x;
                tempV2.y = CheckListButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();
                // The checklist button has held this milestone since Init, but it only becomes
                // tappable here.
                CheckListButtonEvent.SetInteractable(true);
                break;

            case 3:
                HideHint();
                HandTapIndicator.HideHandTapIcon();
                // The vignette goes up before the panel animates in. The freeze starts only in the
                // appear callback, so it does not overlap the animation.
                vignette.SetActive(true);
                CheckListPanelAnimObject.gameObject.SetActive(true);
                CheckListPanelAnimObject.PlayObjectAppearAnim(() => {
                    // This freeze uses BlockPanel, which Init pointed at this milestone, rather
                    // than the blockPanel used in step 0.
                    StartCoroutine(BlockPanel.Freeze(1));
                }, 0);
                break;
            case 4:
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Chip,
                    GameTextManager._instance.GetText("checklistFeedback", GameTextManager.GameTextType.dialogue, "Finishing renovations on your checklist will award up to 3 stars, so you'll know when to list the house for sale."),
                    TutorialDialogueSystem.Expression.HAPPY, checklistFeedbackVO);
                // The tap rect is activated again after this line of dialogue, so another tap can
                // move the step on. Step 5 repeats this.
                tapRect.gameObject.SetActive(true);
                break;

            case 5:
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Jo,
                    GameTextManager._instance.GetText("problemAreaPresentation", GameTextManager.GameTextType.dialogue, "Looks like all we need is a fresh coat of exterior paint to get our first star!"),
                    TutorialDialogueSystem.Expression.HAPPY, problemAreaPresentationVO);

                tapRect.gameObject.SetActive(true);
                break;

            case 6:
                TutorialDialogueSystem.S.Hide();

                tempV2.x = ProblemAreaButtonEvent.transform.position.x;
                tempV2.y = ProblemAreaButtonEvent.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();
                // The problem-area button has held this milestone since Init, but it only becomes
                // interactable here, once the hand points at it.
                ProblemAreaButtonEvent.SetInteractable(true);

                break;

            case 7:
                HideHint();
                HandTapIndicator.HideHandTapIcon();
                vignette.SetActive(false);

                // The step advances to 8 only after the panel's disappear animation has ended, so
                // the camera shift never starts while the panel is still visible.
                CheckListPanelAnimObject.PlayObjectDisappearAnim(() => {
                    IncreaseStep();
                }, 1);
                break;
            case 8:
                // This is the last step, and it only shifts the camera.
                TutorialGameManager.S.ShiftCamera(true);
                break;
        }

    }

    public override void Init()
    {
        CheckListOfferBar.gameObject.SetActive(false);
        CheckListStarBar.gameObject.SetActive(true);
        CheckListButton.gameObject.SetActive(true);
        // Both buttons are assigned this milestone but kept non-interactable here. Steps 2 and 6
        // enable them one at a time.
        CheckListButtonEvent.SetInteractable(false);
        CheckListButtonEvent.currentMasterMilestone = this;

        BlockPanel.currentMilestone = this;
        ProblemAreaButtonEvent.currentMasterMilestone = this;
        ProblemAreaButtonEvent.SetInteractable(false);

        // Init ends by calling IncreaseStep once the checklist button has finished appearing,
        // which runs the first step.
        CheckListButton.PlayObjectAppearAnim(() => {
            IncreaseStep();
            }, 2);
    }
}
