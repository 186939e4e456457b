/*
 * Runs a store screen that sells heart packs, extra workers and refills of the Sweat balance, all
 * priced against the game state held in ManagerScript.S. Setup enables the buttons, refreshes
 * their labels and scrolls the list. A button method checks the Blood balance. If the player can
 * pay, ShowPopoutPanel opens a confirmation popout and stores the item in currentItemID. If not,
 * SetupAlertPopoutPanel picks the smallest heart pack that covers the shortfall and shows an alert
 * whose confirm button opens that pack's popout. ConfirmPurchasing then switches on currentItemID
 * to a cloud call or an in-app purchase. While either popout is open, the currency bar's market
 * button is disabled.
 */
using UnityEngine;using System.Collections;using UnityEngine.UI;using System.Collections.Generic;using UnityEngine.Purchasing;using UnityEngine.Events;using System.Linq;using System;
/// <summary>
/// Other code reaches the instance through the static S field, which Awake sets, so the most
/// recently awakened instance is the one reached.
/// </summary>
public class StoreUIScript_NoneDev : MonoBehaviour
{


    public static StoreUIScript_NoneDev S;

    public CurrencyUIScript currencyBar;
    public BuyMoreWorkersButton workerButton;
    /// <summary>
    /// RefreshBlood writes to indices 0 to 5 in pack order (pinch, handful, bottle, basket, crate,
    /// truckload), so the array needs at least six entries, in that order.
    /// </summary>
    public BuyHardCurrencyButton[] buyBloodButtons;
    /// <summary>
    /// Index 0 is the tenth refill, 1 the half refill and 2 the fill-to-cap refill;
    /// RefreshSoftCurrency and the confirm callbacks rely on this order.
    /// </summary>
    public BuySoftCurrencyButton[] buySoftCurrencyButtons;

    /// <summary>
    /// Set by ShowPopoutPanel and cleared to empty by HidePopoutPanel. ConfirmPurchasing switches
    /// on it, so an empty value matches no case and only the loading icon appears.
    /// </summary>
    public string currentItemID = string.Empty;
    public Popout popoutPanel;
    public Popout alertPopoutPanel;
    public ScrollRect storeScrollRect;
    /// <summary>
    /// Turned off whenever either popout opens and back on when it hides, so the market can't be
    /// opened on top of a pending choice.
    /// </summary>
    public Button currencybarMarketButton;

    Canvas storeUICanvas;
    Animator anim;

    /// <summary>
    /// Awake resets this to 0.
    /// </summary>
    public int defaultSortOrder;


    /// <summary>
    /// Looks up the Canvas on this GameObject on first access and caches it; the lookup repeats
    /// while the result is still null.
    /// </summary>
    public Canvas StoreUICanvas
    {
        get
        {
            if (storeUICanvas == null)
            {
                storeUICanvas = transform.GetComponent<Canvas>();
            }
            return storeUICanvas;
        }
    }


    /// <summary>
    /// Registers the singleton, then adds an animation event at time 0 to each clip named "Pop-In".
    /// Unity calls the event's method by name, with the int parameter, on components of the
    /// Animator's GameObject. The Animator and its controller must exist, or the loop throws.
    /// </summary>
    private void Awake()
    {
        S = this;
        anim = transform.GetComponent<Animator>();
        defaultSortOrder = 0;

        foreach (AnimationClip ac in anim.runtimeAnimatorController.animationClips)
        {
            if (ac.name == "Pop-In")
            {
                AnimationEvent e = new AnimationEvent();
                e.functionName = "PlayAnimationWithSound";
                e.intParameter = 8;
                e.time = 0f;

                ac.AddEvent(e);
            }
        }
    }


    /// <summary>
    /// Buttons are made interactable first, and the Refresh calls run after, so any disabling they
    /// do (maxed workers, full storage) wins. A position of 0 scrolls to the top (1), 1 to 0.65 and
    /// 2 to the bottom (0). Any other value leaves the scroll position as it was.
    /// </summary>
    public void Setup(int position)
    {
        foreach(BuyHardCurrencyButton bhcb in buyBloodButtons)
        {
            bhcb.MakeInteractable(true);
        }
        foreach (BuySoftCurrencyButton bscb in buySoftCurrencyButtons)
        {
            bscb.MakeInteractable(true);
        }
        RefreshBlood();
        HidePopoutPanel();
        RefreshSoftCurrency();
        RefreshWorker();

        storeScrollRect.vertical = true;
        switch (position)
        {
            case 0:
                storeScrollRect.verticalNormalizedPosition = 1f;
                break;
            case 1:
                storeScrollRect.verticalNormalizedPosition = 0.65f;
                break;
            case 2:
                storeScrollRect.verticalNormalizedPosition = 0f;
                break;
        }
    }


