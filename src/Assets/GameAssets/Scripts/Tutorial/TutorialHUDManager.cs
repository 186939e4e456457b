/*
 * Drives the tutorial's resource HUD: it reveals the main panel and each resource bar with an
 * appear animation, keeps local counts of currency, blood, sweat and workers, and rewrites their
 * texts whenever a Reduce method runs. Each Show method activates its bar and then calls its
 * Reduce method with zero, which only refreshes the text. A positive amount subtracts and spawns a
 * floating "-" label on the bar's icon, and a negative amount adds and spawns a "+" label. Sweat
 * also sets a fill target that Update eases the sweat bar toward over one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHUDManager : MonoBehaviour {

    public HFAnimUIObjectScript mainPanel;
    public HFAnimUIObjectScript BloodBar;
    public HFAnimUIObjectScript TearBar;
    public HFAnimUIObjectScript CurrencyBar;
    public HFAnimUIObjectScript WorkerBar;
    public HFAnimUIObjectScript MarketIcon;
    public HFTextUIHelper currencyTextHelper;
    public HFTextUIHelper sweatTextHelper;
    public HFTextUIHelper bloodTextHelper;
    public HFTextUIHelper workerTextHelper;
    public Animator sweatAnimator;
    public Animator bloodAnimator;
    public Animator currencyAnimator;
    public Animator workerAnimator;
    public Image sweatBar;

    /// <summary>
    /// Starting totals before any change; because they are serialized, values set on the component
    /// in the scene replace these defaults.
    /// </summary>
    [SerializeField]
    private int currency = 70400;
    [SerializeField]
    private int blood = 102;
    [SerializeField]
    private int sweat = 5000;
    [SerializeField]
    private int worker = 1;

    /// <summary>
    /// Sweat bar animation state: ReduceSweat sets the target and zeroes the timer, and Update
    /// keeps animating until the timer reaches sweatFillTime, which is one second.
    /// </summary>
    private float targetSweatFillAmount = 0.0f;
    private float sweatFillTimer = 0.0f;
    private float sweatFillTime = 1.0f;

    private int startIndex;

    /// <summary>
    /// Lazy singleton: the first access searches the scene for an active instance and caches it in
    /// the static field; if none exists it stays null and the search repeats on the next access.
    /// </summary>
    public static TutorialHUDManager S
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TutorialHUDManager)) as TutorialHUDManager;
                return instance;
            }

            return instance;
        }
    }
    private static TutorialHUDManager instance;

    /// <summary>
    /// While the timer is below sweatFillTime, each frame lerps from the bar's current fill with t
    /// = timer / time, so every step covers a growing share of the remaining gap; for example at t
    /// = 0.5 the fill moves half of the way left toward the target.
    /// </summary>
    void Update()
    {
        if (sweatFillTimer < sweatFillTime)
        {
            sweatFillTimer += Time.deltaTime;

            if (sweatBar.fillAmount != targetSweatFillAmount)
            {
                // lerp the sweat bar fill amount when its not on target yet
                sweatBar.fillAmount = Mathf.Lerp(sweatBar.fillAmount, targetSweatFillAmount, sweatFillTimer / sweatFillTime);
            }

            if (sweatFillTimer >= sweatFillTime)
            {
                // make sure the sweat bar fill amount is on target after we reached the desired timing for this fill
                sweatFillTimer = sweatFillTime;
                sweatBar.fillAmount = targetSweatFillAmount;
            }
        }
    }

    public void ShowMainPanel()
    {
        mainPanel.gameObject.SetActive(true);
        mainPanel.PlayObjectAppearAnim(delegate { }, 3);
    }

    public void ShowCurrencyBar()
    {
        CurrencyBar.gameObject.SetActive(true);
        CurrencyBar.PlayObjectAppearAnim(delegate { }, 3);
        // An amount of zero plays no animation and spawns no pip, so this only writes the current
        // total to the text.
        ReduceCurrency(0);
    }

    /// <summary>
    /// Subtracts amount from the total, so a negative amount adds; for example ReduceCurrency(-500)
    /// plays the collect animation, shows "+500" and raises 70400 to 70900, written as "70,900"
    /// with the current culture's group separator.
    /// </summary>
    public void ReduceCurrency(int amount)
    {
        if (amount > 0)
        {
            currencyAnimator.Play("RemoveCurrency");
            GameObject pipObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/RemoveCurrency")) as GameObject;
            // Parented under the bar's child named Icon with worldPositionStays false, so the pip
            // keeps its prefab's local placement relative to that icon.
            pipObj.transform.SetParent(currencyAnimator.transform.Find("Icon"), false);
            pipObj.GetComponent<UnityEngine.UI.Text>().text = "-" + TruncatePipAmount(amount);
            pipObj.GetComponent<Animator>().Play("Remove");
        }
        else if (amount < 0)
        {
            currencyAnimator.Play("CollectCurrency");
            GameObject pipObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/AddCurrency")) as GameObject;
            pipObj.transform.SetParent(currencyAnimator.transform.Find("Icon"), false);
            pipObj.GetComponent<UnityEngine.UI.Text>().text = "+" + TruncatePipAmount(-amount);
            pipObj.GetComponent<Animator>().Play("Add");
        }

        currency -= amount;
        currencyTextHelper.text = currency.ToString("#,###");
    }

    public void ShowSweatyBar()
    {
        TearBar.gameObject.SetActive(true);
        TearBar.PlayObjectAppearAnim(delegate { }, 3);
        ReduceSweat(0);
    }

    public void ReduceSweat(int amount)
    {
        if (amount > 0)
        {
            sweatAnimator.Play("RemoveCurrency");
            GameObject sweatObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/RemoveCurrency")) as GameObject;
            sweatObj.transform.SetParent(sweatAnimator.transform.Find("Icon"), false);
            sweatObj.GetComponent<UnityEngine.UI.Text>().text = "-" + TruncatePipAmount(amount);
            sweatObj.GetComponent<Animator>().Play("Remove");
        }
        else if (amount < 0)
        {
            sweatAnimator.Play("Collect");
            GameObject sweatObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/AddCurrency")) as GameObject;
            sweatObj.transform.SetParent(sweatAnimator.transform.Find("Icon"), false);
            sweatObj.GetComponent<UnityEngine.UI.Text>().text = "+" + TruncatePipAmount(-amount);
            sweatObj.GetComponent<Animator>().Play("Add");
        }

        sweat -= amount;

        // The sweat bar treats 5000 as full: for example a sweat of 4000 gives a target fill of
        // 0.8, and zeroing the timer makes Update animate toward it over the next second.
        targetSweatFillAmount = (float)sweat / 5000;
        sweatFillTimer = 0;
        sweatTextHelper.text = sweat.ToString();
    }

    public void ShowBloodBar()
    {
        BloodBar.gameObject.SetActive(true);
        BloodBar.PlayObjectAppearAnim(delegate { }, 3);
        ReduceBlood(0);
    }

    public void ReduceBlood(int amount)
    {
        if (amount > 0)
        {
            bloodAnimator.Play("RemoveCurrency");
            GameObject bloodObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/RemoveCurrency")) as GameObject;
            bloodObj.transform.SetParent(bloodAnimator.transform.Find("Icon"), false);
            bloodObj.GetComponent<UnityEngine.UI.Text>().text = "-" + TruncatePipAmount(amount);
            bloodObj.GetComponent<Animator>().Play("Remove");
        }
        else if (amount < 0)
        {
            bloodAnimator.Play("CollectBlood");
            GameObject bloodObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/AddCurrency")) as GameObject;
            bloodObj.transform.SetParent(bloodAnimator.transform.Find("Icon"), false);
            bloodObj.GetComponent<UnityEngine.UI.Text>().text = "+" + TruncatePipAmount(-amount);
            bloodObj.GetComponent<Animator>().Play("Add");
        }

        blood -= amount;
        bloodTextHelper.text = blood.ToString();
    }

    public void ShowWorkerBar()
    {
        WorkerBar.gameObject.SetActive(true);
        WorkerBar.PlayObjectAppearAnim(delegate { }, 3);
        ReduceWorker(0);
    }

    /// <summary>
    /// Unlike the other resources, a worker change only plays an animation and rewrites the text;
    /// no pip label is spawned.
    /// </summary>
    public void ReduceWorker(int amount)
    {
        worker -= amount;
        workerTextHelper.text = worker.ToString() + "/" + worker.ToString();

        if (amount > 0)
        {
            workerAnimator.Play("RemoveWorker");
        }
        else if (amount < 0)
        {
            workerAnimator.Play("BuyWorker");
        }
    }

    /// <summary>
    /// Shortens an amount for a pip label: above one million it shows millions with one decimal,
    /// above one thousand thousands with one decimal, otherwise the plain number; for example 1500
    /// gives "1.5k", 2500000 gives "2.5m", exactly 1000 gives "1000", and zero or a negative value
    /// gives "0". Callers pass the absolute value.
    /// </summary>
    public string TruncatePipAmount(int amount)
    {
        if (amount > 0)
        {
            int truncatedMoneyNumber = Mathf.RoundToInt(amount);

            if (truncatedMoneyNumber > 1000000)
            {
                return (truncatedMoneyNumber / 1000000f).ToString("F1") + "m";
            }
            else if (truncatedMoneyNumber > 1000)
            {
                return (truncatedMoneyNumber / 1000f).ToString("F1") + "k";
            }

            return truncatedMoneyNumber.ToString();
        }
        return "0";
    }

    /// <summary>
    /// Stores the panel's sibling index before moving it to the last position, so it draws above
    /// its siblings; BackToTheOrigin restores that index, so it should follow a ShowInTheFront
    /// call, since startIndex is 0 until then.
    /// </summary>
    public void ShowInTheFront()
    {
        startIndex = mainPanel.transform.GetSiblingIndex();
        mainPanel.transform.SetAsLastSibling();
    }

    public void BackToTheOrigin()
    {
        mainPanel.transform.SetSiblingIndex(startIndex);
    }

}
