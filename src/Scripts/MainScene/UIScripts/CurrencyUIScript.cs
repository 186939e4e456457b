/*
 * Shows the player's blood, sweat and capital amounts, a free-worker count and a capital
 * progression icon. Each Set method compares the new amount with the last displayed one to spawn a
 * gain or loss pip and play animations. It then either writes the text at once or counts it up in
 * a coroutine that reports each step back through a callback. Sweat also drives a fill bar that
 * Update eases toward its target whenever sweatFillTimer is reset to zero. Worker figures come
 * from ManagerScript.S.Deadlines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class CurrencyUIScript : MonoBehaviour {
    public Text bloodText, sweatText, workersText, capitalText;
    public Image sweatBar, capitalProgressionIcon;
    private Canvas currencyUICanvas;
    public Canvas CurrencyUICanvas {
        get {
            if (this.currencyUICanvas == null) {
                this.currencyUICanvas = this.transform.GetComponent<Canvas>();
            }

            return this.currencyUICanvas;
        }
    }

    public Animator sweatAnimator, bloodAnimator, currencyAnimator, workerAnimator;
    public GameObject mainCurrencyPanel, hardCurrencyPanel, workersPanel;

    public List<Sprite> capitalProgressionIcons = new List<Sprite>();

    /// <summary>
    /// Zero until SetSoftMax runs; sweat fill ratios divide by it as floats, so a zero max gives
    /// infinity or NaN rather than an exception.
    /// </summary>
    private int sweatMax;

    /// <summary>
    /// Last amounts written to the texts. Pips and animations compare new amounts against these, so
    /// each is updated only after its pip is shown.
    /// </summary>
    private int currentDisplayedSweat;
    private int currentDisplayedBlood;
    private int currentDisplayedCapital;

    private int currentDisplayedMaxWorkers;
    private int currentDisplayedCurrentWorkers;

    public int currentSortingOrder = -1;


    private float sweatFillTime = 1f;
    private float targetSweatFillAmount;
    private float sweatFillTimer;

    private void Awake() {
      currentSortingOrder = 5;
    }

    void Update() {
       if (sweatFillTimer < sweatFillTime) {
            sweatFillTimer += Time.deltaTime;
            if(sweatBar.fillAmount != targetSweatFillAmount) {
                // Lerping from the bar's current value with a growing fraction makes it close in
                // faster each frame; at a fraction of 0.5 it covers half the remaining gap in that
                // frame, and once the timer reaches sweatFillTime the bar snaps to the target.
                sweatBar.fillAmount = Mathf.Lerp(sweatBar.fillAmount, targetSweatFillAmount, sweatFillTimer / sweatFillTime);
            }
            if (sweatFillTimer >= sweatFillTime) {
                sweatFillTimer = sweatFillTime;
                sweatBar.fillAmount = targetSweatFillAmount;
            }
        }
    }

    public void Setup() {
        // Only the first call has any effect: once the main panel is active, later calls return
        // without refreshing the workers.
        if (!mainCurrencyPanel.activeSelf) {
            mainCurrencyPanel.SetActive(true);
            capitalProgressionIcon.gameObject.SetActive(true);
            UpdateWorkers();
        }
    }

    public void SetSoftMax(int amount) {

        sweatMax = amount;
        // Example: 50 sweat displayed and a new max of 200 give a target of 0.25, reached over the
        // next sweatFillTime seconds.
        targetSweatFillAmount = (float)currentDisplayedSweat / (float)sweatMax;
        sweatFillTimer = 0f;
    }

    public void SetBlood(int amount, bool animate) {
        if (animate && amount > currentDisplayedBlood) {
            bloodAnimator.Play("CollectBlood");
        }
        
        if (amount > 0) {
            // The pip must come before currentDisplayedBlood changes because it shows the
            // difference from the old value.
            ShowBloodPip(amount);
            HFTextUIHelper textObj = bloodText.gameObject.GetComponent<HFTextUIHelper>();

            // Counting runs only while the component is active and enabled, because a coroutine
            // cannot be started on an inactive object; otherwise the text is set at once.
            if (animate && isActiveAndEnabled) {
                StartCoroutine(UpdateCurrencyOverTime(currentDisplayedBlood, amount, textObj, (int currentAmt) => { currentDisplayedBlood = currentAmt; }));
            }
            else {
                // The "#,#" format groups digits (12345 gives 12,345 with a comma separator) but
                // renders zero as an empty string, which is why the zero branch below writes "0"
                // directly.
                textObj.text = amount.ToString("#,#");
                currentDisplayedBlood = amount;
            }
        }
        else {
            ShowBloodPip(0);
            bloodText.gameObject.GetComponent<HFTextUIHelper>().text = "0";
            currentDisplayedBlood = 0;
        }
    }

    public void SetSweat(int amount, bool animate) {
        if (animate && amount > currentDisplayedSweat) {
            sweatAnimator.Play("Collect");
        }


        if (amount > 0) {
            ShowSweatPip(amount);
            HFTextUIHelper textObj = sweatText.gameObject.GetComponent<HFTextUIHelper>();

            if (animate && isActiveAndEnabled) {
                // Besides tracking the displayed amount, each counting step recomputes the bar
                // target, so the fill follows the number as it rolls.
                StartCoroutine(UpdateCurrencyOverTime(currentDisplayedSweat, amount, textObj, (int currentAmt) => { currentDisplayedSweat = currentAmt; targetSweatFillAmount = (float)currentDisplayedSweat / (float)sweatMax;  }));
            }
            else {
                targetSweatFillAmount = (float)amount / (float)sweatMax;
                textObj.text = amount.ToString("#,#");
                currentDisplayedSweat = amount;
            }
            sweatFillTimer = 0f;

        }
        else {
            ShowSweatPip(0);
            sweatText.gameObject.GetComponent<HFTextUIHelper>().text = "0";
            targetSweatFillAmount = 0f;
            sweatFillTimer = 0f;
            currentDisplayedSweat = 0;
        }

    }

    public void SetTears(int amount) {
    }

    public void UpdateWorkers() {
        // Check for number of open deadlines
        int available = 0;
        // Each zero entry in Deadlines counts as a free worker; with three entries of which one is
        // zero, the text reads "1/3".
        foreach (UInt64 s in ManagerScript.S.Deadlines) {
            if (s == 0) {
                available += 1;
            }
        }

        workersText.gameObject.GetComponent<HFTextUIHelper>().text = available + "/" + ManagerScript.S.Deadlines.Count;
        // Called before the stored counts are updated, because it compares the new figures with
        // the previous ones.
        CheckWorkerAnimationState(available);

        currentDisplayedMaxWorkers = ManagerScript.S.Deadlines.Count;
        currentDisplayedCurrentWorkers = available;
    }

    private void CheckWorkerAnimationState(int available) {
        // Checks run in priority order. More deadlines than before plays BuyWorker. Otherwise,
        // more or fewer free workers play CollectWorker or RemoveWorker and return to idle a
        // second later. An unchanged count plays IdleWorker only when at least one worker is free.
        if (ManagerScript.S.Deadlines.Count > currentDisplayedMaxWorkers) {
            workerAnimator.Play("BuyWorker");
        }
        else if (available > currentDisplayedCurrentWorkers) {
            workerAnimator.Play("CollectWorker");
            StartCoroutine(CheckMaxWorkers(available));
        }
        else if (available < currentDisplayedCurrentWorkers) {
            workerAnimator.Play("RemoveWorker");
            StartCoroutine(CheckMaxWorkers(available));
        }
        else if (available > 0) {
            workerAnimator.Play("IdleWorker");
        }
    }

    private IEnumerator CheckMaxWorkers(int available) {

        // Uses the available count captured when the coroutine started, not a fresh one, to decide
        // whether to return to idle after one second.
        yield return new WaitForSeconds(1f);
        if (available > 0) {
            workerAnimator.Play("IdleWorker");
        }
     
    }

    public void PlayNoWorkers() {
        workerAnimator.Play("NoWorker");
    }

    public void SetCapital(int amount, bool animate) {
        if (animate && amount > currentDisplayedCapital) {
            currencyAnimator.Play("CollectCapital");
        }
        if (amount > 0) {
            ShowCurrencyPip(amount);
            HFTextUIHelper textObj = capitalText.gameObject.GetComponent<HFTextUIHelper>();

            if (animate && isActiveAndEnabled) {
                StartCoroutine(UpdateCurrencyOverTime(currentDisplayedCapital, amount, textObj, (int currentAmt) => { currentDisplayedCapital = currentAmt; }));
            }
            else {
                textObj.text = amount.ToString("#,#");
                currentDisplayedCapital = amount;
            }
        }
        else {
            ShowCurrencyPip(0);
            capitalText.gameObject.GetComponent<HFTextUIHelper>().text = "0";
            currentDisplayedCapital = 0;
        }
    }
    
    private void ShowBloodPip(int amount) {
        if (amount > currentDisplayedBlood) {
            // Gain and loss pips are separate prefabs loaded from Resources and parented under the
            // animator's Icon child; equal amounts spawn nothing.
            GameObject pip = GameObject.Instantiate(Resources.Load<GameObject>("UI/AddCurrency"));
            pip.transform.SetParent(bloodAnimator.transform.Find("Icon"), false);
            pip.GetComponent<Text>().text = "+" + TruncatePipAmount(amount - currentDisplayedBlood);
            pip.GetComponent<Animator>().Play("Add");
        }
        else if (currentDisplayedBlood > amount) {

            bloodAnimator.Play("RemoveCurrency");
            GameObject pip = GameObject.Instantiate(Resources.Load<GameObject>("UI/RemoveCurrency"));
            pip.transform.SetParent(bloodAnimator.transform.Find("Icon"), false);
            pip.GetComponent<Text>().text = "-" + TruncatePipAmount(currentDisplayedBlood - amount);
            pip.GetComponent<Animator>().Play("Remove");
        }
    }

    private void ShowSweatPip(int amount) {
        if (amount > currentDisplayedSweat) {
            GameObject pip = GameObject.Instantiate(Resources.Load<GameObject>("UI/AddCurrency"));
            pip.transform.SetParent(sweatAnimator.transform.Find("Icon"), false);
            pip.GetComponent<Text>().text = "+" + TruncatePipAmount(amount - currentDisplayedSweat);
            pip.GetComponent<Animator>().Play("Add");
        }
        else if(currentDisplayedSweat > amount){

            sweatAnimator.Play("RemoveCurrency");
            GameObject pip = GameObject.Instantiate(Resources.Load<GameObject>("UI/RemoveCurrency"));
            pip.transform.SetParent(sweatAnimator.transform.Find("Icon"), false);
            pip.GetComponent<Text>().text = "-" + TruncatePipAmount(currentDisplayedSweat - amount);
            pip.GetComponent<Animator>().Play("Remove");
        }

    }

    private void ShowCurrencyPip(int amount) {
        if (amount > currentDisplayedCapital) {
            GameObject pip = GameObject.Instantiate(Resources.Load<GameObject>("UI/AddCurrency"));
            pip.transform.SetParent(currencyAnimator.transform.Find("Icon"), false);
            pip.GetComponent<Text>().text = "+" + TruncatePipAmount(amount - currentDisplayedCapital);
            pip.GetComponent<Animator>().Play("Add");
        }
        else if (currentDisplayedCapital > amount) {

            currencyAnimator.Play("RemoveCurrency");
            GameObject pip = GameObject.Instantiate(Resources.Load<GameObject>("UI/RemoveCurrency"));
            pip.transform.SetParent(currencyAnimator.transform.Find("Icon"), false);
            pip.GetComponent<Text>().text = "-" + TruncatePipAmount(currentDisplayedCapital - amount);
            pip.GetComponent<Animator>().Play("Remove");
        }

    }

    /// <summary>
    /// Counts the text from currentAmt to newAmt over time seconds, one step per frame end. Each
    /// step adds the elapsed fraction of the difference, truncated; while that is still 0, it steps
    /// by 1 toward the target so the number moves at once. Example: 100 to 350 over 1 second shows
    /// 200 at 0.4 seconds. It stops early on reaching the target, or else sets newAmt when time
    /// runs out.
    /// </summary>
    private IEnumerator UpdateCurrencyOverTime(int currentAmt, int newAmt, HFTextUIHelper textObj, Action<int> onUpdate = null, float time = 1.0f) {
        if(currentAmt == newAmt) {
            yield break;
        }
        float currentTime = 0f;
        float start = Time.time;
        int startAmt = currentAmt;
        float difference = newAmt - currentAmt;
        while (currentTime <= time) {
            currentTime = Time.time - start;
            int addend = (int)(difference * (currentTime / time));
            currentAmt = startAmt + ((Mathf.Abs(addend) > 0) ? addend : (newAmt > startAmt) ? 1 : -1);
            textObj.text = currentAmt.ToString("#,#");
            if (onUpdate != null)
                onUpdate(currentAmt);
            if (currentAmt == newAmt) {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        currentAmt = newAmt;
        textObj.text = currentAmt.ToString("#,#");
        onUpdate(currentAmt);
        yield return null;
    }

    public void UpdateCapitalProgression(bool showFanfare) {
        Sprite newIconSprite = capitalProgressionIcons[0];

        // Figure out what our capital progression is
        List<ulong> capitalThresholds = ManagerScript.S.CapitalProgressThresholdList;
        // The tier is the index of the first threshold strictly above the largest capital reached,
        // or the last index when all are passed. Example: thresholds 1000, 5000, 20000 and a
        // largest capital of 6000 give index 2. An empty list leaves -1, and the method returns
        // without changing the icon.
        int currentIndex = capitalThresholds.FindIndex(x => x > ManagerScript.S.LargestCapital);
        if (currentIndex == -1) {
            currentIndex = capitalThresholds.Count - 1;
        }

        if (currentIndex == -1) {
            newIconSprite = capitalProgressionIcons[0];
            return;
        } else {
            // Set the icon
            newIconSprite = capitalProgressionIcons[currentIndex];

            // Fanfare needs a tier above the first, an icon different from the one shown, and
            // current capital above the previous tier's threshold.
            if (currentIndex > 0 && capitalProgressionIcon.sprite != newIconSprite && ManagerScript.S.CapitalCurrency > (int) capitalThresholds[currentIndex-1]) {
                
                Debug.Log(DebugInfo.ColorString("FANFAIR!!!!! ", Color.magenta));
                Sprite previousIconSprite = capitalProgressionIcon.sprite;

                ulong moneyTextPreviousValue = 0;
                // The lower bound is taken only from index 3 on; at index 2 it stays 0. With the
                // example thresholds, index 2 shows 0 to 5000 and looks up id CAPI0001.
                if (currentIndex - 2 > 0) {
                    moneyTextPreviousValue = capitalThresholds[currentIndex - 2];
                }
                ulong moneyTextCurrentValue = capitalThresholds[currentIndex - 1];
                string capitalProgressionId = "CAPI000" + (currentIndex - 1);

                Debug.Log(DebugInfo.ColorString("capitalProgression currentValue " + moneyTextCurrentValue, Color.magenta));
                if (showFanfare) {
                    ManagerUIScript.S.ShowCapitalProgressionFanfare(previousIconSprite, newIconSprite, moneyTextPreviousValue, moneyTextCurrentValue, ManagerUIScript.S.CapitalProgressionTable[capitalProgressionId].Description, null);
                }
            }
        }

        // The icon is updated whether or not the fanfare is shown, so passing false changes it
        // silently.
        capitalProgressionIcon.sprite = newIconSprite;
    }

    // Format new amount text on pips
    public string TruncatePipAmount(int amount) {
        // Amounts above one million or above one thousand are scaled and shown with one decimal:
        // 1500 gives "1.5k" and 2345678 gives "2.3m", while exactly 1000 stays "1000". Zero and
        // negative amounts give "0".
        if (amount > 0) {
            // Ensure that the amount is a whole number
            int newAmount = Mathf.RoundToInt((float)amount);

            // Check if new Amount is on millions
            if (newAmount > 1000000) {
                // Get new amount in millions and then format it to 1 decimal place
                return (newAmount / 1000000.0f).ToString("F1") + "m";
            } else if (newAmount > 1000) {
                // Get new amount in thousands and then format it to 1 decimal place
                return (newAmount / 1000.0f).ToString("F1") + "k";
            }

            return newAmount.ToString();
        }

        return "0";
    }

    public void HideHardCurrency(bool hide) {
        hardCurrencyPanel.SetActive(!hide);
    }

    public void HideWorkers(bool hide) {
        workersPanel.SetActive(!hide);
    }

    /// <summary>
    /// Resets the blood, capital and sweat animators to Idle and picks the worker animation from a
    /// fresh free count. The stored worker counts are not updated, so the next UpdateWorkers still
    /// compares against the old figures.
    /// </summary>
    void OnEnable() {
        bloodAnimator.Play("Idle");
        currencyAnimator.Play("Idle"); 
            // Check for number of open deadlines
            int available = 0;
            foreach (UInt64 s in ManagerScript.S.Deadlines) {
                if (s == 0) {
                    available += 1;
                }
            }

        CheckWorkerAnimationState(available);
        sweatAnimator.Play("Idle");
       
    }

}