    /// <summary>
    /// Copies each pack's price string from ProductPriceTable into the button with the matching
    /// index. The lowercase keys are the same product IDs that ConfirmPurchasing passes to
    /// TransactionManager.
    /// </summary>
    public void RefreshBlood()
    {
        buyBloodButtons[0].price.text = ManagerScript.S.ProductPriceTable["pinch_of_hearts"];
        buyBloodButtons[1].price.text = ManagerScript.S.ProductPriceTable["handful_of_hearts"];
        buyBloodButtons[2].price.text = ManagerScript.S.ProductPriceTable["bottle_of_hearts"];
        buyBloodButtons[3].price.text = ManagerScript.S.ProductPriceTable["basket_of_hearts"];
        buyBloodButtons[4].price.text = ManagerScript.S.ProductPriceTable["crate_of_hearts"];
        buyBloodButtons[5].price.text = ManagerScript.S.ProductPriceTable["truckload_of_hearts"];
    }


    /// <summary>
    /// The Deadlines count is used as the number of workers owned and as the index into
    /// workerPrice. For counts 0 to 6 the next worker's price is shown: with 3 entries,
    /// workerPrice[3]. At exactly 7 the localized "Max" text shows and the button is disabled. Any
    /// larger count shows "Error".
    /// </summary>
    public void RefreshWorker()
    {
        if (ManagerScript.S.Deadlines.Count >= 0 && ManagerScript.S.Deadlines.Count < 7)
        {
            workerButton.price.text = ManagerScript.workerPrice[ManagerScript.S.Deadlines.Count].ToString();
            workerButton.MakeInteractable(true);
        }
        else if (ManagerScript.S.Deadlines.Count == 7)
        {
            workerButton.price.text = GameTextManager._instance.GetText("ui_store_worker_max", GameTextManager.GameTextType.game, "Max");
            workerButton.MakeInteractable(false);
        }
        else
        {
            workerButton.price.text = "Error";
            workerButton.MakeInteractable(false);
        }
    }

    /// <summary>
    /// Each tier compares Sweat with the storage cap of the current neighborhood level
    /// (TableProgression index NeighborhoodLvl - 1, so the level must be at least 1). With
    /// StorageMax 1000 and Sweat 850, the tenth tier stays open (850 &lt; 900) showing "+100", the
    /// half tier closes (850 ≥ 500), and the full tier shows "+150". The else branches only rewrite
    /// text; within this file, only Setup turns these buttons back on.
    /// </summary>
    public void RefreshSoftCurrency()
    {
        //  10%
        if (ManagerScript.S.Sweat >= (ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax * 0.9f))
        {
            buySoftCurrencyButtons[0].MakeInteractable(false);
            buySoftCurrencyButtons[0].price.text = "~";
            buySoftCurrencyButtons[0].amount.text = "0";
        }
        else
        {
            // The displayed price is the float price rounded up, the same rounding that
            // BuySoftCurrency_Tenth and ConfirmPurchasing use.
            buySoftCurrencyButtons[0].price.text = Mathf.Ceil(GetSoftCurrencyTranferPrice_Tenth()).ToString();
            int a = Mathf.RoundToInt(ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax / 10f);
            // The result only goes below zero if StorageMax is negative.
            if (a < 0) a = 0;
            // The "n0" format adds culture group separators and no decimals, so 12500 shows as
            // "+12,500" under an English culture.
            buySoftCurrencyButtons[0].amount.text = "+" + a.ToString("n0");
        }


        // 50%
        if (ManagerScript.S.Sweat >= (ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax * 0.5f))
        {
            buySoftCurrencyButtons[1].MakeInteractable(false);
            buySoftCurrencyButtons[1].price.text = "~";
            buySoftCurrencyButtons[1].amount.text = "0";
        }
        else
        {
            // Same rule as the tenth tier, but with half of StorageMax as both the amount and the
            // basis for the price.
            buySoftCurrencyButtons[1].price.text = Mathf.Ceil(GetSoftCurrencyTranferPrice_Half()).ToString();
            int a = Mathf.RoundToInt(ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax / 2f);
            if (a < 0) a = 0;
            buySoftCurrencyButtons[1].amount.text = "+" + a.ToString("n0");
        }


        //  Cap
        if (ManagerScript.S.Sweat >= (ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax))
        {
            buySoftCurrencyButtons[2].MakeInteractable(false);
            buySoftCurrencyButtons[2].price.text = "~";
            buySoftCurrencyButtons[2].amount.text = "0";
        }
        else
        {
            buySoftCurrencyButtons[2].price.text = Mathf.Ceil(GetSoftCurrencyTranferPrice_Full()).ToString();
            // The full tier grants exactly the gap up to the cap, rounded StorageMax minus Sweat,
            // which is the same gap GetSoftCurrencyTranferPrice_Full charges for.
            buySoftCurrencyButtons[2].amount.text = "+" + (Mathf.RoundToInt((float)ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax) - ManagerScript.S.Sweat).ToString("n0");
        }

    }

