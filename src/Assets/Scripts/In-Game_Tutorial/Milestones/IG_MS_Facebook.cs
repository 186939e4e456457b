/*
 * Runs a tutorial sequence that invites a player who is not yet connected to Facebook to connect,
 * then guides them tap by tap to the Social button and on to the connect button.
 * CheckMilestoneStart decides from the PlayerPrefs key "ConsultationTutorialDone" whether to start
 * or to mark the milestone finished, and CheckProgress performs the actions for currentStep. For
 * each guided tap, a hidden overlay button is sized and placed over the real button and given this
 * milestone as its master; the tutorial then invokes the real button's onClick itself. NoThanks
 * and ConnectToFacebook record the player's choice, and the noFaceBook flag selects the branch
 * taken in steps 3 and 4.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class IG_MS_Facebook : InGameTutorialMilestone
{
    public TutorialBlockPanel blockPanel;
    public TutorialHandTapIcon HandTapIndicator;
    public TutorialIconUIScript tapIconLocator;

    public TutorialHiddenButtonIcon hiddenButton;
    public TutorialButtonEvent hiddenButtonEvent;
    public TutorialIconUIScript hiddenButtonLocator;

    public GameObject facebookConnect;

    public Button socialButton;
    public Button connectFacebookButton;

    /// <summary>
    /// Set only by NoThanks; it switches steps 3 and 4 from the guided path to a closing line and
    /// an early finish.
    /// </summary>
    bool noFaceBook = false;

    static HFAnimUIObjectScript.AnimationEventCallback apc;

    private void Awake()
    {
        MilestoneKeyString = "IG_MS_Facebook";
    }

    public override void Init()
    {
        tutorialMainPanel.SetActive(true);
        // Registers this milestone with the block panel before the one-second freeze, which the
        // panel handles on this milestone's behalf.
        blockPanel.currentMilestone = this;
        StartCoroutine(blockPanel.Freeze(1f));
    }

    public override bool CheckMilestoneStart()
    {
        // Value 1 is the only one that starts the sequence. It is rewritten to 2 before returning
        // true, so a later check that finds 2 treats the sequence as already seen: it stores -1
        // and finishes without replaying.
        if (PlayerPrefs.GetInt("ConsultationTutorialDone") == 1)
        {
            if (!ManagerUIScript.S.IsConnectedToFacebook)
            {
                PlayerPrefs.SetInt("ConsultationTutorialDone", 2);
                return true;
            }
            else
            {
                // Value 3 marks that the player was already connected when the check ran, so the
                // milestone finishes without showing anything.
                PlayerPrefs.SetInt("ConsultationTutorialDone", 3);
                repeatable = false;
                SetAsFinished(true);
            }
        }
        else if (PlayerPrefs.GetInt("ConsultationTutorialDone") == -1)
        {
            repeatable = false;
            SetAsFinished(true);
        }
        else if (PlayerPrefs.GetInt("ConsultationTutorialDone") == 2)
        {
            PlayerPrefs.SetInt("ConsultationTutorialDone", -1);
            repeatable = false;
            SetAsFinished(true);
        }
        // Any value other than 1 with no Facebook connection, including the default 0, leaves the
        // milestone neither started nor finished.
        return false;
    }

    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));
        switch (currentStep)
        {
            case 0:
                Speak(
                    TutorialDialogueSystem.character.Chip,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("playerBuysSecondHouse", GameTextManager.GameTextType.dialogue, "You've got House Flip down! Hey Jo, I think we might have some competition on our hands."),
                    TutorialDialogueSystem.Expression.HAPPY,
                    null);
                break;
            case 1:
                Speak(
                    TutorialDialogueSystem.character.Jo,
                    TutorialDialogueSystem.character.Both,
                    GameTextManager._instance.GetText("whyConnectWithFacebook", GameTextManager.GameTextType.dialogue, "There’s no need to flip homes all alone! You can connect with Facebook to play with friends and renovate even faster."),
                    TutorialDialogueSystem.Expression.HAPPY,
                    null);
                break;
            case 2:
                HideSpeak();
                facebookConnect.SetActive(true);
                // The empty delegate is passed as the completion callback, so nothing runs when
                // the appear animation ends.
                facebookConnect.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate { }, 3f);
                break;
            case 3:
                // Declining skips the animation and only shows Jo's reminder about the upper-left
                // button.
                if (noFaceBook)
                {
                    Speak
                        (
                            TutorialDialogueSystem.character.Jo,
                            TutorialDialogueSystem.character.Both,
                            GameTextManager._instance.GetText("noThanksToConnectingToFacebook", GameTextManager.GameTextType.dialogue, "If you change your mind, you can always tap on the button in the upper left corner to connect to Facebook."),
                            TutorialDialogueSystem.Expression.HAPPY,
                            null);
                }
                else
                {
                    // Here the step is advanced from the animation's completion callback, after
                    // the 0.5 second disappear animation, rather than at once.
                    facebookConnect.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate {
                        IncreaseStep();
                        facebookConnect.SetActive(false);
                    }, 0.5f);
                }
                break;
            case 4:
                if (noFaceBook)
                {
                    Debug.Log(DebugInfo.ColorString(GetType().Name + " noFaceBook: " + noFaceBook, Color.yellow));
                    HideSpeak();
                    tutorialMainPanel.SetActive(false);
                    // Passing false finishes the milestone on the decline path, which never
                    // reaches the Social or connect-button steps.
                    SetAsFinished(false);
                }
                else
                {
                    ShowHint();
                    SetHint(GameTextManager._instance.GetText("tapSocialIcon", GameTextManager.GameTextType.dialogue, "Tap Social icon."));
                    // The hand icon is placed at the Social button's world x and y. The overlay
                    // then copies that button's size, scale, pivot and position so that a tap
                    // lands on the overlay rather than on the real button.
                    tempV2.x = socialButton.transform.position.x;
                    tempV2.y = socialButton.transform.position.y;
                    HandTapIndicator.SetTapIconPosition(tempV2);
                    HandTapIndicator.ShowHandTapIcon();
                    hiddenButton.ShowHandTapIcon();
                    tempV2.x = socialButton.GetComponent<RectTransform>().rect.width;
                    tempV2.y = socialButton.GetComponent<RectTransform>().rect.height;
                    // sizeDelta takes the rect's width and height, which equal the drawn size only
                    // when the overlay's anchors are not stretched.
                    hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
                    hiddenButton.GetComponent<RectTransform>().localScale = socialButton.GetComponent<RectTransform>().localScale;
                    hiddenButton.GetComponent<RectTransform>().pivot = socialButton.GetComponent<RectTransform>().pivot;
                    hiddenButton.GetComponent<RectTransform>().position = socialButton.GetComponent<RectTransform>().position;
                    hiddenButtonLocator.isFollowingAnchor = false;
                    hiddenButtonEvent.currentMasterMilestone = this;
                    hiddenButtonEvent.SetInteractable(true);
                }
                break;
            case 5:
                HideHint();
                HandTapIndicator.HideHandTapIcon();
                // The tutorial clicks the real Social button itself, so the menu opens just as it
                // would for a direct tap.
                socialButton.onClick.Invoke();
                StartCoroutine(blockPanel.Freeze(1f));
                break;
            case 6:
                // Same overlay alignment as step 4, aimed at the connect-Facebook button.
                blockPanel.On();
                tempV2.x = connectFacebookButton.transform.position.x;
                tempV2.y = connectFacebookButton.transform.position.y;
                HandTapIndicator.SetTapIconPosition(tempV2);
                HandTapIndicator.ShowHandTapIcon();
                hiddenButton.ShowHandTapIcon();
                tempV2.x = connectFacebookButton.GetComponent<RectTransform>().rect.width;
                tempV2.y = connectFacebookButton.GetComponent<RectTransform>().rect.height;
                hiddenButton.GetComponent<RectTransform>().sizeDelta = tempV2;
                hiddenButton.GetComponent<RectTransform>().localScale = connectFacebookButton.GetComponent<RectTransform>().localScale;
                hiddenButton.GetComponent<RectTransform>().pivot = connectFacebookButton.GetComponent<RectTransform>().pivot;
                hiddenButton.GetComponent<RectTransform>().position = connectFacebookButton.GetComponent<RectTransform>().position;
                hiddenButtonLocator.isFollowingAnchor = false;
                hiddenButtonEvent.currentMasterMilestone = this;
                hiddenButtonEvent.SetInteractable(true);
                break;
            case 7:
                HandTapIndicator.HideHandTapIcon();
                connectFacebookButton.onClick.Invoke();
                StartCoroutine(blockPanel.Freeze(1f));
                tapIconLocator.isFollowingAnchor = false;
                hiddenButtonLocator.isFollowingAnchor = false;
                HandTapIndicator.HideHandTapIcon();
                hiddenButton.HideHiddenIcon();
                // Stores -1, so later CheckMilestoneStart calls finish the milestone at once
                // instead of running it again.
                PlayerPrefs.SetInt("ConsultationTutorialDone", -1);
                tutorialMainPanel.SetActive(false);
                break;
        }
    }

    public void NoThanks()
    {
        // Hides the invitation and any guidance and stores -1. It does not advance the step
        // itself, so case 3 reads noFaceBook once the step moves on.
        facebookConnect.SetActive(false);
        HandTapIndicator.HideHandTapIcon();
        StartCoroutine(blockPanel.Freeze(1f));
        tapIconLocator.isFollowingAnchor = false;
        hiddenButtonLocator.isFollowingAnchor = false;
        HandTapIndicator.HideHandTapIcon();
        hiddenButton.HideHiddenIcon();
        PlayerPrefs.SetInt("ConsultationTutorialDone", -1);
        AnalyticsManager.S.RegisterTutorialFacebookComplete(false);
        noFaceBook = true;
    }

    public void ConnectToFacebook()
    {
        // Advances the step directly, and step 3 then plays the panel's disappear animation before
        // moving on.
        AnalyticsManager.S.RegisterTutorialFacebookComplete(true);
        IncreaseStep();
    }
}
