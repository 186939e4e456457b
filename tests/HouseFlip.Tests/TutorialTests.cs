// Jobs 32 and 33: the first-run tutorial played through as a player would, and an in-game milestone starting once the game has loaded.
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void FirstRunPlaysTheTutorialThroughToTheMainMenu()
    {
        Game.Boot(TestGame.Fresh());
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "DedicatedTutorial"));
        TutorialMilestone[] milestones = Object.FindObjectOfType<TutorialMainManager>().mileStones;
        string[] ends = null;
        Assert.True(EngineHost.RunUntil(() =>
        {
            Play();
            if (PlayerPrefs.GetInt("TutorialDone") == 1) ends = milestones.Select(m => m.name + " " + m.currentStep).ToArray();
            return ends != null;
        }, 10000), string.Join(", ", milestones.Select(m => m.name + " " + m.currentStep)));
        // each milestone ended on its last step: nothing advanced one after it had finished
        Assert.Equal(milestones.Select(m => m.name + " " + m.RequireStep), ends);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu"));
    }

    [Fact]
    public void AfterLoadingAnInGameMilestoneStartsWhenItsConditionHolds()
    {
        TestGame.StartToOverworld();
        // the start gate's first check: a player new to the game (no house yet) gets the in-game milestones
        Assert.Equal(1, PlayerPrefs.GetInt("InGameTutorialDone"));
        Assert.True(ManagerScript.S.DoneTutorial);
        // the city-unlocked handoff, as the HUD's in-game tutorial holds it
        InGameTutorialMainManager manager = InGameTutorialMainManager.S;
        IG_MS_NewCityUnlocked handoff = SceneKit.At<IG_MS_NewCityUnlocked>(manager.gameObject, "IG_MS_NewCityUnlocked");
        handoff.tutorialMainPanel = SceneKit.Path(handoff.gameObject, "Panel");
        handoff.tutorialMainPanel.SetActive(false);
        handoff.blockPanel = SceneKit.At<TutorialBlockPanel>(handoff.gameObject, "BlockPanel");
        handoff.RequireStep = 0;
        handoff.repeatable = true;
        manager.mileStones.Add(handoff);
        EngineHost.Run(3);
        Assert.False(handoff.tutorialMainPanel.activeSelf);

        PlayerPrefs.SetInt("NewCityUnlocked", 1);   // what ProfileManager sets when a city unlocks
        EngineHost.Run(1);
        Assert.True(handoff.tutorialMainPanel.activeSelf);
        EngineHost.RunFor(1.5f);
        Assert.False(handoff.tutorialMainPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("NewCityUnlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("EnteredNewCity"));
        Assert.Equal(-1, handoff.currentStep);   // finished and ready for the next city
    }

    // One move of the player: nothing while the block panel is up; else tap the speech on (the first tap completes the
    // rolling text), tap the button a hand points at or the finished renovation timer, or press and hold where the
    // holding hand points.
    static void Play()
    {
        if (Object.FindObjectOfType<TutorialBlockPanel>() != null) return;
        TutorialTapEvent speech = Object.FindObjectOfType<TutorialTapEvent>();
        if (speech != null)
        {
            GameObject skip = Object.FindObjectOfType<TutorialDialogueSystem>().skipPanel;
            EventSystem.Click(skip.activeInHierarchy ? skip : speech.gameObject);
            return;
        }
        TutorialButtonEvent[] buttons = Object.FindObjectsOfType<TutorialButtonEvent>().Where(b => b.GetComponent<Button>().interactable).ToArray();
        TutorialButtonEvent target = Object.FindObjectsOfType<TutorialHandTapIcon>()
            .SelectMany(hand => buttons.Where(b => Vector2.Distance(b.transform.position, hand.transform.position) < 1f)).FirstOrDefault();
        TutorialTimeHover timer = Object.FindObjectOfType<TutorialTimeHover>();
        if (target == null && timer != null) target = buttons.FirstOrDefault(b => b.transform.IsChildOf(timer.transform));
        if (target != null) { EventSystem.Click(target.gameObject); return; }
        TutorialHandHoldIcon hold = Object.FindObjectOfType<TutorialHandHoldIcon>();
        if (hold != null)
        {
            var press = new Gesture { position = Camera.main.WorldToScreenPoint(hold.GetComponent<TutorialIconUIScript>().GetPos()), touchCount = 1 };
            press.startPosition = press.position;
            EasyTouch.Feed(EasyTouch.EvtType.On_TouchStart, press);
            EasyTouch.Feed(EasyTouch.EvtType.On_LongTap, press);
        }
    }
}
