/*
 * Drives the tutorial's offer screens: a pop-up for the incoming offer, two offer cards, a
 * next-offer panel and a sold-result view. Init resolves most references by child path and must
 * run before anything else. Setup then caches price, bonus, original cost and the fresh-list flag,
 * which ShowMonoPanel, ShowNewOfferPanelWhenPanelExist and the fresh-list count-up later read.
 * Three countdowns are seeded by SetWaitTime, SetOfferTime and SetListTime and ticked once per
 * second between StartCount and StopCount. Each tick redraws their labels through
 * OfferTimerStringFormater, whose unit words are static and loaded by Setup. Close stops the
 * ticking and hides the result view and the whole object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class TutorialOfferUIManager : MonoBehaviour
{
    //Setup
    public HFHouseSoldScript houseSoldResultUIScript;
    [Space(10)]
    public GameObject newOfferPanel;
    public HFTextUIHelper newOfferPrice;
    public HFTextUIHelper newOfferName, newOfferExpire;
    public HFTextUIHelper cardOfferPrice;
    public HFTextUIHelper cardOfferName, cardOfferExpire;
    public HFTextUIHelper cardPreviousOfferPrice;
    public HFTextUIHelper cardPreviousOfferName, cardPreviousOfferExpire;

    public HFTextUIHelper cardNextOfferTimer;
    public HFTextUIHelper newListExpire,
        newOfferProfit,
        newNextOfferTime;
    [Space(10)]
    public GameObject cardsUI;
    public GameObject nextOfferCard;
    public GameObject newOfferCard;
    public GameObject oldOfferCard;
    public GameObject oldOfferHintPanel;
    public GameObject freshlist;
    public GameObject mainOfferPanel;

    //new offer panel
    public GameObject nextOfferPanel;
    public HFTextUIHelper nextOfferPanelTime;

    public GameObject BoughtPanel0;
    public GameObject FamilyPanel0;
    public GameObject BoughtPanel1;
    public GameObject FamilyPanel1;

    [Space(10)]
    public Transform offerAvatar;
    public Transform cardOfferAvatar;
    public Image profitBackground;

    [Space(10)]
    public Animator offerUIAnimator;
    public GameObject Offer0;
    public GameObject Offer1;

    public GameObject CapitalProfit;
    public GameObject CapitalLoss;

    public GameObject newBestOffer;
    public GameObject oldBestOffer;

    ulong[] currentDisplayingLegacyOffer;

    /// <summary>
    /// Localized unit words shared by every instance, because the static formatter reads them; they
    /// stay null until the first Setup call, and string.Format renders a null argument as nothing,
    /// so earlier timer labels show bare numbers.
    /// </summary>
    static string h, m, s;
    /// <summary>
    /// Chooses between the first-offer and later-offer panel sets in ShowMonoPanel; it is cleared
    /// at the end of that method, so only the first showing uses set 0.
    /// </summary>
    bool isFirstOffer = true;

    /// <summary>
    /// Seconds left on each countdown; counting lowers each by one per tick and pins it to zero
    /// once it drops below one.
    /// </summary>
    private float offerTime = 0;
    private float listTime = 0;
    private float waitTime = 0;

    /// <summary>
    /// Cached by Setup for the show methods and the fresh-list coroutine, so Setup has to run
    /// before any of them.
    /// </summary>
    int bonus;
    bool isFreshList;
    int price;
    int spent;

    // ------------------------ TutorialOfferUI ------------------------ 
    public void Init()
    {
        // Transform.Find returns null for a missing path, so a renamed or moved child makes the
        // chained GetComponent or gameObject call throw here. References found here overwrite
        // whatever the inspector held. The others (offer toggles, bought and family panels, profit
        // and loss markers, best-offer markers) come only from the inspector.
        houseSoldResultUIScript = transform.Find("NewHouseSoldResult").GetComponent<HFHouseSoldScript>();
        offerUIAnimator = gameObject.GetComponent<Animator>();

        // Cover new UI
        newOfferPanel = transform.Find("MonoOfferPanelAnimUIObject").gameObject;
        // The pop-up's visible content sits under the object that
        // HFAnimUIObjectScript.GetUIComponent returns, not directly under the panel, so its
        // children are looked up from there.
        mainOfferPanel = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("MainOfferPanel").gameObject;

        nextOfferPanel = transform.Find("NextOfferPanel").gameObject;

        newOfferPrice = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("MainOfferPanel/PriceGroup/Price").GetComponent<HFTextUIHelper>();
        newOfferName = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("MainOfferPanel/Name").GetComponent<HFTextUIHelper>();

        // Offer0 holds the current offer's card and Offer1 the previous offer's card.
        cardOfferPrice = transform.Find("OfferCards/Content/Offer0/ActiveCard/Capital/Text").GetComponent<HFTextUIHelper>();
        cardOfferName = transform.Find("OfferCards/Content/Offer0/ActiveCard/Name/Text").GetComponent<HFTextUIHelper>();
        cardOfferExpire = transform.Find("OfferCards/Content/Offer0/ActiveCard/Time/Text").GetComponent<HFTextUIHelper>();

        cardPreviousOfferPrice = transform.Find("OfferCards/Content/Offer1/ActiveCard/Capital/Text").GetComponent<HFTextUIHelper>();
        cardPreviousOfferName = transform.Find("OfferCards/Content/Offer1/ActiveCard/Name/Text").GetComponent<HFTextUIHelper>();
        cardPreviousOfferExpire = transform.Find("OfferCards/Content/Offer1/ActiveCard/Time/Text").GetComponent<HFTextUIHelper>();

        // This label is on the next-offer card, which shares the Offer0 slot with the active card;
        // ShowNextOfferCard switches between the two.
        cardNextOfferTimer = transform.Find("OfferCards/Content/Offer0/NextOfferCard/Time/Text").GetComponent<HFTextUIHelper>();

        newListExpire = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("ListRemainingPanel/ListRemain").GetComponent<HFTextUIHelper>();
        newNextOfferTime = transform.Find("NextOfferPanel/Base/NextOfferPanel/NextOfferTime/NextOfferRemain").GetComponent<HFTextUIHelper>();
        freshlist = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("MainOfferPanel/FreshListAnimUIObject").gameObject;
        newOfferProfit = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("MainOfferPanel/ProfitBar/Profit").GetComponent<HFTextUIHelper>();

        offerAvatar = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("MainOfferPanel/AvatarIcon");
        cardOfferAvatar = transform.Find("OfferCards/Content/Offer0/ActiveCard/AvatarIcon");

        cardsUI = transform.Find("OfferCards").gameObject;
        nextOfferCard = transform.Find("OfferCards/Content/Offer0/NextOfferCard").gameObject;
        newOfferCard = transform.Find("OfferCards/Content/Offer0/ActiveCard").gameObject;
        oldOfferCard = transform.Find("OfferCards/Content/Offer1/ActiveCard").gameObject;
        oldOfferHintPanel = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("PastOfferPanel").Find("OldOfferPanel").Find("HintPanel").gameObject;

        profitBackground = newOfferPanel.GetComponent<HFAnimUIObjectScript>().GetUIComponent().transform.Find("MainOfferPanel").Find("PriceBackground").GetComponent<Image>();
    }

    // ------------------------ 0 - Main Panel ------------------------ 
    public void ShowMainOfferPanel()
    {
    }

    // ------------------------ 1 - New Pop Up ------------------------ 
    public void ShowNewOfferPanel()
    {
        nextOfferPanel.SetActive(true);
        // Hours is zero, so the formatter shows minutes and seconds: 10 and 30 with their unit
        // words.
        nextOfferPanelTime.text = OfferTimerStringFormater(0, 10, 30);
    }

    public void HideNewOfferPanel()
    {
        // The panel is deactivated only from the disappear animation's callback, so it stays
        // active until that animation reports completion.
        nextOfferPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate ()
        {
            nextOfferPanel.SetActive(false);
        }, 1.0f);
    }

    public void HideCardsUI()
    {
        cardsUI.SetActive(false);
    }

    public void ShowWaitOfferPanel()
    {
    }

    public void ShowPastOfferPanel_Hint()
    {
    }

    public void ShowOfferPanel_Legacy(int SlotNumber)
    {
    }

    public void ShowNextOfferCard(bool show)
    {
        // The active card and the next-offer card share one slot and are always set to opposite
        // states.
        newOfferCard.SetActive(!show);
        nextOfferCard.SetActive(show);
    }

    public void Setup(string inFamilyName, int inPrice, string inAvatarString, int inOriginalSpend, int inBonus, bool bFreshList)
    {
        // Newly arrived offer
        newOfferName.text = inFamilyName;
        cardOfferPrice.text = inFamilyName;

        // The "#,###" format groups thousands, so 1234567 prints as "1,234,567"; a zero amount
        // prints no digits at all.
        newOfferPrice.text = inPrice.ToString("#,###");
        cardOfferPrice.text = inPrice.ToString("#,###");

        cardOfferName.text = inFamilyName;

        // Avatar setting
        if (inAvatarString == "Family0")
        {
            // Only the exact string "Family0" selects the first avatar, the Offer0 toggle and the
            // loss marker. Any other value, null included, selects the second avatar, Offer1, the
            // profit marker and the new-best-offer marker.
            offerAvatar.Find("0").gameObject.SetActive(true);
            offerAvatar.Find("1").gameObject.SetActive(false);
            cardOfferAvatar.Find("0").gameObject.SetActive(true);
            cardOfferAvatar.Find("1").gameObject.SetActive(false);

            Offer0.SetActive(true);
            Offer1.SetActive(false);

            CapitalProfit.SetActive(false);
            CapitalLoss.SetActive(true);
        }
        else
        {
            offerAvatar.Find("0").gameObject.SetActive(false);
            offerAvatar.Find("1").gameObject.SetActive(true);
            cardOfferAvatar.Find("0").gameObject.SetActive(false);
            cardOfferAvatar.Find("1").gameObject.SetActive(true);

            Offer1.SetActive(true);

            CapitalProfit.SetActive(true);
            CapitalLoss.SetActive(false);

            newBestOffer.SetActive(true);
            oldBestOffer.SetActive(false);
        }

        // Profit is price minus original spend: a price of 1000 with 700 spent shows 300 after the
        // localized label.
        newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit:") + " " + (inPrice - inOriginalSpend).ToString("#,###");

        bonus = inBonus;
        isFreshList = bFreshList;
        price = inPrice;
        spent = inOriginalSpend;

        // Refreshes the static unit words that OfferTimerStringFormater uses for every later timer
        // label.
        h = GameTextManager._instance.GetText("hours", GameTextManager.GameTextType.game, string.Empty);
        m = GameTextManager._instance.GetText("minutes", GameTextManager.GameTextType.game, string.Empty);
        s = GameTextManager._instance.GetText("seconds", GameTextManager.GameTextType.game, string.Empty);

        // The background takes one colour for a positive profit and another for zero or a loss. It
        // uses the full price, not the bonus-reduced one.
        if (price - spent > 0)
        {
            profitBackground.color = new Color32(108, 199, 167, 200);
        }
        else
        {
            profitBackground.color = new Color32(230, 128, 123, 200);
        }
    }

    // ------------------------ Counter ------------------------ 

    public void SetWaitTime(float time)
    {
        // TimeSpan.Hours holds only the hours within a day, so a 25-hour wait (90000 s) shows as 1
        // hour. The next-offer panel and the card get identical text.
        waitTime = time;

        TimeSpan ts = TimeSpan.FromSeconds(waitTime);
        newNextOfferTime.text = OfferTimerStringFormater(ts.Hours,ts.Minutes,ts.Seconds);
        cardNextOfferTimer.text = OfferTimerStringFormater(ts.Hours,ts.Minutes,ts.Seconds);
    }

    public void SetOfferTime(float time)
    {
        // Stores the value that the per-second tick counts down from and draws it once right away.
        offerTime = time;

        TimeSpan ts = TimeSpan.FromSeconds(offerTime);
        cardOfferExpire.text = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);
    }

    public void SetListTime(float time)
    {
        // Only the pop-up's list label shows this timer.
        listTime = time;

        TimeSpan ts = TimeSpan.FromSeconds(listTime);
        newListExpire.text = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);
    }

    public void StartCount()
    {
        // Calls counting by name at once and then every second, so renaming counting without
        // updating this string silently stops the ticking. Each call adds another repeating call:
        // two calls tick twice per second until StopCount cancels both.
        InvokeRepeating("counting", 0, 1);
    }
    public void StopCount()
    {
        CancelInvoke("counting");
    }
    private void counting()
    {
        // Any value under one, fractions such as 0.4 included, snaps to zero, so none of the
        // timers goes negative.
        if(offerTime >= 1)
        {
            offerTime--;
        }
        else
        {
            offerTime = 0;
        }

        if (listTime >= 1)
        {
            listTime--;
        }
        else
        {
            listTime = 0;
        }
        
        if (waitTime >= 1)
        {
            waitTime--;
        }
        else
        {
            waitTime = 0;
        }

        // All four labels are redrawn on every tick, even when their timer already sits at zero.
        TimeSpan ts = TimeSpan.FromSeconds(listTime);
        newListExpire.text = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);

        ts = TimeSpan.FromSeconds(offerTime);
        cardOfferExpire.text = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);

        ts = TimeSpan.FromSeconds(waitTime);
        newNextOfferTime.text = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);
        cardNextOfferTimer.text = OfferTimerStringFormater(ts.Hours, ts.Minutes, ts.Seconds);
        
    }
    /// <summary>
    /// Shows at most the two largest units and no zero padding: (1, 5, 30) gives 1 and 5 with the
    /// hour and minute words, dropping the seconds; (0, 10, 30) gives minutes and seconds; (0, 0,
    /// 7) gives seconds alone. The empty result is reached only when hour and minute are not
    /// positive and second is negative.
    /// </summary>
    public static string OfferTimerStringFormater(int hour, int minute, int second)
    {
        if (hour > 0)
        {
            return string.Format("{0:D0}{1} {2:D0}{3}", hour, h, minute, m);
        }
        if (minute > 0)
        {
            return string.Format("{0:D0}{1} {2:D0}{3}", minute, m, second, s);
        }
        if (second >= 0)
        {
            return string.Format("{0:D0}{1}", second, s);
        }
        return string.Empty;
    }

    // ------------------------ HF Series Show/Hide ------------------------
    public void ShowMonoPanel()
    {
        newOfferPanel.SetActive(true);
        // The first call shows the set-0 bought and family panels and every later call shows set
        // 1.
        BoughtPanel0.SetActive(isFirstOffer);
        FamilyPanel0.SetActive(isFirstOffer);
        BoughtPanel1.SetActive(!isFirstOffer);
        FamilyPanel1.SetActive(!isFirstOffer);

        // The fresh-list banner is hidden here and only brought back from the main panel's appear
        // callback.
        freshlist.gameObject.SetActive(false);

        if (isFreshList)
        {
            Debug.Log(DebugInfo.ColorString(GetType().Name + " isFreshList: " + isFreshList, Color.yellow));

            // A fresh list first shows the price minus the bonus. With price 1000, bonus 200 and
            // 700 spent, it shows 800 and a profit of 100, then PlayFreshListAnimation counts back
            // up to 1000.
            newOfferPrice.text = (price - bonus).ToString("#,###");
            newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit:") + " " + (price - bonus - spent).ToString("#,###");
        }
        else
        {
            Debug.Log(DebugInfo.ColorString(GetType().Name + " isFreshList: " + isFreshList, Color.yellow));
            newOfferPrice.text = price.ToString("#,###");
            newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit:") + " " + (price - spent).ToString("#,###");
        } newOfferPrice.SetTextColor((price - bonus - spent > 0) ? HFTextUIHelper.ColorType.OFFER_PRICE_YELLOW : HFTextUIHelper.ColorType.OFFER_PRICE_RED);
        // The price colour set just above always uses price minus bonus minus spent, even when the
        // list is not fresh: with 1000, 200 and 700 it is yellow, since 100 > 0. The banner's
        // appear animation, and then the count-up, start only after the main panel's own appear
        // animation calls back.
        newOfferPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate ()
        {
            if (isFreshList)
            {
                freshlist.gameObject.SetActive(true);
                freshlist.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate ()
                    {
                        StartCoroutine(PlayFreshListAnimation());
                    }
                , 5.0f);
            }
        }, 2.0f
        );

        // Cleared after the animation is scheduled, so the next ShowMonoPanel shows the
        // later-offer panels.
        isFirstOffer = false;
    }

    public void ShowNewOfferPanelWhenPanelExist()
    {
        // Reactivates the pop-up without its appear animation and leaves isFirstOffer and the
        // profit text untouched. In the fresh case, the count-up coroutine rewrites the profit as
        // it runs.
        newOfferPanel.SetActive(true);

        freshlist.gameObject.SetActive(false);

        if (isFreshList)
        {
            newOfferPrice.text = (price - bonus).ToString("#,###");
            freshlist.gameObject.SetActive(true);
            freshlist.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate ()
            {
                StartCoroutine(PlayFreshListAnimation());
            }
            , 5.0f);
        }
        else
        {
            newOfferPrice.text = price.ToString("#,###");
        }
    }

    public void HideMonoOfferPanel()
    {
        newOfferPanel.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate ()
        {
            newOfferPanel.SetActive(false);
        }, 1.0f);
    }


    private IEnumerator PlayFreshListAnimation()
    {
        // Starts from the bonus-reduced price and holds it for half a second before stepping up.
        int currentPriceNum = price - bonus;

        newOfferPrice.text = currentPriceNum.ToString("#,###");
        newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit:") + " " + (currentPriceNum - spent).ToString("#,###");

        yield return new WaitForSeconds(0.5f);

        // Each step is a twentieth of the bonus, truncated, taken every 0.05 s. A bonus of 200
        // gives 20 steps of 10, from 800 to 1000, in about one second. The last step clamps to
        // price so it never overshoots. A bonus of zero or less skips the loop, since the start
        // already reaches price.
        int increaseAmount = (int)(bonus / 20f);

        while (currentPriceNum < price)
        {
            if (price - currentPriceNum > increaseAmount)
            {
                currentPriceNum += increaseAmount;
            }
            else
            {
                currentPriceNum = price;
            }

            newOfferPrice.text = currentPriceNum.ToString("#,###");
            newOfferProfit.text = GameTextManager._instance.GetText("profit", GameTextManager.GameTextType.game, "Profit:") + " " + (currentPriceNum - spent).ToString("#,###");

            yield return new WaitForSeconds(0.05f);  
        }
        yield return null;
    }
    
    public void SetLegacyOffer(string inFamilyName, int Price, string avatarCode)
    {
        // Fills the previous-offer card in Offer1 and puts the localized rejected text where a
        // timer would be, then switches the card on.
        cardPreviousOfferName.text = inFamilyName;
        cardPreviousOfferPrice.text = Price.ToString("#,###");

        cardPreviousOfferExpire.text = GameTextManager._instance.GetText("rejectedOfferPast", GameTextManager.GameTextType.dialogue, "Rejected");

        oldOfferCard.SetActive(true);
    }


    #region RESULT
    public void SetResult(string newCityName, string avatarCode, string newFamilyName, int newFamilyPrice, int newTargetPrice, Offer.JobCharacteristic newFamilyBudget, Offer.JobCharacteristic newTargetBudget, Offer.AestheticsCharacteristic newFamilyStyle, Offer.AestheticsCharacteristic newTargetStyle, Offer.FamilySizeCharacteristic newFamilySize, Offer.FamilySizeCharacteristic newTargetSize)
    {
        // All result details go straight to HFHouseSoldScript; nothing appears until ShowResult.
        houseSoldResultUIScript.SetupUI(newCityName, avatarCode, newFamilyName, newFamilyPrice, newTargetPrice, newFamilyBudget, newTargetBudget, newFamilyStyle, newTargetStyle, newFamilySize, newTargetSize);
    }

    public void ShowResult()
    {
        // The result object is activated before its animator state plays. HideResult only plays
        // the out state and leaves the object active until Close.
        houseSoldResultUIScript.gameObject.SetActive(true);
        offerUIAnimator.Play("anim_postSale_in");
    }

    public void HideResult()
    {
        offerUIAnimator.Play("anim_postSale_out");
    }
    #endregion


    public void Close()
    {
        // Cancels the repeating tick, then hides the result view and the whole object;
        // deactivating it also stops coroutines started on it, such as the price count-up.
        StopCount();
        houseSoldResultUIScript.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