    /// <summary>
    /// Fills and opens the confirmation popout and records itemID for ConfirmPurchasing. The
    /// displayed name is the ID with underscores turned into spaces, so "Pinch_of_Hearts" shows as
    /// "Pinch of Hearts". Any ID containing "worker" in any letter case shows the localized
    /// "Contractor" instead.
    /// </summary>
    public void ShowPopoutPanel(Sprite icon, string priceString, string itemID, string amount, string titleText)
    {
        AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);

        popoutPanel.gameObject.SetActive(true);
        popoutPanel.description.text = titleText;
        popoutPanel.icon.sprite = icon;
        popoutPanel.amount.text = amount;

        string itemName = itemID.Replace("_", " ");
        if (itemName.ToLower().Contains("worker"))
            itemName = GameTextManager._instance.GetText("contractor", GameTextManager.GameTextType.game, "Contractor");
        popoutPanel.name.text = itemName;

        popoutPanel.price.text = priceString;
        currentItemID = itemID;

        currencybarMarketButton.interactable = false;
    }


    /// <summary>
    /// Overrides the name ShowPopoutPanel derived from the ID. The soft currency buttons call it
    /// right after opening, so IDs like "Sweat_Tenth" are replaced by a percentage label.
    /// </summary>
    public void SetPopoutItemName(string name)
    {
        popoutPanel.name.text = name;
    }


    /// <summary>
    /// Re-enables the "Confirm" and "CancelButton" children, found by name, so those children must
    /// exist. Clearing currentItemID means a later ConfirmPurchasing does nothing until a new
    /// popout is shown.
    /// </summary>
    public void HidePopoutPanel()
    {
        popoutPanel.transform.Find("Confirm").GetComponent<Button>().interactable = true;
        popoutPanel.transform.Find("CancelButton").GetComponent<Button>().interactable = true;
        popoutPanel.gameObject.SetActive(false);
        currentItemID = string.Empty;

        currencybarMarketButton.interactable = true;
    }


    /// <summary>
    /// The amount parameter is really a pack ID that picks the displayed heart count and the
    /// follow-up action. Listeners are cleared first so repeated alerts don't stack handlers. Then
    /// ConfirmAlert is added, followed by the pack's handler, so the alert hides before the pack's
    /// popout opens. An unknown ID leaves only ConfirmAlert, and the amount text keeps its previous
    /// value.
    /// </summary>
    public void ShowAlertPopoutPanel(string resultString, string amount, string passedItemName = "")
    {
        alertPopoutPanel.icon.sprite = Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty");
        alertPopoutPanel.gameObject.SetActive(true);
        alertPopoutPanel.description.text = resultString;


        alertPopoutPanel.confirm.onClick.RemoveAllListeners();
        alertPopoutPanel.confirm.onClick.AddListener(delegate { ConfirmAlert(); });


        AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);

        Debug.Log(amount);
        switch (amount)
        {
            // The handler names don't follow the pack names (Handful opens Drops, Bottle opens
            // Vial, Basket opens Bottle, Crate opens Pitcher, Truckload opens Tank); the switch
            // here is the mapping.
            case "Pinch_of_Hearts":
                alertPopoutPanel.amount.text = "80 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts");
                alertPopoutPanel.confirm.onClick.AddListener(delegate { BuyHardCurrency_Pinch(); });
                break;
            case "Handful_of_Hearts":
                alertPopoutPanel.amount.text = "500 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts");
                alertPopoutPanel.confirm.onClick.AddListener(delegate { BuyHardCurrency_Drops(); });
                break;
            case "Bottle_of_Hearts":
                alertPopoutPanel.amount.text = "1,200 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts");
                alertPopoutPanel.confirm.onClick.AddListener(delegate { BuyHardCurrency_Vial(); });
                break;
            case "Basket_of_Hearts":
                alertPopoutPanel.amount.text = "2,500 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts");
                alertPopoutPanel.confirm.onClick.AddListener(delegate { BuyHardCurrency_Bottle(); });
                break;
            case "Crate_of_Hearts":
                alertPopoutPanel.amount.text = "6,700 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts");
                alertPopoutPanel.confirm.onClick.AddListener(delegate { BuyHardCurrency_Pitcher(); });
                break;
            case "Truckload_of_Hearts":
                alertPopoutPanel.amount.text = "14,500 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts");
                alertPopoutPanel.confirm.onClick.AddListener(delegate { BuyHardCurrency_Tank(); });
                break;
        }
        // With the default empty name, the previous alert's name is blanked.
        alertPopoutPanel.name.text = passedItemName;
        currencybarMarketButton.interactable = false;
    }


    public void HideAlertPopoutPanel()
    {
        alertPopoutPanel.description.text = string.Empty;
        alertPopoutPanel.gameObject.SetActive(false);
        currencybarMarketButton.interactable = true;
    }




    ////////////////
    ////////////////    Buying methods
    ////////////////
    #region Buying methods
    public void ConfirmAlert()
    {
        HideAlertPopoutPanel();
    }



    /// <summary>
    /// Acts on whatever currentItemID the last ShowPopoutPanel stored. The loading icon is turned
    /// on for every ID. The cloud cases close the popout in both the success and failure callbacks.
    /// The heart pack cases only start the store purchase, so nothing in this method closes the
    /// popout for them.
    /// </summary>
    public void ConfirmPurchasing()
    {
        Debug.Log(DebugInfo.ColorString("ConfirmPurchasing pressed!!", Color.green));

        RectTransform confirmButtonRect = popoutPanel.confirm.GetComponent<RectTransform>();
        // The confirm button's centre is converted to world space, cut to 2D and divided by the
        // canvas scale factor. The result is captured now so the later particle spawn uses the
        // button's position at confirm time.
        Vector2 particlePosition = (Vector2)confirmButtonRect.transform.TransformPoint(confirmButtonRect.rect.center) / UIParticleManager.S.canvas.scaleFactor;


        popoutPanel.loadingIcon.SetActive(true);
        switch (currentItemID)
        {
            case "Worker":
                // The price is read before the request, because the success callback grows
                // Deadlines and the index would then point at the next worker. BuyWorker keeps the
                // count inside workerPrice's length.
                int neededBlood = ManagerScript.workerPrice[ManagerScript.S.Deadlines.Count];
                // The worker button stays disabled while the request is pending; both callbacks
                // turn it back on.
                workerButton.button.interactable = false;

                CloudStorageDataManager.HF_BuyWorker(delegate (int workerNumber, int currentHearts)
                {
                    // The server returns the total worker count, and each per-worker list is grown
                    // by the difference so all eight stay the same length. With 3 local entries
                    // and a reply of 5, two default entries go into each list. A difference of
                    // zero or less adds nothing.
                    int workerDifference = workerNumber - ManagerScript.S.Deadlines.Count;


                    for (int i = workerDifference; i > 0; i--)
                    {
                        ManagerScript.S.NumRenoAdsWatched.Add(0);
                        ManagerScript.S.Deadlines.Add(0UL);
                        ManagerScript.S.Renovations.Add(new RenovationInProgress());
                        ManagerScript.S.HadEvents.Add(0UL);
                        ManagerScript.S.EventIDs.Add(string.Empty);
                        ManagerScript.S.ExpEscrow.Add(0);
                        ManagerScript.S.CapitalCostEscrow.Add(0);
                        ManagerScript.S.RenovationTime.Add(0UL);
                    }
                    ManagerUIScript.S.UpdateDisplayWorkers();
                    ManagerUIScript.S.ShowFanfare(workerButton.icon.sprite, GameTextManager._instance.GetText("purchaseSuccessful", GameTextManager.GameTextType.game, "Purchase Successful!"), "Congratulations!", false, AudioManager.UISoundType.FANFARE_GENERIC_01, null);


                    // The Blood balance is taken from the server's reply rather than computed
                    // locally.
                    ManagerScript.S.Blood = currentHearts;
                    ManagerUIScript.S.SetDisplayBlood(currentHearts, true);

                    // Runs after the lists grow, so the label shows the next worker's price or
                    // "Max".
                    RefreshWorker();
                    workerButton.button.interactable = true;

                    ManagerScript.S.SetLevel();

                    AnalyticsManager.S.RegisterStorePurchase(AnalyticsManager.RESOURCE.WORKER, "worker", neededBlood, string.Empty);
                    HidePopoutPanel();

                }, delegate (string errorMessage) {
                    HidePopoutPanel();
                    workerButton.button.interactable = true;
                    Debug.Log(errorMessage);
                });
                break;
            case "Sweat_Tenth":
                // The price is captured at confirm time for the analytics call, rounded up the
                // same way the button label was.
                int softNeededBlood = (int)Mathf.Ceil(GetSoftCurrencyTranferPrice_Tenth());
                CloudStorageDataManager.HF_PurchaseTenthSoftCurrency(delegate (List<CloudStorageCurrencyInformation> result)
                {
                    // The balance update, display refresh, particle and relabelling are passed as
                    // the fanfare's callback, so they run whenever ShowFanfare invokes it. The
                    // analytics call and HidePopoutPanel below run right away. Only the first
                    // entry of the result list is read, as the new Sweat balance.
                    ManagerUIScript.S.ShowFanfare(buySoftCurrencyButtons[0].icon.sprite, GameTextManager._instance.GetText("purchaseSuccessful", GameTextManager.GameTextType.game, "Purchase Successful!"), GameTextManager._instance.GetText("ui_fanfare_congratulations", GameTextManager.GameTextType.game, "Congratulations!"), false, AudioManager.UISoundType.FANFARE_GENERIC_01, () => {

                        ManagerScript.S.Sweat = result[0].currentBalance;

                        ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
                        ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
                        UIParticleManager.S.SpawnParticle(UIParticleManager.PARTICLE_TYPE.SWEAT, particlePosition, 5f);

                        RefreshSoftCurrency();
                    });

                    AnalyticsManager.S.RegisterStorePurchase(AnalyticsManager.RESOURCE.SWEAT, "sweatTears10", softNeededBlood, string.Empty);
                    HidePopoutPanel();

                }, delegate (string errorMessage) {
                    HidePopoutPanel();
                    Debug.Log(errorMessage);
                });

                break;
            case "Sweat_Half":
                // Same flow as the tenth refill, with button index 1 and its own analytics tag.
                softNeededBlood = (int)Mathf.Ceil(GetSoftCurrencyTranferPrice_Half());
                CloudStorageDataManager.HF_PurchaseHalfSoftCurrency(delegate (List<CloudStorageCurrencyInformation> result)
                {
                    ManagerUIScript.S.ShowFanfare(buySoftCurrencyButtons[1].icon.sprite, GameTextManager._instance.GetText("purchaseSuccessful", GameTextManager.GameTextType.game, "Purchase Successful!"), GameTextManager._instance.GetText("ui_fanfare_congratulations", GameTextManager.GameTextType.game, "Congratulations!"), false, AudioManager.UISoundType.FANFARE_GENERIC_01, () => {

                        ManagerScript.S.Sweat = result[0].currentBalance;


                        ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
                        ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
                        UIParticleManager.S.SpawnParticle(UIParticleManager.PARTICLE_TYPE.SWEAT, particlePosition, 5f);

                        RefreshSoftCurrency();
                    });

                    AnalyticsManager.S.RegisterStorePurchase(AnalyticsManager.RESOURCE.SWEAT, "sweatTears50", softNeededBlood, string.Empty);
                    HidePopoutPanel();

                }, delegate (string errorMessage) {
                    HidePopoutPanel();
                    Debug.Log(errorMessage);
                });
                break;
            case "Sweat_Full":
                // Same flow again, with button index 2. Here the captured price depends on Sweat
                // at confirm time, because the full price shrinks as storage fills.
                softNeededBlood = (int)Mathf.Ceil(GetSoftCurrencyTranferPrice_Full());
                CloudStorageDataManager.HF_PurchaseFullSoftCurrency(delegate (List<CloudStorageCurrencyInformation> result)
                {
                    ManagerUIScript.S.ShowFanfare(buySoftCurrencyButtons[2].icon.sprite, GameTextManager._instance.GetText("purchaseSuccessful", GameTextManager.GameTextType.game, "Purchase Successful!"), GameTextManager._instance.GetText("ui_fanfare_congratulations", GameTextManager.GameTextType.game, "Congratulations!"), false, AudioManager.UISoundType.FANFARE_GENERIC_01, () => {

                        ManagerScript.S.Sweat = result[0].currentBalance;

                        ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
                        ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
                        UIParticleManager.S.SpawnParticle(UIParticleManager.PARTICLE_TYPE.SWEAT, particlePosition, 5f);

                        RefreshSoftCurrency();
                    });

                    AnalyticsManager.S.RegisterStorePurchase(AnalyticsManager.RESOURCE.SWEAT, "sweatTears100", softNeededBlood, string.Empty);
                    HidePopoutPanel();

                }, delegate (string errorMessage) {
                    HidePopoutPanel();
                    Debug.Log(errorMessage);
                });
                break;
            // Each heart pack passes its lowercase product ID and a quantity of 1 to
            // TransactionManager. No result is handled here.
            case "Pinch_of_Hearts":
                TransactionManager.PurchaseProduct("pinch_of_hearts", 1);
                break;

            case "Handful_of_Hearts":
                TransactionManager.PurchaseProduct("handful_of_hearts", 1);
                break;
            case "Bottle_of_Hearts":
                TransactionManager.PurchaseProduct("bottle_of_hearts", 1);
                break;

            case "Basket_of_Hearts":
                TransactionManager.PurchaseProduct("basket_of_hearts", 1);
                break;
            case "Crate_of_Hearts":
                TransactionManager.PurchaseProduct("crate_of_hearts", 1);
                break;
            case "Truckload_of_Hearts":
                TransactionManager.PurchaseProduct("truckload_of_hearts", 1);
                break;
        }
    }



    #region button methods
    /// <summary>
    /// When Deadlines already holds as many entries as workerPrice, nothing happens. Otherwise an
    /// affordable worker opens the popout under ID "Worker", which displays as "Contractor". A
    /// shortfall goes to SetupAlertPopoutPanel. For example, a price of 300 with 120 Blood gives a
    /// need of 180, which offers a Handful.
    /// </summary>
    public void BuyWorker()
    {
        if (ManagerScript.S.Deadlines.Count < ManagerScript.workerPrice.Length)
        {
            if (ManagerScript.S.Blood >= ManagerScript.workerPrice[ManagerScript.S.Deadlines.Count])
            {
                ShowPopoutPanel(workerButton.icon.sprite, GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + ManagerScript.workerPrice[ManagerScript.S.Deadlines.Count] + " " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts") + "?", "Worker", "x1", GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
            }
            else
            {
                SetupAlertPopoutPanel(ManagerScript.workerPrice[ManagerScript.S.Deadlines.Count] - ManagerScript.S.Blood);
            }
        }
    }


    /// <summary>
    /// Affordability is checked against the tenth price. When Sweat is already above 90% of the
    /// cap, the popout switches to Sweat_Full, and its price covers only the remaining gap. That
    /// gap is under a tenth of the cap, so with a positive Cap and rate the full price is below the
    /// tenth price. With cap 1000 and Sweat 950, the player pays for 50 rather than 100. The label
    /// stays "10%" either way.
    /// </summary>
    public void BuySoftCurrency_Tenth()
    {
        if (ManagerScript.S.Blood >= Mathf.Ceil(GetSoftCurrencyTranferPrice_Tenth()))
        {
            float maxStorage = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax;
            float currentStorage = ManagerScript.S.Sweat;
            if (currentStorage > (maxStorage * (9f / 10f)))
            {
                ShowPopoutPanel(buySoftCurrencyButtons[0].icon.sprite, GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + Mathf.Ceil(GetSoftCurrencyTranferPrice_Full()) +" " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts") + "?", "Sweat_Full", string.Empty, GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
                SetPopoutItemName("10% " + GameTextManager._instance.GetText("elbowGrease", GameTextManager.GameTextType.game, "Elbow Grease"));

            }
            else
            {
                ShowPopoutPanel(buySoftCurrencyButtons[0].icon.sprite, GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + Mathf.Ceil(GetSoftCurrencyTranferPrice_Tenth()) + " " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts") + "?", "Sweat_Tenth", string.Empty, GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
                SetPopoutItemName("10% " + GameTextManager._instance.GetText("elbowGrease", GameTextManager.GameTextType.game, "Elbow Grease"));
            }
        }
        else
        {
            SetupAlertPopoutPanel(Mathf.CeilToInt(GetSoftCurrencyTranferPrice_Tenth()) - ManagerScript.S.Blood);
        }
    }


    /// <summary>
    /// Same pattern as the tenth refill, with the switch to Sweat_Full once Sweat is above half the
    /// cap.
    /// </summary>
    public void BuySoftCurrency_Half()
    {
        if (ManagerScript.S.Blood >= Mathf.Ceil(GetSoftCurrencyTranferPrice_Half()))
        {
            float maxStorage = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax;
            float currentStorage = ManagerScript.S.Sweat;
            if (currentStorage > (maxStorage * (1f / 2f)))
            {
                ShowPopoutPanel(buySoftCurrencyButtons[1].icon.sprite, GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + Mathf.Ceil(GetSoftCurrencyTranferPrice_Full()) + " " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts") + "?", "Sweat_Full", string.Empty, GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
                SetPopoutItemName("50% " + GameTextManager._instance.GetText("elbowGrease", GameTextManager.GameTextType.game, "Elbow Grease"));
            }
            else
            {
                ShowPopoutPanel(buySoftCurrencyButtons[1].icon.sprite, GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + Mathf.Ceil(GetSoftCurrencyTranferPrice_Half()) + " " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts") + "?", "Sweat_Half", string.Empty, GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
                SetPopoutItemName("50% " + GameTextManager._instance.GetText("elbowGrease", GameTextManager.GameTextType.game, "Elbow Grease"));
            }
        }
        else
        {
            SetupAlertPopoutPanel(Mathf.CeilToInt(GetSoftCurrencyTranferPrice_Half()) - ManagerScript.S.Blood);
        }
    }




    /// <summary>
    /// Always offers the fill-to-cap item; the only check is whether the rounded-up price is
    /// affordable.
    /// </summary>
    public void BuySoftCurrency_Full()
    {
        if (ManagerScript.S.Blood >= Mathf.Ceil(GetSoftCurrencyTranferPrice_Full()))
        {
                ShowPopoutPanel(buySoftCurrencyButtons[2].icon.sprite, GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + Mathf.Ceil(GetSoftCurrencyTranferPrice_Full()) + " " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts") + "?", "Sweat_Full", string.Empty, GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
                SetPopoutItemName("100% " + GameTextManager._instance.GetText("elbowGrease", GameTextManager.GameTextType.game, "Elbow Grease"));
        }
        else
        {
            SetupAlertPopoutPanel(Mathf.CeilToInt(GetSoftCurrencyTranferPrice_Full()) - ManagerScript.S.Blood);
        }
    }


    /// <summary>
    /// Picks the smallest pack whose size covers the missing hearts. The thresholds 80, 500, 1200,
    /// 2500, 6700 and 14500 match the counts shown in ShowAlertPopoutPanel. A need of 501 offers a
    /// Bottle (1,200). A need above 14500 shows no alert at all.
    /// </summary>
    void SetupAlertPopoutPanel(int needBlood)
    {
        if (needBlood <= 80)
        {
            ShowAlertPopoutPanel(GameTextManager._instance.GetText("notEnoughHearts", GameTextManager.GameTextType.game, "Oops! It seems you don't have enough Hearts. Do you want to buy a ") + GameTextManager._instance.GetText("pinchOfHearts", GameTextManager.GameTextType.game, "Pinch of Hearts") + "?", "Pinch_of_Hearts", GameTextManager._instance.GetText("pinchOfHearts", GameTextManager.GameTextType.game, "Pinch of Hearts"));
        }
        else if (needBlood <= 500)
        {
            ShowAlertPopoutPanel(GameTextManager._instance.GetText("notEnoughHearts", GameTextManager.GameTextType.game, "Oops! It seems you don't have enough Hearts. Do you want to buy a ") + GameTextManager._instance.GetText("handfulOfHearts", GameTextManager.GameTextType.game, "Handful of Hearts") + "?", "Handful_of_Hearts", GameTextManager._instance.GetText("handfulOfHearts", GameTextManager.GameTextType.game, "Handful of Hearts"));
        }
        else if (needBlood <= 1200)
        {
            ShowAlertPopoutPanel(GameTextManager._instance.GetText("notEnoughHearts", GameTextManager.GameTextType.game, "Oops! It seems you don't have enough Hearts. Do you want to buy a ") + GameTextManager._instance.GetText("bottleOfHearts", GameTextManager.GameTextType.game, "Bottle of Hearts") + "?", "Bottle_of_Hearts", GameTextManager._instance.GetText("bottleOfHearts", GameTextManager.GameTextType.game, "Bottle of Hearts"));
        }
        else if (needBlood <= 2500)
        {
            ShowAlertPopoutPanel(GameTextManager._instance.GetText("notEnoughHearts", GameTextManager.GameTextType.game, "Oops! It seems you don't have enough Hearts. Do you want to buy a ") + GameTextManager._instance.GetText("basketOfHearts", GameTextManager.GameTextType.game, "Basket of Hearts") +"?", "Basket_of_Hearts", GameTextManager._instance.GetText("basketOfHearts", GameTextManager.GameTextType.game, "Basket of Hearts"));
        }
        else if (needBlood <= 6700)
        {
            ShowAlertPopoutPanel(GameTextManager._instance.GetText("notEnoughHearts", GameTextManager.GameTextType.game, "Oops! It seems you don't have enough Hearts. Do you want to buy a ") + GameTextManager._instance.GetText("crateOfHearts", GameTextManager.GameTextType.game, "Crate of Hearts") + "?", "Crate_of_Hearts", GameTextManager._instance.GetText("crateOfHearts", GameTextManager.GameTextType.game, "Crate of Hearts"));
        }
        else if (needBlood <= 14500)
        {
            ShowAlertPopoutPanel(GameTextManager._instance.GetText("notEnoughHearts", GameTextManager.GameTextType.game, "Oops! It seems you don't have enough Hearts. Do you want to buy a ") + GameTextManager._instance.GetText("truckloadOfHearts", GameTextManager.GameTextType.game, "Truckload of Hearts") +" ?", "Truckload_of_Hearts", GameTextManager._instance.GetText("truckloadOfHearts", GameTextManager.GameTextType.game, "Truckload of Hearts"));
        }
    }


    /// <summary>
    /// Each BuyHardCurrency method opens the confirmation popout for one pack with the shared heart
    /// icon, the store price string from ProductPriceTable and a fixed heart count. The ID it
    /// stores selects the matching TransactionManager case in ConfirmPurchasing.
    /// </summary>
    public void BuyHardCurrency_Pinch()
    {
        ShowPopoutPanel(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + ManagerScript.S.ProductPriceTable["pinch_of_hearts"] + "?", "Pinch_of_Hearts", "80 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"), GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
    }


    /// <summary>
    /// Despite its name, this opens the Handful pack.
    /// </summary>
    public void BuyHardCurrency_Drops()
    {
        ShowPopoutPanel(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + ManagerScript.S.ProductPriceTable["handful_of_hearts"] + "?", "Handful_of_Hearts", "500 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"), GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
    }


    public void BuyHardCurrency_Vial()
    {
        ShowPopoutPanel(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + ManagerScript.S.ProductPriceTable["bottle_of_hearts"] + "?", "Bottle_of_Hearts", "1200 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"), GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
    }


    /// <summary>
    /// Despite its name, this opens the Basket pack (2500 hearts).
    /// </summary>
    public void BuyHardCurrency_Bottle()
    {
        ShowPopoutPanel(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + ManagerScript.S.ProductPriceTable["basket_of_hearts"] + "?", "Basket_of_Hearts", "2500 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"), GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
    }


    public void BuyHardCurrency_Pitcher()
    {
        ShowPopoutPanel(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + ManagerScript.S.ProductPriceTable["crate_of_hearts"] + "?", "Crate_of_Hearts", "6700 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"), GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
    }


    public void BuyHardCurrency_Tank()
    {
        ShowPopoutPanel(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), GameTextManager._instance.GetText("for", GameTextManager.GameTextType.game, "For") + " " + ManagerScript.S.ProductPriceTable["truckload_of_hearts"] + "?", "Truckload_of_Hearts", "14500 " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"), GameTextManager._instance.GetText("purchaseConfirmation", GameTextManager.GameTextType.game, "Are you sure you want to purchase:"));
    }


    /// <summary>
    /// Computes the price as the missing storage divided by Cap, then multiplied by
    /// softCurrencyTransferRate. With StorageMax 1000, Sweat 400, Cap 50 and rate 2: 600 / 50 × 2 =
    /// 24. The result goes negative if Sweat exceeds StorageMax. A Cap of 0 gives infinity or NaN
    /// through float division rather than an exception.
    /// </summary>
    public float GetSoftCurrencyTranferPrice_Full()
    {
        float maxStorage = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax;
        float currentStorage = ManagerScript.S.Sweat;
        float cap = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].Cap;

        float finalPrice = ((maxStorage - currentStorage) / cap) * ManagerScript.softCurrencyTransferRate;
        return finalPrice;
    }


    /// <summary>
    /// Doesn't depend on Sweat: with StorageMax 1000, Cap 50 and rate 2, 500 / 50 × 2 = 20. Callers
    /// round up to a whole number of hearts.
    /// </summary>
    public float GetSoftCurrencyTranferPrice_Half()
    {
        float maxStorage = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax;
        float cap = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].Cap;

        float finalPrice = (maxStorage / 2f / cap) * ManagerScript.softCurrencyTransferRate;
        return finalPrice;
    }


    /// <summary>
    /// With the same numbers, 100 / 50 × 2 = 4. A fractional result such as 4.2 is charged and
    /// displayed as 5 after the callers' ceiling.
    /// </summary>
    public float GetSoftCurrencyTranferPrice_Tenth()
    {
        float maxStorage = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].StorageMax;
        float cap = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].Cap;

        float finalPrice = (maxStorage / 10f / cap) * ManagerScript.softCurrencyTransferRate;
        return finalPrice;
    }


    #endregion
    #endregion
}
