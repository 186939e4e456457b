// What the HouseRush scene holds (the card mini-game that speeds a renovation): the camera; the "HouseRush" canvas with
// HouseRushController and the first game's HouseRushTutorialManager beside it; the 5x5 board (a GridLayoutGroup) and the
// deck's six rows of face-down cards; the board's intro animation, whose event (HouseRushBoardAnimationController.
// StartBoardCardsFlip) flips the cards into play; the moves counter, the timer, the near-win and win effects; and the
// panels that end a game: "nice try" (play again for its hearts, or back to the house) and the 2x-speed and full-rush
// outros (their button collects the reward). The sprites the inspector holds (card icons and covers) are blank art.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Build_HouseRush()
    {
        GameObject camera = SceneKit.MainCamera();
        GameObject rush = SceneKit.Path((Transform)null, "HouseRush");
        rush.AddComponent<Canvas>();
        HouseRushTutorialManager tutorial = rush.AddComponent<HouseRushTutorialManager>();
        tutorial.stepPanels = new GameObject[5];
        for (int i = 0; i < tutorial.stepPanels.Length; i++) { tutorial.stepPanels[i] = SceneKit.Path(rush, "Tutorial/Step" + i); SceneKit.At<Button>(tutorial.stepPanels[i], "OK"); }
        HouseRushController game = rush.AddComponent<HouseRushController>();

        game.board = SceneKit.At<GridLayoutGroup>(rush, "board").transform;
        game.deck = SceneKit.Path(rush, "deck").transform;
        for (int i = 0; i < 6; i++) SceneKit.Path(game.deck, "Row" + i);
        GameObject intro = SceneKit.Path(rush, "boardAnimator");
        intro.AddComponent<HouseRushBoardAnimationController>().houseRushController = game;
        AnimationClip clip = new AnimationClip("BoardIntro", 1f);
        clip.AddEvent(new AnimationEvent { functionName = "StartBoardCardsFlip", time = 1f });
        game.boardAnimator = intro.AddComponent<Animator>();
        game.boardAnimator.runtimeAnimatorController = new RuntimeAnimatorController(clip) { DefaultState = "BoardIntro" };
        foreach (string glow in new[] { "Glow_Inner", "Glow2", "Glow1a", "Outer_Glow_Almost_5" }) SceneKit.At<ParticleSystem>(rush, "lastOfRow/" + glow);

        // the end of a game: play again (its label, then the hearts it costs: child 1) or leave; collect a win
        game.niceTry = SceneKit.Path(rush, "niceTry");
        game.playAgainButton = SceneKit.At<Button>(game.niceTry, "PlayAgain");
        game.playAgainText = SceneKit.At<HFTextUIHelper>(game.playAgainButton.gameObject, "Label");
        game.costText = SceneKit.At<Text>(game.playAgainButton.gameObject, "Cost/Text");
        game.playAgainButton.onClick.AddListener(game.PlayAgain);
        SceneKit.At<Button>(game.niceTry, "Leave").onClick.AddListener(game.ReturnToHouse);
        foreach (string outro in new[] { "Speed2xOutro", "FullRushOutro" }) SceneKit.At<Button>(rush, outro + "/Collect").onClick.AddListener(game.GetReward);
        SceneKit.Fill(game, rush);
        foreach (GameObject effect in new[] { game.niceTry, game.Speed2xOutro, game.FullRushOutro, game.oneRowVert, game.oneRowHor, game.oneRowDiag,
            game.twoRowsHor, game.twoRowsDiag, game.towRowsVert, game.winTileGlow, game.plusOneEffect }) effect.SetActive(false);

        game.tileCover = Resources.Load<Sprite>("HouseRush/tile_cover");
        game.blankCover = Resources.Load<Sprite>("HouseRush/blank_cover");
        for (int i = 0; i < 25; i++)
        {
            game.icons.Add(Resources.Load<Sprite>("HouseRush/icon_" + i));
            game.iconsColor.Add(Resources.Load<Sprite>("HouseRush/icon_color_" + i));
        }
        for (int i = 0; i < 4; i++)
        {
            game.covers.Add(Resources.Load<Sprite>("HouseRush/cover_" + i));
            game.coversLarge.Add(Resources.Load<Sprite>("HouseRush/cover_large_" + i));
        }
    }

    // A card (on the board, or face down in the deck; tapping a deck card plays it): its button and fade on the root, its
    // face (covers, icon, picture, number) under "tileFace", the sheen and shockwave effects.
    static void Register_HouseRush()
    {
        Resources.Register("Prefabs/HouseRushCard", () =>
        {
            GameObject card = new GameObject("HouseRushCard");
            CardController controller = card.AddComponent<CardController>();
            controller.button = card.AddComponent<Button>();
            controller.canvasGroup = card.AddComponent<CanvasGroup>();
            controller.tileFace = SceneKit.Path(card, "tileFace");
            SceneKit.Fill(controller, controller.tileFace);
            return card;
        });
    }
}
