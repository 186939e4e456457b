using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Two-step milestone that shows one of two reminder prompts and then closes the notification
/// request menu.
/// </summary>
public class IG_MS_PushNotifications : InGameTutorialMilestone
{
    public TutorialBlockPanel blockPanel;
    public GameObject backButton;

    public TutorialHandTapIcon HandTapIndicator;
    public TutorialIconUIScript HandTapLocator;

    public TutorialHandTapFlippedInversedIcon HandTapFlippedInversedIndicator;
    public TutorialIconUIScript HandTapFlippedInversedLocator;

    public TutorialHiddenButtonIcon hiddenButton;
    public TutorialButtonEvent hiddenButtonEvent;
    public TutorialIconUIScript hiddenButtonLocator;


    void Awake()
    {
        // note: after Start() function has run, the instance would change to itself, so this is for pre-start usage only
        MilestoneKeyString = "IG_MS_PushNotifications";

    }

    public override void Init()
    {
        // enbable ui
        tutorialMainPanel.SetActive(true);

        // Setting up BlockPanel to the MS
        blockPanel.currentMilestone = this;

        // setup block panel
        StartCoroutine(blockPanel.Freeze(1.0f));
    }

    public override bool CheckMilestoneStart()
    {
        // Only values 1 and 2 start this milestone. A missing key reads as 0 and never starts it,
        // and neither does 3 or more.
        if (PlayerPrefs.GetInt("PushNotificationReminder") > 0 && PlayerPrefs.GetInt("PushNotificationReminder") < 3)
        {
            // You can only see this once per career progression completion and only if you finished the tutorial introduction
            if (PlayerPrefs.GetInt(playerPrefCheck) == 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString("" + GetType().Name + " Step: " + currentStep, Color.yellow));

        // check if the condition has triggered for the next step
        switch (currentStep)
        {
            case 0:
                // choose push notification
                if (PlayerPrefs.GetInt("PushNotificationReminder") == 1)
                {
                    Speak(
                        TutorialDialogueSystem.character.Chip,
                        TutorialDialogueSystem.character.Both,
                        GameTextManager._instance.GetText("pushNotification1", GameTextManager.GameTextType.game, "Looks like your jobs are taking some time.  Do you want us to remind you when they're done?"),
                        TutorialDialogueSystem.Expression.HAPPY,
                        null
                    );
                    // Both branches reset the reminder to 0, which fails the range check above, so
                    // the prompt does not repeat until the value is set to 1 or 2 again.
                    PlayerPrefs.SetInt("PushNotificationReminder", 0);
                }
                else
                {
                    Speak(
                        TutorialDialogueSystem.character.Chip,
                        TutorialDialogueSystem.character.Both,
                        GameTextManager._instance.GetText("pushNotification2", GameTextManager.GameTextType.game, "Your next offer will come in soon. Do you want us to remind you when the bid comes through?"),
                        TutorialDialogueSystem.Expression.HAPPY,
                        null
                    );
                    PlayerPrefs.SetInt("PushNotificationReminder", 0);
                }
                break;
            case 1:
                // push notification scenario
                blockPanel.Off();

                // Close menu and complete scenario
                ManagerUIScript.S.HideRequestNotificationsMenu(false);
                HideSpeak();
                tutorialMainPanel.SetActive(false);
                break;
        }
    }
}
