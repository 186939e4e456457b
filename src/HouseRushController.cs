/*
 * Runs a five-by-five tile-matching mini-game. There are 25 board cards and 25 covered deck cards
 * that share ids, and picking a deck card flies its face onto the board card with the same id.
 * Update treats animationStage as a small state machine: the coroutines it starts set the next
 * stage when they finish, so setup runs SetupGame, then CARDSFLIP into FlipCards, then CARDSFADOUT
 * into the two fade coroutines. While the stage is NONE, CheckForWin scans the cards grid each
 * frame for rows, columns and the two diagonals that are one tile short or complete, and marks
 * them with glows and flashes. When the picks run out or two lines are complete, the result goes
 * through CloudStorageDataManager (when ManagerScript.S exists), and Update then chooses the lose
 * or win outro that PlayAgain or GetReward continue from.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class HouseRushController : MonoBehaviour
{
    #region Inspector
    [Header("References:")]
    public Transform board;
    public Transform deck;
    public Sprite tileCover;
    public Sprite blankCover;
    public Image backgroundImage;
    public Image boardImage;
    public Image rewardImage;
    public Image clothImage;
    public Image movesImage;
    public Image rightPlantImage;
    public Image leftPlantImage;

    [Space(5)]
    public Text movesLeftText;
    public GameObject niceTry;
    /// <summary>
    /// Turned on by Update when the game ends with one completed line (Speed2xOutro) or two
    /// (FullRushOutro).
    /// </summary>
    public GameObject Speed2xOutro;
    public GameObject FullRushOutro;
    /// <summary>
    /// Line effects that the Show*Flash and Show*Flare coroutines move over a completed line,
    /// switch on for half a second and then hide.
    /// </summary>
    public GameObject oneRowVert;
    public GameObject oneRowHor;
    public GameObject oneRowDiag;
    /// <summary>
    /// Template for the near-win glow: ShowTileGlow clones it under each missing tile, and Awake
    /// wraps it in a Tile4VFX so its own particle systems are stopped.
    /// </summary>
    public GameObject lastOfRow;
    public GameObject twoRowsHor;
    public GameObject twoRowsDiag;
    public GameObject towRowsVert;
    /// <summary>
    /// Template cloned by ShowTileWinGlow onto every tile of a completed line.
    /// </summary>
    public GameObject winTileGlow;
    public GameObject plusOneEffect;
    public Animator boardAnimator;
    public Animator rewardAnimator;
    public Text timerText;
    public Image timerImage;
    public Button playAgainButton;
    /// <summary>
    /// Set the first time the PLAYAGAIN stage starts SpeedTimer and not cleared in this class, so
    /// the timer coroutine is started on the first loss only.
    /// </summary>
    private bool timerOn;
    private Coroutine timerCo;
    public Text costText;
    /// <summary>
    /// Board cards keyed by id 0 to 24, in the same row-major order as the cards grid, so id 7 is
    /// row 1, column 2.
    /// </summary>
    public Dictionary<int, CardController> boardCardDictionary = new Dictionary<int, CardController>();
    /// <summary>
    /// Deck cards keyed by the same ids as the board cards; the deck card with id n shows the icon
    /// of board card n, and picking it reveals that board card.
    /// </summary>
    public Dictionary<int, CardController> deckCardDictionary = new Dictionary<int, CardController>();
    /// <summary>
    /// Holds the icon permutation for the current game: SetupGame fills it with 0 to 24 and
    /// shuffles it, and card id i uses icon iconIndexs[i] on both the board and the deck.
    /// </summary>
    public List<int> iconIndexs = new List<int>();
    public List<Sprite> icons = new List<Sprite>();
    public List<Sprite> iconsColor = new List<Sprite>();
    /// <summary>
    /// GetCoverSprite returns entries of coversLarge but wraps its counter at covers.Count, so
    /// coversLarge needs at least as many entries as covers.
    /// </summary>
    public List<Sprite> covers = new List<Sprite>();
    public List<Sprite> coversLarge = new List<Sprite>();
    public List<Image> RewardImages = new List<Image>();
    /// <summary>
    /// Update reads this each frame. NONE is the playable state in which CheckForWin runs and deck
    /// cards wiggle. SETUP, SETUPDONE, CARDPICKED and PAUSED hold the flow until a coroutine or
    /// outside code changes the stage. The rest start a step and fall back to NONE.
    /// </summary>
    public enum AnimationStage { NONE, SETUP, SETUPDONE, CARDSFLIP, CARDSFADOUT, CARDSFADEIN, CARDSETUPDONE, CARDPICKED, CARDGLOW, ROWFLASH, DIAGFLASH, LOSE, PLAYAGAIN, ONEWIN, TWOWIN, PAUSED };
    public HFTextUIHelper playAgainText;
    /// <summary>
    /// Colours for the moves-left text, chosen by SetMovesColor from the number shown: 0, 1 to 3, 4
    /// to 6, 7 to 9, and 10 or more.
    /// </summary>
    public Color zeroColor, oneThree, fourSix, sevenNine, tenTwelve;
    /// <summary>
    /// selectionCount counts picks in the current game and is compared with moves. winCount is
    /// recomputed by UpdateWinCount. renovationIndex selects the ManagerScript.S renovation entry
    /// used for losses, multiplier, cost and deadline.
    /// </summary>
    private int selectionCount = 0, winCount = 0, renovationIndex = 0, gridSize = 5;
    /// <summary>
    /// endGame is set by CheckForWin once the result has been reported, and gameOver is set by
    /// Update once it has reacted to that, so the end-of-game block in Update runs once per game.
    /// </summary>
    private bool endGame = false, gameOver = false;
    /// <summary>
    /// Bounds for the moves per game: losses raise the count from minMoves, but never past
    /// maxMoves.
    /// </summary>
    private const int minMoves = 12, maxMoves = 14;
    /// <summary>
    /// Row-major grid of the board cards, filled at the end of SetupGame; CheckForWin and the Sheen
    /// coroutines read tiles through it by row and column.
    /// </summary>
    private CardController[,] cards = new CardController[5, 5];
    /// <summary>
    /// Scratch counters used by CheckForWin during one scan and zeroed at its start and end;
    /// sectionWins is added into winCount by UpdateWinCount and starts at zero.
    /// </summary>
    private int rowCount, columnsCount, rowDiagonal1, rowDiagonal2, sectionWins = 0;
    /// <summary>
    /// selectionAllowed gates clicks and is cleared when a game ends. replay makes the new board
    /// cards' buttons interactable after PlayAgain. gameIsOver stops further line scanning once the
    /// end condition has been met.
    /// </summary>
    private bool selectionAllowed = true, replay = false, gameIsOver = false;
    #endregion

    #region Variables
    /// <summary>
    /// Every transform below deck except deck itself; SetupGame places the shuffled deck cards into
    /// these in runs of four or five.
    /// </summary>
    private List<GameObject> deckRows = new List<GameObject>();
    /// <summary>
    /// tileGlows holds near-win glow clones and tileWinGlows holds win glow clones, so each set can
    /// be destroyed as a group.
    /// </summary>
    private List<GameObject> tileGlows = new List<GameObject>();
    private List<GameObject> tileWinGlows = new List<GameObject>();
    /// <summary>
    /// Lines that already have a near-win glow (row or column index, or 1 and 2 for the diagonals),
    /// so CheckForWin adds the glow and sound once per line until ClearTileGlows empties them.
    /// </summary>
    private List<int> currentNearWinRows = new List<int>();
    private List<int> currentNearWinColumns = new List<int>();
    private List<int> currentNearWinDiag = new List<int>();
    /// <summary>
    /// Lines already counted as wins, keyed like the near-win lists; UpdateWinCount sums their
    /// sizes, so a line never counts twice.
    /// </summary>
    private List<int> currentWinRows = new List<int>();
    private List<int> currentWinColums = new List<int>();
    private List<int> currentWinDiags = new List<int>();
    private int moves = minMoves;
    private Animator deckAnimator;
    private bool firstGame = true;
    private AnimationStage animationStage;
    private HouseRushTutorialManager houseRushTutorialManager;
    private int currentLosses = 0;
    /// <summary>
    /// Board card ids revealed in order during the tutorial, whichever deck card the player taps;
    /// currentTutorialPick indexes into it.
    /// </summary>
    private int[] tutorialTiles = { 11, 7, 10, 17, 12, 19, 14, 13, 4, 22, 1, 2 };
    private int currentTutorialPick = 0;
    /// <summary>
    /// Seconds until the next idle wiggle of two deck cards; Update counts it down while the stage
    /// is NONE and restarts it at 2.
    /// </summary>
    private float timeRemaining = 2;
    private float flashDelay = 0.5f;
    /// <summary>
    /// Running index into coversLarge used by GetCoverSprite to give each deck card the next cover
    /// in turn.
    /// </summary>
    private int coverCounter = 0;
    #endregion

    #region Struct
    /// <summary>
    /// Wraps the four named child particle systems of a glow object so they can be started or
    /// stopped together.
    /// </summary>
    public struct Tile4VFX
    {
        public ParticleSystem glowInner;
        public ParticleSystem glow2;
        public ParticleSystem glow1a;
        public ParticleSystem Outer_Glow_Almost_5;

        /// <summary>
        /// Looks up the four children by exact name, so a glow prefab missing any of them fails
        /// here, and stops them so a new glow starts dark until On is called.
        /// </summary>
        public Tile4VFX(GameObject item)
        {
            glowInner = item.transform.Find("Glow_Inner").GetComponent<ParticleSystem>();
            glow2 = item.transform.Find("Glow2").GetComponent<ParticleSystem>();
            glow1a = item.transform.Find("Glow1a").GetComponent<ParticleSystem>();
            Outer_Glow_Almost_5 = item.transform.Find("Outer_Glow_Almost_5").GetComponent<ParticleSystem>();
            Off();
        }

        public void On()
        {
            glowInner.Play();
            glow2.Play();
            glow1a.Play();
            Outer_Glow_Almost_5.Play();
        }

        public void Off()
        {
            glowInner.Stop();
            glow2.Stop();
            glow1a.Stop();
            Outer_Glow_Almost_5.Stop();
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Setting the stage from outside changes what Update does on its next frame; PAUSED, for
    /// example, stops CheckForWin and the wiggle.
    /// </summary>
    public AnimationStage CurrentAnimationStage { get => animationStage; set => animationStage = value; }
    #endregion

    #region Methods
    /// <summary>
    /// Update sees CARDSFLIP on its next frame and starts the cover flip that leads into the card
    /// fades.
    /// </summary>
    public void FlipAllBordCards() { animationStage = AnimationStage.CARDSFLIP; }

    /// <summary>
    /// When ManagerScript.S exists, each themed sprite is fetched by key and assigned to its Image;
    /// without it, the sprites set on the Images stay in place.
    /// </summary>
    private void Awake()
    {
        if (ManagerScript.S != null)
        {
            Sprite houseRushImage = null;
            ManagerScript.S.GetHouseRushImages("backgroundboard", out houseRushImage);
            backgroundImage.sprite = houseRushImage;
            ManagerScript.S.GetHouseRushImages("gameboard", out houseRushImage);
            boardImage.sprite = houseRushImage;
            ManagerScript.S.GetHouseRushImages("reward", out houseRushImage);
            rewardImage.sprite = houseRushImage;
            ManagerScript.S.GetHouseRushImages("cloth_all", out houseRushImage);
            clothImage.sprite = houseRushImage;
            ManagerScript.S.GetHouseRushImages("moveleft", out houseRushImage);
            movesImage.sprite = houseRushImage;
            ManagerScript.S.GetHouseRushImages("green_right", out houseRushImage);
            rightPlantImage.sprite = houseRushImage;
            ManagerScript.S.GetHouseRushImages("green_left", out houseRushImage);
            leftPlantImage.sprite = houseRushImage;
            houseRushImage = null;
        }
        houseRushTutorialManager = gameObject.GetComponent<HouseRushTutorialManager>();
        // Built only for its constructor, which stops the particle systems on the lastOfRow
        // template itself.
        Tile4VFX lastRowVFXCombo = new Tile4VFX(lastOfRow);
        timerText.text = "0";
    }

    /// <summary>
    /// Takes the renovation index from the saved House Rush data, or 0 when there is no
    /// ManagerScript.S, before SetupGame, because SetupGame and SetMovesDisplay read losses through
    /// that index.
    /// </summary>
    private void Start()
    {
        if (ManagerScript.S == null)
        {
            renovationIndex = 0;
        }
        else
        {
            renovationIndex = ManagerScript.S.HouseRushData.RenovationIndex;
        }
        SetupGame();
        if (ManagerScript.S != null)
        {
            ManagerUIScript.S.HideInGameLoadingScreen(true, false);
            if (AudioManager.S != null) AudioManager.S.PlaySong(AudioManager.SongType.HOUSERUSH);
        }
    }

    /// <summary>
    /// Each case that starts a coroutine first sets the stage back to NONE or leaves it unchanged,
    /// so a switch case never starts the same coroutine on two frames; the coroutine then sets the
    /// stage it wants next.
    /// </summary>
    private void Update()
    {
        switch (animationStage)
        {
            // In NONE the board is checked every frame, so wins and the end of the game are
            // noticed even between picks.
            case AnimationStage.NONE:
                CheckForWin();
                break;
            case AnimationStage.SETUP:
                break;
            case AnimationStage.SETUPDONE:
                break;
            case AnimationStage.CARDSFLIP:
                animationStage = AnimationStage.NONE;
                StartCoroutine(FlipCards());
                break;
            // Both fades run at once: board tiles float up toward the deck while deck tiles float
            // down toward the board.
            case AnimationStage.CARDSFADOUT:
                animationStage = AnimationStage.NONE;
                StartCoroutine(CardsUpFade());
                StartCoroutine(CardsDownFade());
                break;
            case AnimationStage.CARDSFADEIN:
                animationStage = AnimationStage.NONE;
                break;
            case AnimationStage.CARDSETUPDONE:
                animationStage = AnimationStage.NONE;
                break;
            case AnimationStage.CARDPICKED:
                break;
            case AnimationStage.CARDGLOW:
                animationStage = AnimationStage.NONE;
                break;
            case AnimationStage.ROWFLASH:
                animationStage = AnimationStage.NONE;
                break;
            case AnimationStage.DIAGFLASH:
                animationStage = AnimationStage.NONE;
                break;
            // On a loss the deck cards drop away, and CardsFallDown then sets PLAYAGAIN to show
            // the retry panel.
            case AnimationStage.LOSE:
                animationStage = AnimationStage.NONE;
                if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_DECLINED);
                StartCoroutine(CardsFallDown());
                break;
            // Shows the retry panel and, once per controller, starts SpeedTimer, which keeps the
            // play-again button usable only while time remains.
            case AnimationStage.PLAYAGAIN:
                if (!timerOn)
                {
                    timerOn = true;
                    timerCo = StartCoroutine(SpeedTimer());
                }
                niceTry.SetActive(true);
                if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.DIALOGUE_POPUP);
                animationStage = AnimationStage.NONE;
                break;
            // ONEWIN and TWOWIN are set both by the line-flash coroutines and by the end-of-game
            // block below, and each time they start the reward animation.
            case AnimationStage.ONEWIN:
                animationStage = AnimationStage.NONE;
                SetRewardDisplay(1);
                break;
            case AnimationStage.TWOWIN:
                animationStage = AnimationStage.NONE;
                SetRewardDisplay(2);
                break;
            case AnimationStage.PAUSED:
                break;
            default:
                break;
        }

        // Runs once per game after CheckForWin has set endGame. It picks the outro from winCount,
        // updates the stored loss count, and shows the cost of another try.
        if (endGame && !gameOver)
        {

            gameOver = true;
            Debug.Log(DebugInfo.ColorString("Game over!!!!!! " + SceneManager.GetActiveScene().name, Color.green));
            switch (winCount)
            {
                case 0:
                    Debug.Log(DebugInfo.ColorString("Lost House Rush you get nothing !! ", Color.green));
                    // While moves is below maxMoves, the next game can get an extra move (losses
                    // are added to moves), so the text uses the +1 form; at maxMoves it shows the
                    // plain count.
                    if (moves < maxMoves) playAgainText.text = string.Format(GameTextManager._instance.GetText("playAgainWithMoves", GameTextManager.GameTextType.game, "play again with {0}</size></color><color=#e7675e> +1</color><color=#555555><size=67> moves"), moves);
                    else playAgainText.text = string.Format(GameTextManager._instance.GetText("playAgainWithNumberMoves", GameTextManager.GameTextType.game, "play again with {0} moves"), moves);
                    animationStage = AnimationStage.LOSE;
                    // Stored losses feed SetMovesDisplay, which adds them to the next game's
                    // moves.
                    if (ManagerScript.S != null) ManagerScript.S.Renovations[renovationIndex].HouseRushLosses++;
                    break;
                case 1:
                    Speed2xOutro.SetActive(true);
                    if (ManagerScript.S != null)
                    {
                        Debug.Log(DebugInfo.ColorString("Call MiniGameRushRenovation !! ", Color.green));
                        currentLosses = 0;
                        // A win clears the stored and local loss counts, so the next game starts
                        // again at minMoves.
                        ManagerScript.S.Renovations[renovationIndex].HouseRushLosses = 0;

                        Debug.Log(DebugInfo.ColorString("ManagerScript.S.Renovations[renovationIndex].Multiplier !! " + ManagerScript.S.Renovations[renovationIndex].Multiplier, Color.magenta));
                    }
                    animationStage = AnimationStage.ONEWIN;
                    break;
                case 2:
                    if (ManagerScript.S != null) { ManagerScript.S.Renovations[renovationIndex].HouseRushLosses = 0; currentLosses = 0; }
                    FullRushOutro.SetActive(true);
                    Debug.Log(DebugInfo.ColorString("Call HouseRushRenovationRush !! ", Color.green));
                    animationStage = AnimationStage.TWOWIN;
                    break;
                default:
                    break;
            }
            // Replay cost is the renovation blood value times the multiplier, divided by 10 with
            // integer division, and is free before the first counted play; for example 25 and a
            // multiplier of 2 give 5, while 3 and 2 give 0, raised to 1 once GamesPlayed is at
            // least 1.
            int bloodCostToPlay = 0;
            if (ManagerScript.S != null)
            {
                ulong deadlineGap = ManagerScript.S.Deadlines[renovationIndex];
                bloodCostToPlay = ManagerScript.S.AppraiseManagerGetRenoBlood(deadlineGap) * ManagerScript.S.Renovations[renovationIndex].Multiplier / 10;
                bloodCostToPlay = ManagerScript.S.Renovations[renovationIndex].GamesPlayed >= 1 ? Mathf.Clamp(bloodCostToPlay, 1, int.MaxValue) : 0;
            }
            costText.text = bloodCostToPlay.ToString();
        }

        // Idle hint: every 2 seconds in NONE, two randomly chosen deck cards (keys 0 to Count
        // minus 1) wiggle in opposite directions; the same card may be chosen twice.
        if (animationStage == AnimationStage.NONE)
        {
            timeRemaining -= Time.deltaTime;
            if (timeRemaining <= 0)
            {
                timeRemaining = 2;
                deckCardDictionary[UnityEngine.Random.Range(0, deckCardDictionary.Count)].WiggleCard(1);
                deckCardDictionary[UnityEngine.Random.Range(0, deckCardDictionary.Count)].WiggleCard(-1);
            }
        }
    }

    /// <summary>
    /// Adds the stored losses to the current moves and keeps the total between 12 and 14; for
    /// example 12 plus 1 loss gives 13, and 12 plus 5 gives 14. Without ManagerScript.S the count
    /// stays at minMoves.
    /// </summary>
    private void SetMovesDisplay()
    {
        if (ManagerScript.S != null)
        {
            moves = Mathf.Clamp(moves + ManagerScript.S.Renovations[renovationIndex].HouseRushLosses, minMoves, maxMoves);
        }
        else moves = minMoves;
        StartCoroutine(RollNumbers());
    }

    /// <summary>
    /// Counts the display up from 1 to moves minus 1 at 0.1 s per step. On games after the first,
    /// it shows the plus-one effect for a second before the final number, so a count of 13 ends
    /// with the effect and then 13.
    /// </summary>
    IEnumerator RollNumbers()
    {
        int displayMove = 0;
        while (displayMove < moves - 1)
        {
            displayMove++;
            SetMovesColor(displayMove);
            movesLeftText.text = displayMove.ToString();
            yield return new WaitForSeconds(0.1f);
        }
        if (!firstGame)
        {
            plusOneEffect.SetActive(true);
            yield return new WaitForSeconds(1);
            plusOneEffect.SetActive(false);
        }
        SetMovesColor(moves);
        movesLeftText.text = moves.ToString();
        yield return new WaitForSeconds(1);
        firstGame = false;
    }

    /// <summary>
    /// Resets all per-game state, destroys the previous cards, and builds 25 board cards and 25
    /// deck cards with matching ids and icons. It spreads the deck cards over the deck rows and
    /// fills the cards grid. It leaves the stage at SETUP, so nothing is playable until CARDSFLIP
    /// is set.
    /// </summary>
    private void SetupGame()
    {
        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.OPTIONS_TOGGLE);
        animationStage = AnimationStage.SETUP;
        playAgainButton.interactable = true;
        playAgainButton.transform.GetChild(1).gameObject.SetActive(true);
        ClearTileGlows();
        selectionAllowed = true;
        gameOver = false;
        currentWinRows.Clear();
        currentWinColums.Clear();
        currentWinDiags.Clear();
        currentNearWinRows.Clear();
        currentNearWinColumns.Clear();
        currentNearWinDiag.Clear();
        gameOver = false;
        endGame = false;
        SetMovesColor(moves);
        // moves is clamped with the local loss count here, and SetMovesDisplay below adds the
        // stored losses and clamps again.
        moves = Mathf.Clamp(moves + currentLosses, minMoves, maxMoves);
        movesLeftText.text = moves.ToString();
        // A fresh 0 to 24 list is shuffled below, so each game pairs ids with different icons.
        iconIndexs = Enumerable.Range(0, 25).ToList();
        foreach (Transform child in board)
        {
            Destroy(child.gameObject);
        }
        boardCardDictionary.Clear();
        foreach (KeyValuePair<int, CardController> kvp in deckCardDictionary) { Destroy(kvp.Value.gameObject); }
        deckCardDictionary.Clear();
        Debug.Log(DebugInfo.ColorString(" renovationIndex !!!!!! " + renovationIndex, Color.green));
        SetMovesDisplay();
        selectionCount = 0;
        GridLayoutGroup boardGridLayoutGroup = board.GetComponent<GridLayoutGroup>();
        boardGridLayoutGroup.constraintCount = gridSize;

        List<GameObject> toMix = new List<GameObject>();

        // GetComponentsInChildren also returns deck itself, which is skipped; every other
        // transform below deck becomes a row target.
        Transform[] transforms = deck.GetComponentsInChildren<Transform>();
        foreach (Transform child in transforms)
        {
            if (child != deck.transform)
            {
                deckRows.Add(child.gameObject);
            }
        }
        Shuffle(iconIndexs);


        // Each id gets a board card and a deck card that show the same icon and colour sprite,
        // which is what links a pick to the tile it reveals.
        for (int i = 0; i < gridSize * gridSize; i++)
        {
            GameObject newCard = Instantiate(Resources.Load<GameObject>("Prefabs/HouseRushCard"), Vector3.zero, Quaternion.identity);
            CardController cardController = newCard.GetComponent<CardController>();
            newCard.name = newCard.name + i;
            cardController.id = i;
            // On the first game board buttons start non-interactable; after PlayAgain sets replay
            // they start interactable.
            cardController.button.interactable = replay;
            cardController.inDeck = false;
            cardController.cover.sprite = tileCover;
            cardController.SetCard(icons[iconIndexs[i]], iconsColor[iconIndexs[i]], null);
            newCard.transform.SetParent(board, false);
            boardCardDictionary.Add(i, cardController);
            GameObject newDeckCard = Instantiate(Resources.Load<GameObject>("Prefabs/HouseRushCard"), Vector3.zero, Quaternion.identity);
            CardController deckCardController = newDeckCard.GetComponent<CardController>();
            deckCardController.id = i;
            deckCardController.inDeck = true;
            newDeckCard.name = newDeckCard.name + deckCardController.id;
            deckCardController.SetCard(icons[iconIndexs[i]], iconsColor[iconIndexs[i]], null);
            // Until the tutorial is marked done, deck clicks go to TutorialCardClicked, which
            // reveals the scripted tile rather than the one tapped; without ManagerScript.S,
            // normal clicks are used.
            if (ManagerScript.S == null || ManagerScript.S.HouseRushTutorialDone)
            {
                deckCardController.button.onClick.AddListener(() => CardClicked(deckCardController.id));
            }
            else
            {
                deckCardController.button.onClick.AddListener(() => TutorialCardClicked(deckCardController.id));
            }
            deckCardDictionary.Add(i, deckCardController);
            toMix.Add(newDeckCard);
        }
        // Without ManagerScript.S the deck keeps id order, so deck slot n holds card n.
        if (ManagerScript.S != null)
        {
            Shuffle(toMix);
        }

        // The row size is computed after each card is placed: row 4 takes five cards and the
        // others four, so the rows get 4, 4, 4, 4, 5 and 4, which is 25 cards across six rows.
        // Cards alternate between 2 and minus 2 degrees of tilt.
        int counter = 0;
        int deckCounter = 0;
        int end = 4;
        for (int i = 0; i < toMix.Count; i++)
        {
            toMix[i].transform.SetParent(deckRows[deckCounter].transform, false);
            toMix[i].GetComponent<CardController>().SetCover(GetCoverSprite());
            if (i % 2 == 0)
            {
                toMix[i].transform.Rotate(0, 0, 2);
            }
            else
            {
                toMix[i].transform.Rotate(0, 0, -2);
            }
            counter++;
            if (deckCounter != 0 && deckCounter % 4 == 0) { end = 5; }
            else { end = 4; }
            if (counter == end)
            {
                deckCounter++;
                counter = 0;
            }
        }

        // Fills the grid row by row from the board ids, so cards[i, j] is board card i * 5 + j;
        // cards[2, 3] is id 13.
        int currentIndex = 0;
        for (int i = 0; i < cards.GetLength(0); i++)
        {
            for (int j = 0; j < cards.GetLength(1); j++)
            {
                cards[i, j] = boardCardDictionary[currentIndex];
                currentIndex++;
            }
        }
    }
    /// <summary>
    /// Ignored while picks are blocked, the game has ended, or an animation is running. Otherwise
    /// it reveals the board card with the same id and counts the pick.
    /// </summary>
    private void CardClicked(int id)
    {
        if (!selectionAllowed || gameOver || animationStage != AnimationStage.NONE)
            return;
        
        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.CLOSE_BACK);
        // Removing the listeners makes this deck card unpickable for the rest of the game, so one
        // card can't use two moves.
        deckCardDictionary[id].button.onClick.RemoveAllListeners();
        boardCardDictionary[id].PickCard();
        selectionCount++;
        StartCoroutine(CardDeckToBoard(id));
        // The moves-left display shows moves minus picks so far; for example 13 moves after 4
        // picks shows 9.
        SetMovesColor(moves - selectionCount);
        movesLeftText.text = (moves - selectionCount).ToString();
    }
    /// <summary>
    /// Same gate and counting as CardClicked, but TutorialCardDeckToBoard swaps the tapped card for
    /// the scripted one and removes that card's listeners itself.
    /// </summary>
    private void TutorialCardClicked(int id)
    {
        if (!selectionAllowed || gameOver || animationStage != AnimationStage.NONE)
            return;
        Debug.Log(DebugInfo.ColorString("CardClicked : " + id + " target " + tutorialTiles[currentTutorialPick], Color.cyan));
        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.CLOSE_BACK);
        selectionCount++;
        StartCoroutine(TutorialCardDeckToBoard(id));
        SetMovesColor(moves - selectionCount);
        movesLeftText.text = (moves - selectionCount).ToString();
        // StartCoroutine runs the coroutine up to its first yield before returning, so it has
        // already read tutorialTiles at the old index when this increment happens.
        currentTutorialPick++;
    }
    private void BoardCardClicked(int id)
    {
        Debug.Log(DebugInfo.ColorString("BoardCardClicked!! : " + id, Color.green));
    }
    /// <summary>
    /// Scans all five rows and columns in one pass and builds both diagonal totals across that
    /// pass. It marks a line that is one tile short with a glow on the missing tile, and a complete
    /// line with a win glow, sheen and flash. It then ends the game when the picks are used up or
    /// two lines have been counted.
    /// </summary>
    private void CheckForWin()
    {
        rowCount = 0;
        columnsCount = 0;
        rowDiagonal1 = 0;
        rowDiagonal2 = 0;

        // Once the result has been reported, later calls do nothing beyond the counter reset
        // above.
        if (gameIsOver && endGame) return;

        if (!gameIsOver)
        {
            // Iteration i counts row i through cards[i, j] and column i through cards[j, i], so
            // one loop covers both directions; rowCount and columnsCount are zeroed at the end of
            // each iteration.
            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    if (cards[i, j].isShowing)
                        rowCount += 1;

                    if (cards[j, i].isShowing)
                        columnsCount += 1;
                }

                // The diagonal totals grow by one cell per iteration, so they reach 4 no earlier
                // than i = 3 and a full 5 only after the loop, where the diagonal wins are
                // checked.
                if (cards[i, i].isShowing)
                    rowDiagonal1 += 1;

                if (cards[i, gridSize - 1 - i].isShowing)
                    rowDiagonal2 += 1;

                // Four of five tiles showing marks a near win. Each hidden tile in the line gets a
                // glow, and the line is remembered so the glow and sound happen once until
                // ClearTileGlows resets the list.
                if (rowCount == gridSize - 1 && !currentNearWinRows.Contains(i))
                {
                    currentNearWinRows.Add(i);
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_ADDED);
                    Debug.Log(DebugInfo.ColorString(" Almost a winner in Row " + i + " rowCount: " + rowCount, Color.blue));
                    for (int a = 0; a < gridSize; a++)
                    {
                        if (!cards[i, a].isShowing) ShowTileGlow(cards[i, a].transform);
                    }
                }

                if (columnsCount == gridSize - 1 && !currentNearWinColumns.Contains(i))
                {
                    currentNearWinColumns.Add(i);
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_ADDED);
                    Debug.Log(DebugInfo.ColorString(" Almost a winner in column " + i + " columnsCount: " + columnsCount, Color.blue));
                    for (int a = 0; a < gridSize; a++)
                    {
                        if (!cards[a, i].isShowing) ShowTileGlow(cards[a, i].transform);
                    }
                }

                // Diagonal 1 runs from cards[0, 0] to cards[4, 4] and diagonal 2 from cards[0, 4]
                // to cards[4, 0]; each is remembered under the key 1 or 2.
                if (rowDiagonal1 == gridSize - 1 && !currentNearWinDiag.Contains(1))
                {
                    currentNearWinDiag.Add(1);
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_ADDED);
                    Debug.Log(DebugInfo.ColorString(" Almost a winner in diagonal " + 1 + " columnsCount: " + rowDiagonal1, Color.blue));
                    for (int a = 0; a < gridSize; a++)
                    {
                        if (!cards[a, a].isShowing) ShowTileGlow(cards[a, a].transform);
                    }
                }

                if (rowDiagonal2 == gridSize - 1 && !currentNearWinDiag.Contains(2))
                {
                    currentNearWinDiag.Add(2);
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_ADDED);
                    Debug.Log(DebugInfo.ColorString(" Almost a winner in diagonal " + 1 + " columnsCount: " + rowDiagonal1, Color.blue));
                    for (int a = 0; a < gridSize; a++)
                    {
                        if (!cards[a, gridSize - 1 - a].isShowing) ShowTileGlow(cards[a, gridSize - 1 - a].transform);
                    }
                }

                // A full row is recorded before UpdateWinCount, so winCount already includes it
                // when choosing between the single flash and the two-line flare below.
                if (rowCount == gridSize && !currentWinRows.Contains(i))
                {
                    currentWinRows.Add(i);
                    UpdateWinCount();
                    for (int a = 0; a < gridSize; a++) { ShowTileWinGlow(cards[i, a].transform); }
                    // The first counted line gets the one-row flash, which ends in ONEWIN; the
                    // second gets the flare, which ends in TWOWIN. Both clear the near-win glows
                    // first, because the win glows take over the line.
                    if (winCount < 2)
                    {
                        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_01);
                        Debug.Log(DebugInfo.ColorString("1x Winner!!!!!: in Row " + i + " currentWinRows.Count: " + currentWinRows.Count, Color.green));
                        ClearTileGlows();
                        StartCoroutine(SheenRow(i));
                        StartCoroutine(ShowHorizontalFlash(i));
                    }
                    else
                    {
                        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_02);
                        Debug.Log(DebugInfo.ColorString("2x Winner!!!!!: in Row " + i + " currentWinRows.Count: " + currentWinRows.Count, Color.green));
                        StartCoroutine(SheenRow(i));
                        ClearTileGlows();
                        StartCoroutine(ShowHorizontalFlare(i));
                    }
                }
                rowCount = 0;

                if (columnsCount == gridSize && !currentWinColums.Contains(i))
                {
                    Debug.Log(DebugInfo.ColorString("Winner!!!!!: in Column " + i, Color.green));
                    for (int a = 0; a < gridSize; a++) { ShowTileWinGlow(cards[a, i].transform); }
                    currentWinColums.Add(i);
                    UpdateWinCount();
                    if (winCount < 2)
                    {
                        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_01);
                        Debug.Log(DebugInfo.ColorString("Winner!!!!!: in Column " + i, Color.green));
                        ClearTileGlows();
                        StartCoroutine(SheenCol(i));
                        StartCoroutine(ShowVertFlash(i));
                    }
                    else
                    {
                        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_02);
                        Debug.Log(DebugInfo.ColorString("2X Winner!!!!!: in Column " + i, Color.green));
                        ClearTileGlows();
                        StartCoroutine(SheenCol(i));
                        StartCoroutine(ShowVertFlare(i));
                    }
                }

                columnsCount = 0;
            }

            // The diagonals are checked after the loop because their totals are only complete once
            // every row has been visited.
            if (rowDiagonal1 == gridSize && !currentWinDiags.Contains(1))
            {
                for (int a = 0; a < gridSize; a++) { ShowTileWinGlow(cards[a, a].transform); }
                currentWinDiags.Add(1);
                UpdateWinCount();
                if (winCount < 2)
                {
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_01);
                    Debug.Log(DebugInfo.ColorString("1x Winner!!!!!: in Diagonal " + 1, Color.green));
                    ClearTileGlows();
                    StartCoroutine(SheenDiag1());
                    StartCoroutine(ShowDiagonalFlash(1));
                }
                else
                {
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_02);
                    Debug.Log(DebugInfo.ColorString("2X Winner!!!!!: in Diagonal " + 1, Color.green));
                    ClearTileGlows();
                    StartCoroutine(SheenDiag1());
                    StartCoroutine(ShowDiagonalFlare(1));
                }
            }

            if (rowDiagonal2 == gridSize && !currentWinDiags.Contains(2))
            {
                currentWinDiags.Add(2);
                UpdateWinCount();
                for (int a = 0; a < gridSize; a++) { ShowTileWinGlow(cards[a, gridSize - 1 - a].transform); }
                if (winCount < 2)
                {
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_01);
                    Debug.Log(DebugInfo.ColorString("1x Winner!!!!!: in Diagonal " + 2, Color.green));
                    ClearTileGlows();
                    StartCoroutine(SheenDiag2());
                    StartCoroutine(ShowDiagonalFlash(2));
                }
                else
                {
                    if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.FANFARE_GENERIC_02);
                    Debug.Log(DebugInfo.ColorString("2X Winner!!!!!: in Diagonal " + 2, Color.green));
                    ClearTileGlows();
                    StartCoroutine(SheenDiag2());
                    StartCoroutine(ShowDiagonalFlare(2));
                }
            }
        }

        // The game ends when the picks equal moves or when two lines are counted, whichever comes
        // first. With ManagerScript.S the result is reported as loss, the multiplier with an x, or
        // full_rush, and picks are then blocked until a new game.
        if ((!gameIsOver && selectionCount == moves) || winCount == 2)
        {

            Debug.Log(DebugInfo.ColorString("Moved used up !!!!!!!! ", Color.green));
            gameIsOver = true;
            if (ManagerScript.S != null)
            {
                string winStatus = "loss";
                switch (winCount)
                {
                    case 0:
                        winStatus = "loss";
                        break;
                    case 1:
                        winStatus = ManagerScript.S.Renovations[renovationIndex].Multiplier + "x";
                        break;
                    case 2:
                        winStatus = "full_rush";
                        break;
                    default:
                        break;
                }
                Debug.Log(DebugInfo.ColorString("!! winStatus: " + winStatus, Color.yellow));
                // The tutorial is marked done whether the report succeeds or fails, so later games
                // use normal clicks either way.
                CloudStorageDataManager.HF_FinishHouseRushReward(winStatus, ManagerScript.S.Renovations[renovationIndex].GamesPlayed.ToString(), delegate
                {
                    ManagerScript.S.HouseRushTutorialDone = true;
                }, delegate (string error)
                {
                    ManagerScript.S.HouseRushTutorialDone = true;
                });
                // Setting endGame lets Update run its end-of-game block, and also makes later
                // CheckForWin calls return early.
                endGame = true;
                selectionAllowed = false;
                selectionCount = 0;
            }
        }
        rowCount = 0;
        columnsCount = 0;
        rowDiagonal1 = 0;
        rowDiagonal2 = 0;
    }

    /// <summary>
    /// One shared generator for every Shuffle call, created once for the class.
    /// </summary>
    private static System.Random rng = new System.Random();

    /// <summary>
    /// Fisher-Yates shuffle in place: walking n down from Count minus 1, it swaps item n with a
    /// random index from 0 to n. Lists of 0 or 1 items are left unchanged.
    /// </summary>
    private void Shuffle<GameObject>(List<GameObject> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            GameObject value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Returns the next large cover in turn and moves the counter one past it. When the current
    /// entry's name contains front, that entry is skipped first; for example, with the counter at 2
    /// and entry 2 named front, it returns entry 3 and leaves the counter at 4. Only one entry is
    /// skipped per call, and both steps wrap to 0 at covers.Count.
    /// </summary>
    private Sprite GetCoverSprite()
    {
        if (coversLarge[coverCounter].name.Contains("front"))
        {
            coverCounter++;
            if (coverCounter == covers.Count) coverCounter = 0;
        }

        int temp = coverCounter;
        coverCounter++;
        if (coverCounter == covers.Count) coverCounter = 0;
        return coversLarge[temp];
    }
    #endregion

    #region UI Methods
    /// <summary>
    /// Applies the reward that matches winCount through ManagerScript.S (a renovation speed-up for
    /// one line, a full renovation rush for two) and returns to the house; nothing happens without
    /// ManagerScript.S.
    /// </summary>
    public void GetReward()
    {
        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.CLOSE_BACK);
        Debug.Log(DebugInfo.ColorString("GetReward", Color.cyan));
        if (ManagerScript.S != null)
        {
            string waruStatus = "loss";
            switch (winCount)
            {
                case 0:
                    waruStatus = "loss";
                    break;
                case 1:
                    waruStatus = ManagerScript.S.Renovations[renovationIndex].Multiplier + "x";
                    ManagerScript.S.RenovationManagerInstance.MiniGameRushRenovation(renovationIndex);
                    break;
                case 2:
                    waruStatus = "full_rush";
                    ManagerScript.S.HouseRushRenovationRush(renovationIndex);
                    break;
                default:
                    break;
            }
            Debug.Log(DebugInfo.ColorString("!! winStatus: " + waruStatus, Color.yellow));

            ReturnToHouse();
        }
    }
    /// <summary>
    /// Charges the replay cost when the player can afford it, and otherwise opens the purchase
    /// guide and leaves the game as it is. After a successful charge request it rebuilds the board
    /// and starts the flip sequence straight away, without waiting for the request to finish.
    /// </summary>
    public void PlayAgain()
    {
        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.CLOSE_BACK);
        Debug.Log(DebugInfo.ColorString("PlayAgain", Color.cyan));
        if (ManagerScript.S != null)
        {

            ulong deadlineGap = ManagerScript.S.Deadlines[renovationIndex];

            int bloodCostToPlay = ManagerScript.S.AppraiseManagerGetRenoBlood(deadlineGap) * ManagerScript.S.Renovations[renovationIndex].Multiplier / 10;
            bloodCostToPlay = ManagerScript.S.Renovations[renovationIndex].GamesPlayed >= 1 ? Mathf.Clamp(bloodCostToPlay, 1, int.MaxValue) : 0;
            Debug.Log(DebugInfo.ColorString("!! OpenHouseRush bloodCost: " + bloodCostToPlay, Color.yellow));
            // GamesPlayed rises before the purchase request, so later cost calculations drop the
            // free first-play rule. If the request fails, the scene returns to the house.
            if (bloodCostToPlay >= 0 && ManagerScript.S.Blood >= bloodCostToPlay)
            {
                ManagerScript.S.Renovations[renovationIndex].GamesPlayed++;
                CloudStorageDataManager.HF_PurchasePlayHouseRush(renovationIndex, bloodCostToPlay, delegate
                {
                }, delegate (string error)
                {
                    Debug.LogError("Start House Rush failed: " + error);
                    ReturnToHouse();
                });
            }
            else
            {
                // The shortfall is passed on; for example, a cost of 5 with 3 blood asks for 2
                // more.
                ManagerUIScript.S.ShowGuidePurchasePanel("Blood", string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, bloodCostToPlay - ManagerScript.S.Blood);
                return;
            }
        }
        // moves is reset to minMoves before SetupGame, so the stored losses are added to 12 again
        // instead of piling onto the last game's count.
        gameIsOver = false;
        replay = true;
        moves = minMoves;
        SetupGame();

        animationStage = AnimationStage.CARDSFLIP;
        niceTry.SetActive(false);
        timerCo = null;
    }
    public void ReturnToHouse()
    {
        if (AudioManager.S != null) AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_DECLINED);
        if (ManagerScript.S != null) ManagerUIScript.S.HouseRushToRoom(renovationIndex);
    }

    /// <summary>
    /// Starts the reward animation for one or two completed lines; any other value plays nothing.
    /// </summary>
    private void SetRewardDisplay(int wins)
    {
        StartCoroutine(PlayReward(wins));
    }
    #endregion

    #region Animations

    /// <summary>
    /// Centers the one-row effect on the middle tile of the row, id row * 5 + 2 (row 3 uses id 17).
    /// It shows the effect for flashDelay, waits again, and then sets ONEWIN and removes the win
    /// glows.
    /// </summary>
    private IEnumerator ShowHorizontalFlash(int row)
    {
        Debug.Log(DebugInfo.ColorString("ShowHorizontalFlash", Color.cyan));
        oneRowHor.transform.SetPositionAndRotation(boardCardDictionary[(row * gridSize) + (gridSize / 2)].transform.position, Quaternion.identity);
        oneRowHor.SetActive(true);
        yield return new WaitForSeconds(flashDelay);
        oneRowHor.transform.SetPositionAndRotation(Vector3.zero, oneRowHor.transform.rotation);
        oneRowHor.SetActive(false);
        yield return new WaitForSeconds(flashDelay);
        animationStage = AnimationStage.ONEWIN;
        ClearTileWinGlows();
    }
    /// <summary>
    /// Runs the single flash at the same time and adds the two-row effect on the same tile; after
    /// the same two delays it sets TWOWIN.
    /// </summary>
    private IEnumerator ShowHorizontalFlare(int row)
    {
        Debug.Log(DebugInfo.ColorString("ShowHorizontal Flare", Color.cyan));
        StartCoroutine(ShowHorizontalFlash(row));
        twoRowsHor.transform.position = boardCardDictionary[(row * gridSize) + (gridSize / 2)].transform.position;
        twoRowsHor.SetActive(true);
        yield return new WaitForSeconds(flashDelay);
        twoRowsHor.transform.SetPositionAndRotation(Vector3.zero, twoRowsHor.transform.rotation);
        twoRowsHor.SetActive(false);
        yield return new WaitForSeconds(flashDelay);
        animationStage = AnimationStage.TWOWIN;
        ClearTileWinGlows();
    }
    /// <summary>
    /// Turns the effect to minus 45 degrees for diagonal 1 and 45 for diagonal 2 around the screen
    /// axis before showing it.
    /// </summary>
    private IEnumerator ShowDiagonalFlash(int side)
    {
        Debug.Log(DebugInfo.ColorString("ShowDiagonalFlash", Color.cyan));
        float angle = side == 1 ? -45 : 45;
        oneRowDiag.transform.eulerAngles = new Vector3(oneRowDiag.transform.rotation.x, oneRowDiag.transform.rotation.y, angle);
        oneRowDiag.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        oneRowDiag.SetActive(false);
        yield return new WaitForSeconds(flashDelay);
        animationStage = AnimationStage.ONEWIN;
        ClearTileWinGlows();
    }

    /// <summary>
    /// Chooses the flare's facing by a 180 or 0 degree turn around the Y axis, which mirrors it
    /// between the two diagonals.
    /// </summary>
    private IEnumerator ShowDiagonalFlare(int side)
    {
        Debug.Log(DebugInfo.ColorString("ShowDiagonal Flare", Color.cyan));
        float angle = side == 1 ? 180 : 0;
        twoRowsDiag.transform.eulerAngles = new Vector3(twoRowsDiag.transform.rotation.x, angle, twoRowsDiag.transform.rotation.z);
        twoRowsDiag.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        twoRowsDiag.SetActive(false);
        yield return new WaitForSeconds(flashDelay);
        animationStage = AnimationStage.TWOWIN;
        ClearTileWinGlows();
    }

    /// <summary>
    /// Board ids 0 to 4 are the top row, so boardCardDictionary[column] gives the column's x
    /// position; only x is moved and y and z are kept.
    /// </summary>
    private IEnumerator ShowVertFlash(int column)
    {
        Debug.Log(DebugInfo.ColorString("ShowVertFlash", Color.cyan));
        oneRowVert.transform.position = new Vector3(boardCardDictionary[column].transform.position.x, oneRowVert.transform.position.y, oneRowVert.transform.position.z);
        oneRowVert.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        oneRowVert.transform.position = Vector3.zero;
        oneRowVert.SetActive(false);
        yield return new WaitForSeconds(flashDelay);
        animationStage = AnimationStage.ONEWIN;
        ClearTileWinGlows();
    }
    /// <summary>
    /// Shows the two-column flare where it already sits, then sets TWOWIN and removes the win
    /// glows.
    /// </summary>
    private IEnumerator ShowVertFlare(int column)
    {
        Debug.Log(DebugInfo.ColorString("ShowVert Flare", Color.cyan));
        towRowsVert.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        towRowsVert.SetActive(false);
        yield return new WaitForSeconds(flashDelay);
        animationStage = AnimationStage.TWOWIN;
        ClearTileWinGlows();
    }
    #region Glow
    /// <summary>
    /// Clones the lastOfRow template as a child of the tile so it follows the tile, starts its
    /// particles, and keeps it for ClearTileGlows.
    /// </summary>
    private void ShowTileGlow(Transform target)
    {
        Debug.Log(DebugInfo.ColorString("ShowTileGlow", Color.cyan));
        GameObject glow = Instantiate(lastOfRow, target);
        Tile4VFX targetGlow = new Tile4VFX(glow);
        targetGlow.On();
        tileGlows.Add(glow);
    }

    /// <summary>
    /// Clones the win glow under the tile, makes sure it is active, and keeps it so the flash
    /// coroutines can remove it.
    /// </summary>
    private void ShowTileWinGlow(Transform target)
    {
        Debug.Log(DebugInfo.ColorString("ShowTileWinGlow", Color.cyan));
        GameObject glow = Instantiate(winTileGlow, target);
        glow.SetActive(true);
        tileWinGlows.Add(glow);
    }

    /// <summary>
    /// Besides destroying the glows, it empties the near-win lists so any line still one tile short
    /// gets its glow back on the next CheckForWin.
    /// </summary>
    private void ClearTileGlows()
    {
        for (int i = 0; i < tileGlows.Count; i++)
        {
            Destroy(tileGlows[i]);
        }
        tileGlows.Clear();
        currentNearWinColumns.Clear();
        currentNearWinRows.Clear();
        currentNearWinDiag.Clear();
    }
    /// <summary>
    /// Toggles the sheen on each tile of the line in order, 0.2 s apart, so the sheen sweeps across
    /// it in about a second.
    /// </summary>
    private IEnumerator SheenRow(int row)
    {
        for (int ii = 0; ii < gridSize; ii++)
        {
            cards[row, ii].SheenToggle();
            yield return new WaitForSeconds(0.2f);
        }
    }

    private IEnumerator SheenCol(int col)
    {
        for (int ii = 0; ii < gridSize; ii++)
        {
            cards[ii, col].SheenToggle();
            yield return new WaitForSeconds(0.2f);
        }
    }

    private IEnumerator SheenDiag1()
    {
        for (int dd = 0; dd < gridSize; dd++)
        {
            cards[dd, dd].SheenToggle();
            yield return new WaitForSeconds(0.2f);
        }
    }
    private IEnumerator SheenDiag2()
    {
        for (int dd = 0; dd < gridSize; dd++)
        {
            cards[dd, gridSize - 1 - dd].SheenToggle();
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Removes every win glow; the flash and flare coroutines call this when they finish.
    /// </summary>
    private void ClearTileWinGlows()
    {
        for (int i = 0; i < tileWinGlows.Count; i++)
        {
            Destroy(tileWinGlows[i]);
        }
        tileWinGlows.Clear();
    }
    #endregion

    /// <summary>
    /// Spins board covers in pairs from both ends toward the middle, one pair every 0.1 s. With 25
    /// cards that is pairs 0 and 24 up to 11 and 13; the loop stops when both indices reach 12,
    /// which is spun after the loop. After 0.6 s it sets CARDSFADOUT.
    /// </summary>
    private IEnumerator FlipCards()
    {
        int front = 0;
        int back = boardCardDictionary.Count - 1;
        while (front != back)
        {
            if (front == back)
            {
                boardCardDictionary[front].SpinCardCover();
                break;
            }
            else
            {
                boardCardDictionary[front].SpinCardCover();
                boardCardDictionary[back].SpinCardCover();
            }
            front++;
            back--;
            yield return new WaitForSeconds(0.1f);
        }
        boardCardDictionary[front].SpinCardCover();
        yield return new WaitForSeconds(0.6f);
        animationStage = AnimationStage.CARDSFADOUT;
    }

    /// <summary>
    /// Floats board tiles in shuffled order toward deck card positions, up to three per 0.1 s step,
    /// then resets the size and alpha of all cards.
    /// </summary>
    private IEnumerator CardsUpFade()
    {
        List<int> cardsToFade = GenerateRandom();
        int cardIndex = 0;

        while (cardsToFade.Count > 0)
        {
            boardCardDictionary[cardsToFade[0]].FloatTileUp(deckCardDictionary[cardIndex].gameObject.transform.position);
            cardsToFade.RemoveAt(0);
            cardIndex++;

            if (cardsToFade.Count > 0)
            {
                cardIndex++;
                boardCardDictionary[cardsToFade[0]].FloatTileUp(deckCardDictionary[cardIndex].gameObject.transform.position);
                cardsToFade.RemoveAt(0);
            }

            if (cardsToFade.Count > 0)
            {
                cardIndex++;
                boardCardDictionary[cardsToFade[0]].FloatTileUp(deckCardDictionary[cardIndex].gameObject.transform.position);
                cardsToFade.RemoveAt(0);
            }
            yield return new WaitForSeconds(0.1f);
        }
        Debug.Log(DebugInfo.ColorString("Finish FadeCards", Color.cyan));
        ResetCardsSizeAlpha();
        yield return null;
    }

    /// <summary>
    /// Blocks clicks and win checks with CARDPICKED while the picked deck card spins open and its
    /// face flies to the matching board card. The board card is then shown, and the stage goes back
    /// to NONE.
    /// </summary>
    private IEnumerator CardDeckToBoard(int index)
    {
        animationStage = AnimationStage.CARDPICKED;

        // The added Canvas overrides sorting at order 999, so the flying face draws above the
        // board and the other deck cards.
        Canvas cardCanvas = deckCardDictionary[index].tileFace.AddComponent<Canvas>();
        cardCanvas.overrideSorting = true;
        cardCanvas.sortingOrder = 999;
        Vector3 startposition = deckCardDictionary[index].tileFace.transform.position;
        Vector3 endScale = Vector3.one * 1.25f;
        deckCardDictionary[index].SpinCardCover();
        yield return StartCoroutine(deckCardDictionary[index].RotateCover());
        // t rises by deltaTime / 0.3 each frame, so the flight and the growth to 1.25 times scale
        // take about 0.3 s.
        for (float t = 0; t < 1f; t += Time.deltaTime / 0.3f)
        {
            deckCardDictionary[index].tileFace.transform.position = Vector3.Lerp(startposition, boardCardDictionary[index].transform.position, t);
            deckCardDictionary[index].tileFace.transform.localScale = Vector3.Lerp(Vector3.one, endScale, t);
            yield return null;
        }

        // The deck face is hidden and the board card fully shown in the same frame, so the flown
        // face hands over to the board tile.
        boardCardDictionary[index].blankCover.gameObject.SetActive(true);
        boardCardDictionary[index].icon.gameObject.SetActive(true);
        deckCardDictionary[index].canvasGroup.alpha = 0;
        boardCardDictionary[index].canvasGroup.alpha = 1;
        yield return null;

        // No line can be one tile short before four picks, so the direct check is skipped until
        // then; NONE then lets Update keep checking every frame.
        if (selectionCount >= gridSize - 1)
        {
            CheckForWin();
        }
        animationStage = AnimationStage.NONE;
    }

    private IEnumerator TutorialCardDeckToBoard(int index)
    {
        animationStage = AnimationStage.CARDPICKED;
        // Read before TutorialCardClicked increments currentTutorialPick, so the first tutorial
        // pick uses tutorialTiles[0].
        int tutorialCardIndex = tutorialTiles[currentTutorialPick];
        CardController pickedCard = null;
        CardController targetCard = null;
        foreach (KeyValuePair<int, CardController> kvp in deckCardDictionary)
        {
            if (kvp.Value.id == index)
            {
                pickedCard = kvp.Value;
            }
            if (kvp.Value.id == tutorialCardIndex)
            {
                targetCard = kvp.Value;
            }
        }

        GameObject pickCardParent = pickedCard.transform.parent.gameObject;
        GameObject targetCardParent = targetCard.transform.parent.gameObject;
        int pickedCardIndex = pickedCard.transform.GetSiblingIndex();
        int targetCardIndex = targetCard.transform.GetSiblingIndex();

        // Swaps cover, rotation, parent row and sibling position between the tapped card and the
        // scripted one, so the scripted card now sits where the player tapped and the tapped card
        // takes its old place.
        Sprite swapSprite = pickedCard.cover.sprite;
        pickedCard.cover.sprite = targetCard.cover.sprite;
        targetCard.cover.sprite = swapSprite;
        Quaternion swapRotation = pickedCard.transform.rotation;
        pickedCard.transform.rotation = targetCard.transform.rotation;
        targetCard.transform.rotation = swapRotation;
        pickedCard.transform.SetParent(targetCardParent.transform);
        targetCard.transform.SetParent(pickCardParent.transform);
        pickedCard.transform.SetSiblingIndex(targetCardIndex);
        targetCard.transform.SetSiblingIndex(pickedCardIndex);

        // Reveals and locks the scripted card instead of the tapped one; the tapped card keeps its
        // listener and can be picked later.
        boardCardDictionary[tutorialCardIndex].PickCard();
        deckCardDictionary[tutorialCardIndex].button.onClick.RemoveAllListeners();

        Canvas cardCanvas = targetCard.tileFace.AddComponent<Canvas>();
        cardCanvas.overrideSorting = true;
        cardCanvas.sortingOrder = 999;
        // The flight starts from the tapped card's face position, so the scripted tile appears to
        // come from where the player tapped.
        Vector3 startposition = pickedCard.tileFace.transform.position;
        Vector3 endScale = Vector3.one * 1.25f;
        targetCard.SpinCardCover();
        yield return StartCoroutine(targetCard.RotateCover());
        for (float t = 0; t < 1f; t += Time.deltaTime / 0.3f)
        {
            targetCard.tileFace.transform.position = Vector3.Lerp(startposition, boardCardDictionary[tutorialCardIndex].transform.position, t);
            targetCard.tileFace.transform.localScale = Vector3.Lerp(Vector3.one, endScale, t);
            yield return null;
        }

        boardCardDictionary[tutorialCardIndex].blankCover.gameObject.SetActive(true);
        boardCardDictionary[tutorialCardIndex].icon.gameObject.SetActive(true);
        targetCard.canvasGroup.alpha = 0;
        boardCardDictionary[tutorialCardIndex].canvasGroup.alpha = 1;

        yield return null;

        if (selectionCount >= gridSize - 1)
        {
            CheckForWin();
        }

        // Checked after the increment in TutorialCardClicked, so the tutorial moves to its next
        // step after the 7th, 8th, 11th and 12th picks, following a 0.8 s pause.
        if (currentTutorialPick == 7 || currentTutorialPick == 8 || currentTutorialPick == 11 || currentTutorialPick == minMoves)
        {
            yield return new WaitForSeconds(0.8f);
            houseRushTutorialManager.IncreaseStep();
        }
        animationStage = AnimationStage.NONE;
    }

    /// <summary>
    /// Floats deck tiles in shuffled order toward board card positions, up to three per step, then
    /// resets all cards. While the tutorial is not done, it pauses the state machine and starts the
    /// tutorial.
    /// </summary>
    private IEnumerator CardsDownFade()
    {
        List<int> cardsToFade = GenerateRandom();
        int cardIndex = 0;

        while (cardsToFade.Count > 0)
        {
            deckCardDictionary[cardsToFade[0]].FloatTileDown(boardCardDictionary[cardIndex].gameObject.transform.position);
            cardsToFade.RemoveAt(0);
            cardIndex++;

            if (cardsToFade.Count > 0)
            {
                cardIndex++;
                deckCardDictionary[cardsToFade[0]].FloatTileDown(boardCardDictionary[cardIndex].gameObject.transform.position);
                cardsToFade.RemoveAt(0);
            }

            if (cardsToFade.Count > 0)
            {
                cardIndex++;
                deckCardDictionary[cardsToFade[0]].FloatTileDown(boardCardDictionary[cardIndex].gameObject.transform.position);
                cardsToFade.RemoveAt(0);
            }
            yield return new WaitForSeconds(0.1f);
        }
        Debug.Log(DebugInfo.ColorString("Finish FadeCards down", Color.cyan));
        ResetCardsSizeAlpha();
        yield return null;
        // PAUSED stops CheckForWin and the wiggle until something else changes the stage.
        if(ManagerScript.S != null && !ManagerScript.S.HouseRushTutorialDone)
        {
            animationStage = AnimationStage.PAUSED;
            houseRushTutorialManager.StartTutorial();
        }

    }

    /// <summary>
    /// Drops the deck cards in shuffled order, up to three every 0.1 s, then sets PLAYAGAIN so
    /// Update shows the retry panel.
    /// </summary>
    private IEnumerator CardsFallDown()
    {
        List<int> cardsToFade = GenerateRandom();
        int cardIndex = 0;

        while (cardsToFade.Count > 0)
        {
            deckCardDictionary[cardsToFade[0]].TileFallDown();
            cardsToFade.RemoveAt(0);
            cardIndex++;

            if (cardsToFade.Count > 0)
            {
                cardIndex++;
                deckCardDictionary[cardsToFade[0]].TileFallDown();
                cardsToFade.RemoveAt(0);
            }

            if (cardsToFade.Count > 0)
            {
                cardIndex++;
                deckCardDictionary[cardsToFade[0]].TileFallDown();
                cardsToFade.RemoveAt(0);
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
        animationStage = AnimationStage.PLAYAGAIN;
    }

    /// <summary>
    /// Plays the reward animator state for one or two lines by name; the state names must exist in
    /// the reward animator.
    /// </summary>
    private IEnumerator PlayReward(int wins)
    {

        if (wins == 1)
        {
            rewardAnimator.Play("1_Row_2x_Speed");
        }
        if (wins == 2)
        {
            rewardAnimator.Play("2_Row_Full_Rush");
        }

        yield return null;

        Debug.Log(DebugInfo.ColorString("Fade NEXT DONE ", Color.yellow));
    }

    /// <summary>
    /// Counts down the renovation deadline on the timer text while the retry panel is open. The
    /// remaining milliseconds are the deadline minus the current time, times the multiplier, and
    /// each one-second step waits 1 / multiplier real seconds. When the time is gone, the
    /// play-again button and its second child are turned off.
    /// </summary>
    private IEnumerator SpeedTimer()
    {
        bool hasTime = true;
        Debug.Log(DebugInfo.ColorString("SpeedTimer started!!", Color.yellow));
        timerText.text = "0";
        TimeSpan spanSecond = TimeSpan.FromSeconds(1), time;
        int multiplier = 1;
        ulong fastTime = 0;
        playAgainButton.interactable = true;
        playAgainButton.transform.GetChild(1).gameObject.SetActive(true);
        if (ManagerScript.S != null)
        {
            Sprite renovationIcon = null;
            ManagerScript.S.GetTechTreeIcons(ManagerScript.S.Renovations[renovationIndex].Tree, out renovationIcon);
            timerImage.sprite = renovationIcon;

            multiplier = ManagerScript.S.Renovations[renovationIndex].Multiplier;
            hasTime = true;
            time = new TimeSpan(0);
            Debug.Log(DebugInfo.ColorString("fastTime : " + time.Milliseconds, Color.cyan));
            // Both values are unsigned, so a deadline already passed wraps the difference to a
            // value above Int64.MaxValue, which the next check treats as no time left.
            fastTime = (ManagerScript.S.Deadlines[renovationIndex] - ManagerScript.S.CurrentTime) * (ulong)multiplier;
            Debug.Log(DebugInfo.ColorString("fastTime : " + time.Milliseconds, Color.cyan));
            if (fastTime > Int64.MaxValue || fastTime < 0)
            {
                fastTime = 0;
            }

            time = TimeSpan.FromMilliseconds(fastTime);
            // Less than one second left by the hours, minutes and seconds parts disables play
            // again at once.
            if (time.Hours <= 0 && time.Minutes <= 0 && time.Seconds <= 0)
            {
                timerText.text = "0";
                fastTime = 0;
                hasTime = false;
                playAgainButton.interactable = false;
                playAgainButton.transform.GetChild(1).gameObject.SetActive(false);
                Debug.Log(DebugInfo.ColorString("0FAST TIME STOP : " + (ManagerScript.S.Deadlines[renovationIndex] - ManagerScript.S.CurrentTime), Color.cyan));
                timerCo = null;
                yield return null;
            }
            fastTime = (ManagerScript.S.Deadlines[renovationIndex] - ManagerScript.S.CurrentTime) * (ulong)multiplier;
            if (fastTime > Int64.MaxValue || fastTime < 0)
            {
                fastTime = 0;
                hasTime = false;
            }

            time = TimeSpan.FromMilliseconds(fastTime);
            // Each pass removes one second and shows the result; for example, 10 s with a
            // multiplier of 2 counts down in 5 real seconds.
            while (hasTime)
            {
                time = time.Subtract(spanSecond);

                if (ManagerScript.S != null)
                {
                    timerText.text = ManagerUIScript.S.FormatTime(time);
                }
                if (time.Hours <= 0 && time.Minutes <= 0 && time.Seconds <= 0)
                {
                    timerText.text = "0";
                    hasTime = false;
                    fastTime = 0;
                    Debug.Log(DebugInfo.ColorString("1FAST TIME STOP : " + time.Milliseconds, Color.cyan));
                    timerCo = null;
                }
                yield return new WaitForSeconds(1f / multiplier);
            }
            Debug.Log(DebugInfo.ColorString("2FAST TIME STOP : " + time.Milliseconds, Color.cyan));
            // Reached when the countdown ends, so play again stays available only while speed-up
            // time remains.
            playAgainButton.interactable = false;
            playAgainButton.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    #endregion

    #region private move
    /// <summary>
    /// Returns the board ids 0 to Count minus 1 in shuffled order; the fade and fall coroutines use
    /// it as their card order.
    /// </summary>
    private List<int> GenerateRandom()
    {
        List<int> output = new List<int>();
        for (int i = 0; i < boardCardDictionary.Count; i++)
        {
            output.Add(i);
        }
        Shuffle(output);
        return output;
    }

    /// <summary>
    /// Restores every deck and board card after the intro fades and makes each deck card clickable.
    /// Board cards are reset both through the board children and through the dictionary.
    /// </summary>
    private void ResetCardsSizeAlpha()
    {
        foreach (KeyValuePair<int, CardController> kvp in deckCardDictionary)
        {
            kvp.Value.ResetCard();
            kvp.Value.button.interactable = true;
        }
        foreach (Transform child in board)
        {
            child.GetComponent<CardController>().ResetCard();
        }
        foreach (KeyValuePair<int, CardController> kvp in boardCardDictionary)
        {
            kvp.Value.ResetCard();
        }
    }

    /// <summary>
    /// The total of counted rows, columns and diagonals plus sectionWins; for example, one row and
    /// one diagonal give 2, which ends the game.
    /// </summary>
    private void UpdateWinCount()
    {
        winCount = currentWinRows.Count + currentWinColums.Count + currentWinDiags.Count + sectionWins;
    }

    /// <summary>
    /// The parameter is the number shown, not the field; for example 5 picks fourSix, and anything
    /// above 12 or below 0 falls to tenTwelve.
    /// </summary>
    private void SetMovesColor(int moves)
    {
        switch (moves)
        {
            case 0:
                movesLeftText.color = zeroColor;
                break;
            case 1:
            case 2:
            case 3:
                movesLeftText.color = oneThree;
                break;
            case 4:
            case 5:
            case 6:
                movesLeftText.color = fourSix;
                break;
            case 7:
            case 8:
            case 9:
                movesLeftText.color = sevenNine;
                break;
            case 10:
            case 11:
            case 12:
                movesLeftText.color = tenTwelve;
                break;
            default:
                movesLeftText.color = tenTwelve;
                break;
        }
    }
    #endregion
}
