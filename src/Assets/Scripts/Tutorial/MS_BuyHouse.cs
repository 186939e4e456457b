/*
 * Walks the player through buying a first house. Init shows the buy-house icon and hands this
 * milestone to the icon's button event and to the buy/list/sell fanfare. The steps then open the
 * vignette and the buy panel behind a block-panel freeze, and show a full-screen tap area while
 * dialogue plays. Next they point the hand at the purchase button, deduct the price, and chain the
 * disappear animations into the fanfare. Finally they poll until the fanfare object deactivates
 * and advance once more. Shared state is the inherited currentStep, tapRect and tempV2.
 */
using UnityEngine;
using UnityEngine.UI;

public class MS_BuyHouse : TutorialMilestone
{
    [Header("Milestone 0")]
    [Space(10)]
    public GameObject MainPanel;
    public TutorialHandTapIcon HandTapIndicator;
    public GameObject Vignette;

    [Header("Milestone 1")]
    [Space(10)]
    public HFAnimUIObjectScript BuyHouseIcon;
    public Button BuyHouseIconButton;
    public GameObject currencyHUD;

    [Header("Milestone 2")]
    [Space(10)]
    public HFAnimUIObjectScript BuyHousePanel;
    public Button BuyHousePanelButton;

    [Header("Milestone 3")]
    [Space(10)]
    public TutorialBuyListSellFanfareScript BuyListSellFanfareGO;

    [Header("Milestone 4")]
    [Space(10)]
    public TutorialBlockPanel BlockPanel;

    [Header("Voice Over")]
    [Space(10)]
    public AudioClip capitalVO;

    private void Start()
    {
    }

    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString(this.GetType().Name + " Step: " + currentStep, Color.yellow));

        switch (currentStep)
        {
            case 0:
                HideHint();
                HandTapIndicator.HideHandTapIcon();

                // Both helpers activate MainPanel, so the order of these two calls does not matter
                // for visibility.
                ShowVignette();
                ShowBuyHousePanel();

                // The block panel is handed this milestone before Freeze is started, so the freeze
                // belongs to this milestone.
                BlockPanel.currentMilestone = this;
                StartCoroutine(BlockPanel.Freeze(1));

                break;
            case 1:
                // The tap rect is sized to the canvas scaler's reference resolution (for example
                // 1080 by 1920) and centred on its anchor. A tap anywhere on it reports to this
                // milestone while the dialogue plays.
                tapRect.currentMasterMilestone = this;
                Vector2 resolutionReference = TutorialInterfaceManager.S.gameObject.GetComponent<CanvasScaler>().referenceResolution;
                tempV2.x = resolutionReference.x;
                tempV2.y = resolutionReference.y;
                tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;

                tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                tapRect.gameObject.SetActive(true);

                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Chip,
                    GameTextManager._instance.GetText("capital", GameTextManager.GameTextType.dialogue, "And, it looks like the \"itty bitty cottage\" only has one problem area. At just 50,000 in capital, it's a steal!"),
                    TutorialDialogueSystem.Expression.HAPPY, capitalVO);
               

                break;
            case 2:
                TutorialDialogueSystem.S.Hide();

                TutorialHUDManager.S.ShowInTheFront();
                TutorialHUDManager.S.ShowMainPanel();
                TutorialHUDManager.S.ShowCurrencyBar();

                // The hand is placed from the button's x and y only. The button's own
                // TutorialButtonEvent is not reassigned in this step.
                tempV2.x = BuyHousePanelButton.transform.position.x;
                tempV2.y = BuyHousePanelButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();

                break;
            case 3:
                HandTapIndicator.HideHandTapIcon();
                TutorialHUDManager.S.BackToTheOrigin();

                // The amount deducted matches the 50,000 price quoted in the dialogue text of step
                // 1.
                TutorialHUDManager.S.ReduceCurrency(50000);

                // The disappear animations are nested, so the panel leaves first and then the
                // icon. Only after both have finished are the HUD and vignette hidden and the
                // fanfare started.
                BuyHousePanel.PlayObjectDisappearAnim(() =>
                {
                    BuyHouseIcon.PlayObjectDisappearAnim(() =>
                    {
                        currencyHUD.SetActive(false);
                        BuyHousePanel.gameObject.SetActive(false);
                        HideVignette();
                        BuyListSellFanfareGO.PlayBuyAnimation_Start();
                        TutorialAudioManager.S.PlayBuyHouseClipSound();
                    }, 3);
                }, 1);

                break;
            case 4:
                // Wait for the Fanfare to Disappear.
                StartCoroutine(ConditionChecker(
                    new CheckCondition(() => {
                        return !BuyListSellFanfareGO.gameObject.activeSelf;
                    }),
                    new DoSomethingIfConditionIsMet(() => {
                        TutorialAudioManager.S.PlayPopOutSound();
                        IncreaseStep();
                    }),
                    5));

                break;
            case 5:
                // Do Nothing....

                break;
        }
    }

    public override void Init()
    {
        // Both the icon's button and the fanfare are given this milestone, so either of them can
        // report back to it.
        ShowBuyHouseIcon();
		AssignMilestoneToHouseIcon (this);
        BuyListSellFanfareGO.AssignCurrentMilestone(this);
    }

    public void ShowVignette()
    {
        MainPanel.SetActive(true);
        Vignette.SetActive(true);
    }

    public void HideVignette()
    {
        Vignette.SetActive(false);
    }

    public void ShowBuyHouseIcon()
    {
        MainPanel.SetActive(true);
        BuyHouseIcon.gameObject.SetActive(true);
        // The button stays non-interactable until the icon's appear animation finishes, so taps
        // during the animation are ignored.
        BuyHouseIconButton.interactable = false;
        BuyHouseIcon.PlayObjectAppearAnim(() => {
            HandTapIndicator.ShowHandTapIcon();
            BuyHouseIconButton.interactable = true;
        }, 1);
    }
    public void AssignMilestoneToHouseIcon (TutorialMilestone currentMilestone)
	{
		// This expects a TutorialButtonEvent on the same object as the icon button.
		BuyHouseIconButton.GetComponent<TutorialButtonEvent>().currentMasterMilestone = currentMilestone;
	}
    public void ShowBuyHousePanel()
    {
        MainPanel.SetActive(true);
        BuyHousePanel.gameObject.SetActive(true);
        // The empty callback means the panel's appearance triggers nothing further. Step 0's
        // freeze on the block panel is started independently of it.
        BuyHousePanel.PlayObjectAppearAnim(() => {}, 0);
    }
    public void AssignMilestoneToBuyHouseButton(TutorialMilestone currentMilestone)
    {
        BuyHousePanelButton.GetComponent<TutorialButtonEvent>().currentMasterMilestone = currentMilestone;
    }
}
