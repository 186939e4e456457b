// Jobs 32 and 33: the first-run tutorial and an in-game milestone, played through as a player would.
using System.Linq;
using HedgehogTeam.EasyTouch;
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

    // Job 33: a player new to the game (no house yet) gets the in-game milestones at the start gate; on the world map the
    // player taps the first city, and in its neighborhood IG_MS_VisitHouse starts; played where its hands point, it ends
    // on the open house's card, saved as done; the View button enters the house, where the next one (IG_MS_CollectTree)
    // starts. A restart doesn't run it again.
    [Fact]
    public void InGameMilestone_VisitHousePlaysFromTheStartGateToTheOpenHouse()
    {
        TestGame.StartToOverworld();
        Assert.Equal(1, PlayerPrefs.GetInt("InGameTutorialDone"));
        InGameTutorialMainManager manager = InGameTutorialMainManager.S;
        IG_MS_VisitHouse visit = manager.GetComponentInChildren<IG_MS_VisitHouse>();
        Assert.Equal(0, PlayerPrefs.GetInt("IG_MS_VisitHouse"));
        EngineHost.RunFor(1.5f);
        TapCity();
        Assert.True(EngineHost.RunUntil(() => { TutorialPlayer.Move(); return PlayerPrefs.GetInt("IG_MS_VisitHouse") == 1; }, 3000), "step " + visit.currentStep);
        NeighborhoodManagerScript hood = NeighborhoodManagerScript.S;
        Assert.True(hood.openHouseUI.activeSelf);
        Assert.False(visit.tutorialMainPanel.activeSelf);
        Assert.DoesNotContain(visit, manager.mileStones);

        hood.viewButton.Press();
        IG_MS_CollectTree tree = manager.GetComponentInChildren<IG_MS_CollectTree>();
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "House" && tree.currentStep == 0));

        Game.Restart();
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld));
        EngineHost.RunFor(1.5f);
        TapCity();
        Assert.True(EngineHost.RunUntil(() => NeighborhoodManagerScript.S != null && NeighborhoodManagerScript.S.Market != null));
        EngineHost.RunFor(2f);
        Assert.DoesNotContain(InGameTutorialMainManager.S.mileStones, m => m is IG_MS_VisitHouse);
        Assert.False(InGameTutorialMainManager.S.isMilestoneRunning);
    }

    static void TapCity()
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(GameObject.Find("WorldMap(Clone)").transform.Find("0").position);
        EasyTouch.Feed(EasyTouch.EvtType.On_SimpleTap, new Gesture { position = screen, startPosition = screen, touchCount = 1 });
    }
}
