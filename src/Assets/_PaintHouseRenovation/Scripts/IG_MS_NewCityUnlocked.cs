using UnityEngine;


/// <summary>
/// Single-step milestone that shows nothing. It clears the unlock flag and hands off to the main
/// menu.
/// </summary>
public class IG_MS_NewCityUnlocked : InGameTutorialMilestone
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
        MilestoneKeyString = "IG_MS_CityUnlocked";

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
        // Starts whenever NewCityUnlocked is 1. Step 0 sets it back to 0, so it does not start
        // again until the flag is set once more.
        if (PlayerPrefs.GetInt("NewCityUnlocked") == 1)
        {
            return true;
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
                // Init turned the panel on, so it is switched straight back off.
                tutorialMainPanel.SetActive(false);
                PlayerPrefs.SetInt("NewCityUnlocked", 0);
                // Setting both keys in the same step means the unlock is consumed exactly when the
                // main-menu animation is requested.
                PlayerPrefs.SetInt("EnteredNewCity", 1);//to play the animation in the main menu
                break;
        }
    }
}
