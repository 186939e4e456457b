// Jobs 32 and 33: the first-run tutorial played through as a player would, and an in-game milestone starting once the game has loaded.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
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
            TutorialPlayer.Move();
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
}
