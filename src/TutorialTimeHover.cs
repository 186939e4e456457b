/*
 * Runs a tutorial HUD element that counts down a timer, lights up to three stars, animates an
 * experience bar across levels and spawns star particles and effects. The static S property finds
 * and caches the instance in the scene. The countdown and the experience animation are coroutines
 * that each end by advancing currentMileStone one step, so the tutorial moves on only when they
 * finish. The experience animation also hides the whole object afterwards. OnEnable and OnDisable
 * reset the counting flag and the completion effect, because deactivation stops any running
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialTimeHover : MonoBehaviour {

    public CanvasScaler c; //for calculating aspectratio
    public Animator currentAnimator;
    public Animator rushAnimator;
    public HFTextUIHelper RushBarTimeRemainingTextUIHelper;

    public HFTextUIHelper timeRemainingTextUIHelper;
    public HFTextUIHelper videosRemainingTextUIHelper;
    public TutorialMilestone currentMileStone;

    /// <summary>
    /// Keeps StartTimer from launching a second countdown while one runs. It is reset on enable and
    /// disable, since deactivation ends the coroutine before it can reset the flag itself.
    /// </summary>
    bool isCounting;

    //for animation---------------------------------------
    public RectTransform expFilling;
    /// <summary>
    /// Width of the bar at 100%, read once in Awake from the bar's starting size; every fill is
    /// scaled against it.
    /// </summary>
    private float expFillingFullWidth;

    //--------------------------------------------------------

    //for tutorial---------------------
    public HFTextUIHelper expText;

    public GameObject expBar;
    public GameObject TimerBar;
    public GameObject BloodBar;
    public GameObject completeVFX;
    public GameObject heartRushVFX;
    private GameObject uiParticleEmitter;
    

    public GameObject emptyRoot;
    public TutorialIconUIScript iconUIScript;

    /// <summary>
    /// Number of lit stars, from 0 to 3; GetStar and RefreshStar both switch on it.
    /// </summary>
    public int starNum;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public GameObject star1Active;
    public GameObject star2Active;
    public GameObject star3Active;

    public GameObject iconAnchor;

    private static TutorialTimeHover instance;
    /// <summary>
    /// Searches with FindObjectOfType only while the cached instance is null or destroyed, so until
    /// an instance exists it searches on every call and returns null.
    /// </summary>
    public static TutorialTimeHover S
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TutorialTimeHover>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Starting state of the bar: level 6 needs 1200 (LevelRequirement[6]), so 1198 starts it
    /// almost full, and level 7 needs 1500.
    /// </summary>
    private int currentLevel = 6;
    private float currentExp = 1198;

    /// <summary>
    /// Read at currentLevel and currentLevel + 1, so StartIncreaseExp needs currentLevel between 0
    /// and 7 to stay inside these nine entries.
    /// </summary>
    private float[] LevelRequirement = new float[9] {0,100,200,300,600,1000,1200,1500,2000 };
    //---------------------------------

    // Time of first count down
    private int timeRemaining = 5;

	// Use this for initialization
	void Awake ()
    {
        expFillingFullWidth = expFilling.sizeDelta.x;
	}

    // 获得当前应显示的星星图标
    public GameObject GetStar()
    {
        // Values 2 and 3 both map to star3, and any value outside 0..3 returns null.
        switch (starNum)
        {
            case 0:
                return star1;
            case 1:
                return star2;
            case 2:
            case 3:
                return star3;
        }
        return null;
    }

    //since we need enought time to play in-first-star animation
    public IEnumerator LateIncreaseStar()
    {
        // The caller must start this with StartCoroutine. starNum is not capped here, and past 3
        // RefreshStar leaves the icons as they were.
        yield return new WaitForSeconds(1.7f);
        starNum++;
        RefreshStar();
    }

    // Sets the active star icons.
    private void RefreshStar()
    {
        // Lights the first starNum icons and turns off the rest; values outside 0..3 change
        // nothing.
        switch (starNum)
        {
            case 0:
                star1Active.SetActive(false);
                star2Active.SetActive(false);
                star3Active.SetActive(false);
                break;
            case 1:
                star1Active.SetActive(true);
                star2Active.SetActive(false);
                star3Active.SetActive(false);
                break;
            case 2:
                star1Active.SetActive(true);
                star2Active.SetActive(true);
                star3Active.SetActive(false);
                break;
            case 3:
                star1Active.SetActive(true);
                star2Active.SetActive(true);
                star3Active.SetActive(true);
                break;
        }

    }

    // Setups the star burst partical at the touch coords.
    public void SetupPartical(bool staging)
    {
        // The UI burst goes to the rect's centre in world space divided by the canvas scale
        // factor, with five star particles. The world-space effect is placed separately: the main
        // camera converts transform.position, read as screen coordinates, at a depth of 10.
        RectTransform uiElement = gameObject.GetComponent<RectTransform>();

        //Output the Screen coords for the UI element, into Canvas coords,
        //accounting for different UI scaling modes on the canvas.
        Vector3 CanvasCoords = uiElement.TransformPoint(uiElement.rect.center) / UIParticleManager.S.canvas.scaleFactor;

        //set our emitter to our calculated canvas coords
        UIParticleManager.S.SpawnParticle(UIParticleManager.PARTICLE_TYPE.STAR, CanvasCoords, 5);
        
        //------------------------->(VFX) AddStar
        Vector3 temp = Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x, transform.position.y, 10));

        // staging picks the falling-sparkle prefab, otherwise the confetti prefab. Both are loaded
        // from Resources by path on each call.
        if (staging)
        {
            Instantiate(Resources.Load<GameObject>("VFX/FX_Sparkle_03_Falling"), temp, Quaternion.identity);
        }
        else
        {
            //the star burst partical for tapping on the time hover
            Instantiate(Resources.Load<GameObject>("VFX/FX_Cloud_Confetti_1"), temp, Quaternion.identity);
        }

        StartCoroutine(ShowParticles());
    }

    IEnumerator ShowParticles()
    {
        yield return new WaitForSeconds(0.1f);

        // After a 0.1 s delay, the emitter collects under the "stars" key, but only when it has
        // been set.
        if (uiParticleEmitter != null)
        {
            uiParticleEmitter.GetComponent<TutorialSoftCurrencyCollectIconScript>().Collect("stars");
        }
    }

    //used for tutorial only----------------------------------
    public void SetAnchor(GameObject anchor)
    {
        iconUIScript.SetObj(anchor);
    }

    public void StartFollow()
    {
        iconUIScript.isFollowingAnchor = true;
    }

    public void StopFollow()
    {
        iconUIScript.isFollowingAnchor = false;
    }

    public void SetTimer(int time)
    {
        // Only sets the value and its label; the countdown itself starts in StartTimer.
        timeRemaining = time;
        timeRemainingTextUIHelper.text = FormatTime(time);
    }

    public void StartTimer(int time, GameObject hoverGameObject)
    {
        //if it's not counting currently
        if (!isCounting)
        {
            iconUIScript.isFollowingAnchor = true;

            timeRemaining = time;
            isCounting = true;
            StartCoroutine(Counting());
        }
    }

    //play heart rush partical
    public void PlayHeartRushVFX()
    {
        heartRushVFX.SetActive(true);
    }
    
    //player heart background
    public void ShowRushUI()
    {
        if (rushAnimator != null)
        {
            BloodBar.SetActive(true);

            // ShowRush is replayed only when layer 0 is not already in that state, so repeated
            // calls don't restart the clip; HideRushUI guards HideRush the same way.
            if (!rushAnimator.GetCurrentAnimatorStateInfo(0).IsName("ShowRush"))
            {
                rushAnimator.Play("ShowRush");
            }
        }
    }

    public void DisableRushUI()
    {
        rushAnimator.gameObject.SetActive(false);
    }

    public void HideRushUI()
    {
        if (rushAnimator != null)
        {
            if (!rushAnimator.GetCurrentAnimatorStateInfo(0).IsName("HideRush"))
            {
                rushAnimator.Play("HideRush");
            }
        }
    }

    //counting down timer
    private IEnumerator Counting()
    {
        // Each second the current value is shown and then lowered, zero included. A start of 5
        // shows 5, 4, 3, 2, 1, 0 over about six seconds, and only then do the timer hide, the
        // task-complete sound and the milestone step happen.
        while (timeRemaining >= 0)
        {
            RushBarTimeRemainingTextUIHelper.text = FormatTime(timeRemaining);
            timeRemainingTextUIHelper.text = FormatTime(timeRemaining);
            timeRemaining--;

            yield return new WaitForSeconds(1);
        }
        isCounting = false;

        //notify tutorial mileStone for counting down complete
        currentAnimator.Play("HideTimer");

        // Ensure task complete clip is played
        // When timer reaches complete
        TutorialAudioManager.S.PlayTaskCompleteClip();

        currentMileStone.IncreaseStep();
    }

    //do these when enable and disable
    void OnEnable()
    {
        // Replays ShowTimer and clears the flag on every enable, so StartTimer works again after
        // the object was hidden mid-count.
        isCounting = false;
        currentAnimator.Play("ShowTimer");
        completeVFX.SetActive(false);
    }

    void OnDisable()
    {
        isCounting = false;
        completeVFX.SetActive(false);
    }

    //-----------------------------used for tutorial--------------------------
    //triggered by script, for tutorial only
    public void PlayIncreaseExpAnimation(float gainedExp,bool staging)
    {
        StartCoroutine(StartIncreaseExp(gainedExp, staging));
    }

    public void PlayCompleteLoop()
    {
        completeVFX.SetActive(true);
        TimerBar.SetActive(false);
    }

    private IEnumerator StartIncreaseExp(float gainedExp,bool staging)
    {
        // The bar shows currentExp as a share of LevelRequirement[currentLevel]. It fills in steps
        // of one hundredth of that requirement every 0.01 s, and the last step clamps to the
        // target and ends the loop.
        float totalExp_Current = LevelRequirement[currentLevel] ;
        float totalExp_Next = LevelRequirement[currentLevel +1];

        float finalExp = currentExp;//For scaling the horizontal bar
        float increaseAmount = 0;
        Vector2 scalingVector = new Vector2(0, 0);
        TimerBar.SetActive(false);
        expText.text = "Level " + currentLevel; ;

        //for hotfix pixel not align problem
        scalingVector.x = (finalExp / totalExp_Current) * expFillingFullWidth;
        scalingVector.y = expFilling.sizeDelta.y;
        expFilling.sizeDelta = scalingVector;

        //---------------for animation---------------------------
        currentAnimator.Play("ExpBarSlideIn");
        yield return new WaitForSeconds(0.5f);
        //------------------------------------------------------
        SetupPartical(staging);
        TutorialAudioManager.S.PlayBuyHouseClipSound();
        // A gain that stays below the current requirement only fills the bar. Otherwise the bar
        // fills to full, the level goes up, and the remainder fills a bar scaled to the next
        // requirement. With the defaults (level 6, 1198 of 1200), a gain of 100 reaches 1200 in
        // one step, moves to level 7, then fills 98 of 1500 in steps of 15.
        if ((currentExp + gainedExp) < totalExp_Current)
        {
            increaseAmount = totalExp_Current / 100f;
            
            while (finalExp < (currentExp+gainedExp))
            {
                if ((currentExp + gainedExp - finalExp) > increaseAmount)
                {
                    finalExp += increaseAmount;
                }
                else
                {
                    finalExp = currentExp + gainedExp;
                    break;
                }

                //for hotfix pixel not align problem
                scalingVector.x = (finalExp / totalExp_Current) * expFillingFullWidth;
                scalingVector.y = expFilling.sizeDelta.y;
                expFilling.sizeDelta = scalingVector;

                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            increaseAmount = totalExp_Current / 100f;

            while (finalExp < totalExp_Current)
            {
                if ((totalExp_Current - finalExp) > increaseAmount)
                {
                    finalExp += increaseAmount;
                }
                else
                {
                    finalExp = totalExp_Current;
                    break;
                }
                //for hotfix pixel not align problem
                scalingVector.x = (finalExp / totalExp_Current) * expFillingFullWidth;
                scalingVector.y = expFilling.sizeDelta.y;
                expFilling.sizeDelta = scalingVector;

                yield return new WaitForSeconds(0.01f);
            }

            currentLevel++; //go to next level
            expText.text = "Level " + currentLevel;
            float restExp = (currentExp + gainedExp) - finalExp;
            finalExp = 0;

            increaseAmount = totalExp_Next / 100f;

            while (finalExp < restExp)
            {
                if ((restExp - finalExp) > increaseAmount)
                {
                    finalExp += increaseAmount;
                }
                else
                {
                    finalExp = restExp;
                    break;
                }

                //for hotfix pixel not align problem
                scalingVector.x = (finalExp / totalExp_Next) * expFillingFullWidth;
                scalingVector.y = expFilling.sizeDelta.y;
                expFilling.sizeDelta = scalingVector;

                yield return new WaitForSeconds(0.01f);
            }
        }
        // After a 2 s hold, the bar slides out, the timer bar returns and the icon is told its
        // anchor moved. The milestone then advances and the object hides itself, which runs
        // OnDisable.
        yield return new WaitForSeconds(2f);
        //-----------------------for animation-----------------
        currentAnimator.Play("ExpBarSlideOut");
        yield return new WaitForSeconds(0.5f);
        //-----------------------------------------------------
        TimerBar.SetActive(true);
        iconUIScript.SetObj(Vector3.zero);//this is to tell the exp icon that it's achord has moved
        currentMileStone.IncreaseStep();
        gameObject.SetActive(false);
        
    }

    // Formats the time.
    private string FormatTime(float timer)
    {
        // Time Text translated
        string d = GameTextManager._instance.GetText("days", GameTextManager.GameTextType.game ,string.Empty);
        string h = GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, string.Empty);
        string m = GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, string.Empty);
        string s = GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, string.Empty);

        // Shows the two largest units with localized words: days with hours, hours with minutes,
        // minutes with seconds, or seconds alone. 90000 s gives 1 day 1 hour, and 3725 s gives 1
        // hour 2 minutes. Rounding happens after the hour check, so 59.6 s becomes 60 and reads as
        // 1 minute 0 seconds.
        int days =(int)Mathf.Floor(timer / 86400);

        timer %= 86400;

        int hours = (int)Mathf.Floor(timer / 3600);

        if (days > 0)
        {
            return days.ToString() + d + " " + hours.ToString() + h;
        }

        timer %= 3600;

        timer = Mathf.Round(timer);

        int minutes = Mathf.FloorToInt(timer / 60F);

        if (hours > 0)
        {
            return hours.ToString() + h + " " + minutes.ToString() + m;
        }

        int seconds = (int)timer % 60;

        if (minutes > 0)
        {
            return minutes.ToString() + m + " " + seconds.ToString() + s;
        }

        return seconds.ToString() + s;
    }
}
