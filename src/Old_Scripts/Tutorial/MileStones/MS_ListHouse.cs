/*
 * Walks the player through listing the renovated house and the first incoming offer. Init points a
 * hand icon at the list-house icon and shows a hint. CheckProgress then prepares one step per
 * value of the inherited currentStep: the listing panel, dialogue, the list popout, a move to the
 * exterior view, the listing fanfare, and an offer countdown. OfferTimer is the only code here
 * that calls IncreaseStep, moving from step 9 to 10. Every other step stops until currentStep is
 * advanced from outside this class.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MS_ListHouse : TutorialMilestone {
    [Space(10)]
    public GameObject MainPanel;
    public TutorialHandTapIcon HandTapIndicator;
    public TutorialIconUIScript HandTapIndicatorLocator;
    public GameObject Vignette;

    [Space(10)]
    public HFAnimUIObjectScript ListHouseIcon;
    public TutorialButtonEvent ListHouseIconButton;
    public GameObject checklistButton;
    public GameObject checklistIcon;
    public GameObject offersIcon;
    public GameObject ListHouseIconStarbar;
    public GameObject ListHouseIconTimebar;
    public GameObject currencyHUD;
    public GameObject renovationButton;
    public GameObject changeViewButton;
    public GameObject backViewButton;
    
    public HFTextUIHelper ListHouseIconTimebarText;


    [Space(10)]
    public HFAnimUIObjectScript ListHousePanel;
    public HFAnimUIObjectScript ListHousePanel2;
    public GameObject probmlemButton;
    public HFTextUIHelper jobsText;
    public TutorialButtonEvent ListHousePanelButton;

    [Space(10)]
    public TutorialBuyListSellFanfareScript BuyListSellFanfareGO;

    [Space(10)]
    public TutorialBlockPanel BlockPanel;

    [Space(10)]
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject titleStar1;
    public GameObject titleStar2;
    public GameObject titleStar3;

    [Space(10)]
    public AudioClip listHouseBonusVO;
    public AudioClip listHouseTimeVO;
    public AudioClip listHouseOffersVO;
    public AudioClip sellHouseVO;

    [Space(10)]
    public GameObject currencyBar;

    [Space(10)]
    public GameObject listHousePopout;
    public HFAnimUIObjectScript listHousePopoutAnimObject;
    public TutorialButtonEvent listHousePopoutListButton;

    /// <summary>
    /// Hides the back-view button at startup. Step 8 hides it again along with the rest of the HUD.
    /// </summary>
    void Start()
    {
        backViewButton.SetActive(false);
    }

    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));

        switch (currentStep)
        {
            // Opens the second listing panel with the vignette behind it. When the panel's appear
            // animation ends, the block panel is bound and frozen for one second.
            case 0:
                HideHint();
                HandTapIndicator.HideHandTapIcon();
                Vignette.SetActive(true);
                ListHousePanelButton.currentMasterMilestone = this;
				// The problem button is hidden and the job count is set as fixed text, not read
				// from any data.
				probmlemButton.SetActive(false);
				jobsText.text = "1 jobs";

                ListHousePanel2.gameObject.SetActive(true);
                ListHousePanel2.PlayObjectAppearAnim (() => 
                {
					BlockPanel.currentMilestone = this;
					StartCoroutine(BlockPanel.Freeze(1.0f));
                }, 3.0f);
                break;
            case 1:
                // List it now - talk about the initial list fanfare, let the blue bar stays a little
                Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("listHouseBonus", GameTextManager.GameTextType.dialogue,"Looks like we're ready to list the house. The first time you put it on the market, you get a fresh listing bonus!"), TutorialDialogueSystem.Expression.SERIOUS_FUN, listHouseBonusVO);
                break;
            case 2:
                HideSpeak();
                HandTapIndicatorLocator.isFollowingAnchor = false;
                tempV2.x = ListHousePanelButton.transform.position.x;
                tempV2.y = ListHousePanelButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();
                break;
            case 3:
                HandTapIndicator.HideHandTapIcon();
                Vignette.SetActive(false);
                listHousePopout.SetActive(true);
                // Replays the appear animation on the already visible panel, and its callback
                // disables the panel. The popout animates in at the same time.
                ListHousePanel2.PlayObjectAppearAnim (() => 
                {
                    ListHousePanel2.gameObject.SetActive(false);
                }, 3.0f);
                listHousePopoutAnimObject.PlayObjectAppearAnim(() => 
                {
                    // The list button inside the popout is bound and enabled only after the popout
                    // finishes appearing, and then the block panel freezes again.
                    listHousePopoutListButton.currentMasterMilestone = this;
                    listHousePopoutListButton.SetInteractable(true);
					StartCoroutine(BlockPanel.Freeze(1.0f));
                }, 3.0f);
				break;
            case 4:
                // 4 hours to market time and don't forget the price
                Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("listHouseOffers", GameTextManager.GameTextType.dialogue,"Over the next 4 hours you'll start seeing offers come in. Pay attention, because they only stick around for a limited time."), TutorialDialogueSystem.Expression.SERIOUS_FUN, listHouseOffersVO);
                break;
            case 5:
                // List it now and the button can be pressed
                Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("sellHouse", GameTextManager.GameTextType.dialogue,"Are y'all ready to list your House Flip?"), TutorialDialogueSystem.Expression.SERIOUS_FUN, sellHouseVO);
                break;
            case 6:
                // move the hand icon up on the list house button
                HideSpeak();
                HandTapIndicatorLocator.isFollowingAnchor = false;
                tempV2.x = listHousePopoutListButton.transform.position.x;
                tempV2.y = listHousePopoutListButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();
                break;
            case 7:
                HandTapIndicator.HideHandTapIcon();
                // The same registration pair as in the kitchen milestone, used here to move from
                // the room to the exterior.
                TutorialGameManager.S.canViewTransfer = true;
                TutorialGameManager.S.currentMilestone = this;
                TutorialGameManager.S.RoomToExterior();
                break;
            case 8:
                // Both listing panels slide out and disable themselves in their callbacks, while
                // the HUD elements below are hidden at once, without animation.
                listHousePopoutAnimObject.PlayObjectDisappearAnim(() => 
                {
                    listHousePopout.gameObject.SetActive(false);
                }, 3.0f);
                ListHousePanel2.PlayObjectDisappearAnim(() => 
                {
                    ListHousePanel2.gameObject.SetActive(false);
                }, 3.0f);
                checklistButton.SetActive(false);
                ListHouseIconStarbar.SetActive(false);
                currencyHUD.SetActive(false);
                renovationButton.SetActive(false);
                changeViewButton.SetActive(false);
                backViewButton.SetActive(false);
                TutorialAudioManager.S.PlayListHouseSound();
                BuyListSellFanfareGO.PlayListAnimation_Start();
                // The fanfare starts before it is bound to this milestone, and step 9 ends its
                // animation.
                BuyListSellFanfareGO.currentMilestone = this;
                break;
            case 9:
                // prepare for the daily task
                BuyListSellFanfareGO.PlayListAnimation_End();
                offersIcon.SetActive(true);
                // A half-second countdown. It ends by advancing to step 10, which brings back the
                // checklist button and the currency HUD.
                StartCoroutine(OfferTimer(0.5f));
                break;
            case 10:
                // Show UI (Checklist)
                checklistButton.SetActive(true);
                checklistIcon.SetActive(false);
                currencyHUD.SetActive(true);
                break;
            case 11:
                TutorialAudioManager.S.PlayOfferComingSound();
                // Replaces the countdown text that OfferTimer left in the time bar.
                ListHouseIconTimebarText.text = "New Offer!";
                ListHouseIconTimebar.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Runs before step 0. It makes both listing buttons interactable, shows the star bar, pins the
    /// hand icon to the list-house icon's current position (not following it), and shows the hint.
    /// </summary>
    public override void Init()
    {
        ListHousePanelButton.SetInteractable(true);

        ListHouseIcon.gameObject.SetActive(true);
        ListHouseIconButton.currentMasterMilestone = this;
        ListHouseIconButton.SetInteractable(true);
        ListHouseIconStarbar.SetActive(true);

        HandTapIndicatorLocator.isFollowingAnchor = false;
        tempV2.x = ListHouseIcon.transform.position.x;
        tempV2.y = ListHouseIcon.transform.position.y;
        HandTapIndicator.SetTapIconPosition(tempV2);
        HandTapIndicator.ShowHandTapIcon();

        SetHint(GameTextManager._instance.GetText("tapChecklistTooltip", GameTextManager.GameTextType.dialogue,"Tap Checklist icon."));
        ShowHint();
    }
    /// <summary>
    /// Writes the whole seconds left into the time bar text each wait, then calls IncreaseStep
    /// once. With time 0.5 the text reads "Offer in 0s" for the whole half second.
    /// </summary>
    IEnumerator OfferTimer(float time)
    {
        float currentTime = time;
        // The test is >= 0, so one more update runs when the remaining time reaches exactly zero.
        while (currentTime >= 0)
        {
            ListHouseIconTimebarText.text = "Offer in " + (int)Mathf.Floor(currentTime) + "s";

            currentTime -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        IncreaseStep();

        yield return 0;
    }
}
