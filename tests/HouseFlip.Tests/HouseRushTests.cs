// Job 16: the House Rush mini-game, opened from a renovation's rush panel: a paid play, a board of 25 cards to match from
// the deck, and a win that speeds the renovation up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HouseRushTests
{
    // In the owned house, the kitchen's floor under way (an hour), played at before (gamesPlayed) by a player who knows the game;
    // in the kitchen, the renovation's timer opens the rush panel.
    static RenovationRushUIScript RenovatingKitchen(int gamesPlayed)
    {
        ManagerScript m = ManagerScript.S;
        m.HouseRushTutorialDone = true;
        TestGame.EnterOwnedHouse(3);
        m.RenovationManagerSetRenovation(1, CollectionToolUIScript.CollectionType.floors, -1, 1, 100, 10, 3600, -1, -1, false, -1, false);
        m.Renovations[0].GamesPlayed = gamesPlayed;
        GameUIScript.S.CurrentRoom = 1;
        GameManagerScript.S.DirectToRoom();
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove && GameManagerScript.S.HoveringTimers[0].activeSelf));
        GameManagerScript.S.HoveringTimers[0].GetComponent<TimeHoverUIScript>().collectButton.Press();
        EngineHost.Run(2);
        TestGame.Thrown.Clear();
        return GameUIScript.S.renoRushUI;
    }

    // The rush panel's House Rush button; returns the game once its cards are dealt and the deck can be played.
    static HouseRushController OpenHouseRush(RenovationRushUIScript rush)
    {
        rush.houseRushButton.Press();
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "HouseRush" && Deck().Count == 25 && Deck().Values.All(c => c.button.interactable)));
        return Object.FindObjectOfType<HouseRushController>();
    }

    static Dictionary<int, CardController> Deck() { HouseRushController g = Object.FindObjectOfType<HouseRushController>(); return g == null ? new Dictionary<int, CardController>() : g.deckCardDictionary; }

    // The player taps the deck's cards of these numbers (the board places they match), one after the other as the board takes them.
    static void Play(HouseRushController game, params int[] places)
    {
        foreach (int place in places)
        {
            Assert.True(EngineHost.RunUntil(() => game.CurrentAnimationStage == HouseRushController.AnimationStage.NONE));
            game.deckCardDictionary[place].button.Press();
        }
    }

    // Job 16: a replay costs hearts (charged on the server); the top row and the left column won (two lines), the full rush
    // is collected: the renovation is done now, the game's end is reported, and the player is back in the kitchen.
    [Fact]
    public void HouseRush_TwoLinesRushTheRenovation()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        RenovationRushUIScript rush = RenovatingKitchen(1);
        int hearts = account.Hearts, cost = m.AppraiseManagerGetRenoBlood(m.Deadlines[0]) / 10;
        Assert.True(cost >= 1);
        HouseRushController game = OpenHouseRush(rush);
        Assert.Equal((hearts - cost, hearts - cost, 2), (account.Hearts, m.Blood, m.Renovations[0].GamesPlayed));

        Play(game, 0, 1, 2, 3, 4, 5, 10, 15, 20);
        Assert.True(EngineHost.RunUntil(() => game.FullRushOutro.activeSelf));
        Assert.True(EngineHost.RunUntil(() => account.Claimed.Any(c => c.StartsWith("houseRush:"))));
        Assert.StartsWith("houseRush:full_rush:2:", account.Claimed.Single(c => c.StartsWith("houseRush:")));
        Assert.True(m.Deadlines[0] > m.CurrentTime);
        game.FullRushOutro.GetComponentInChildren<UnityEngine.UI.Button>().Press();
        Assert.True(m.Deadlines[0] <= m.CurrentTime);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "House" && GameManagerScript.S.doneLoading));
        EngineHost.RunFor(0.5f);
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove));
        Assert.Equal((1, GameUIScript.UIState.Room), (GameUIScript.S.CurrentRoom, GameUIScript.S.CurrentUIState));
        Assert.True(EngineHost.RunUntil(() => (ulong)account.UserData["profile"]["deadLines"][0] <= m.CurrentTime));
        Assert.Single(account.Claimed, c => c.StartsWith("houseRush:"));
        Assert.Empty(TestGame.Thrown);
    }

    // One line in twelve moves doubles the renovation's speed: collected, what is left of it takes half the time.
    [Fact]
    public void HouseRush_OneLineDoublesTheSpeed()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        HouseRushController game = OpenHouseRush(RenovatingKitchen(1));
        Play(game, 0, 1, 2, 3, 4, 5, 6, 7, 10, 11, 12, 15);
        Assert.True(EngineHost.RunUntil(() => game.Speed2xOutro.activeSelf && account.Claimed.Any(c => c.StartsWith("houseRush:"))));
        Assert.StartsWith("houseRush:1x:2:", account.Claimed.Single(c => c.StartsWith("houseRush:")));
        ulong left = m.Deadlines[0] - m.CurrentTime;
        game.Speed2xOutro.GetComponentInChildren<UnityEngine.UI.Button>().Press();
        Assert.Equal(2, m.Renovations[0].Multiplier);
        Assert.InRange((double)(m.Deadlines[0] - m.CurrentTime), left / 2 - 100, left / 2 + 100);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "House" && GameManagerScript.S.doneLoading));
        Assert.Empty(TestGame.Thrown);
    }

    // A player's first game is the walkthrough: the board waits on the first hint; whatever cards are tapped, the board takes the
    // walkthrough's (the middle row, then the middle column: a full rush), and the walkthrough is done for good.
    [Fact]
    public void HouseRush_FirstGameIsTheWalkthrough()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        RenovationRushUIScript rush = RenovatingKitchen(0);
        m.HouseRushTutorialDone = false;
        rush.houseRushButton.Press();
        HouseRushTutorialManager tutorial = null;
        Assert.True(EngineHost.RunUntil(() => (tutorial = Object.FindObjectOfType<HouseRushTutorialManager>()) != null && tutorial.stepPanels[0].activeSelf));
        HouseRushController game = tutorial.GetComponent<HouseRushController>();
        Assert.Equal(HouseRushController.AnimationStage.PAUSED, game.CurrentAnimationStage);
        tutorial.stepPanels[0].GetComponentInChildren<UnityEngine.UI.Button>().Press();
        Play(game, 0, 3, 5, 6, 8, 9, 15, 16, 18, 20, 21, 23);
        Assert.True(EngineHost.RunUntil(() => game.FullRushOutro.activeSelf));
        Assert.Equal(new[] { 1, 2, 4, 7, 10, 11, 12, 13, 14, 17, 19, 22 }, game.boardCardDictionary.Where(x => x.Value.isShowing).Select(x => x.Key).OrderBy(x => x));
        Assert.True(EngineHost.RunUntil(() => m.HouseRushTutorialDone));
        game.FullRushOutro.GetComponentInChildren<UnityEngine.UI.Button>().Press();
        Assert.True(EngineHost.RunUntil(() => (string)account.UserData["profile"]["houseRushTutorialDone"] == "true"));
        Assert.Empty(TestGame.Thrown);
    }

    // A lost game (twelve moves, no line) rushes nothing: the loss is reported, and the "nice try" panel offers another game
    // for its hearts; the new game deals a fresh board with one move more.
    [Fact]
    public void HouseRush_LostGameGivesAMoveMoreNextTime()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        HouseRushController game = OpenHouseRush(RenovatingKitchen(1));
        ulong deadline = m.Deadlines[0];
        Play(game, 0, 1, 2, 5, 6, 7, 10, 11, 12, 15, 16, 17);
        Assert.True(EngineHost.RunUntil(() => game.niceTry.activeSelf && account.Claimed.Any(c => c.StartsWith("houseRush:"))));
        Assert.StartsWith("houseRush:loss:2:", account.Claimed.Single(c => c.StartsWith("houseRush:")));
        Assert.Equal((deadline, 1, 1), (m.Deadlines[0], m.Renovations[0].Multiplier, m.Renovations[0].HouseRushLosses));
        int cost = m.AppraiseManagerGetRenoBlood(deadline) / 10, hearts = account.Hearts;
        Assert.Equal(cost.ToString(), game.costText.text);

        game.playAgainButton.Press();
        Assert.True(EngineHost.RunUntil(() => account.Hearts == hearts - cost && game.movesLeftText.text == "13"));
        Assert.Equal((hearts - cost, 3), (m.Blood, m.Renovations[0].GamesPlayed));
        Assert.DoesNotContain(game.boardCardDictionary.Values, c => c.isShowing);
        Assert.Empty(TestGame.Thrown);
    }

    // The play's price: the first game on a renovation is free, a replay costs hearts; with too few the store's guide comes
    // up instead, nothing is charged and the player stays in the house.
    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void HouseRush_ReplaysNeedHearts(int gamesPlayed, bool opens)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        RenovationRushUIScript rush = RenovatingKitchen(gamesPlayed);
        (m.Blood, account.Hearts) = (0, 0);
        rush.houseRushButton.Press();
        EngineHost.RunFor(2f);
        Assert.Equal(opens ? "HouseRush" : "House", SceneManager.GetActiveScene().name);
        Assert.Equal(!opens, ManagerUIScript.S.guideWarningPanel.activeInHierarchy);
        Assert.Equal((opens ? 1 : 0, gamesPlayed + (opens ? 1 : 0)), (Game.Server.Calls.Count(c => c.EndsWith("purchaser/playHouseRush")), m.Renovations[0].GamesPlayed));
        Assert.Equal((0, 0), (m.Blood, account.Hearts));
        Assert.Empty(TestGame.Thrown);
    }
}
