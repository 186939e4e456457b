using UnityEngine;
using UnityEngine.UI;

// The hearts landmark's gift window (NeighborhoodManagerScript.HideHeartsLandmarkUI): a card for each day of the
// week's gifts (rewardCards[0..6], each with a Button, a child "Amount" Text and a child "Collected" mark) and, after
// them, the weekly bonus card that opens once every day of the week is collected. Tapping a ready card collects it
// through GiftManager, the hearts shown at once, with a fanfare unless the tutorial has turned them off.
public class SponsorshipLandmarkUIScript : MonoBehaviour
{
    public GameObject[] rewardCards = new GameObject[8];
    public bool ShowFanfares = true;

    GiftManager gifts;

    // lightLandmark: also show the landmark's sparkles while a gift is waiting.
    public void Setup(bool lightLandmark)
    {
        if (gifts == null)
        {
            gifts = FindObjectOfType<GiftManager>();
            for (int i = 0; i < rewardCards.Length; i++)
            {
                int card = i;
                rewardCards[i].GetComponent<Button>().onClick.AddListener(() => Collect(card));
            }
        }
        bool waiting = false;
        for (int i = 0; i < rewardCards.Length; i++)
        {
            bool weekly = i >= gifts.CurrentDailyGifts.Length;
            DailyGift gift = weekly ? null : gifts.CurrentDailyGifts[i];
            bool ready = weekly ? WeeklyReady() : Ready(gift);
            bool collected = weekly ? gifts.WeeklyGiftCollected : gift != null && gift.state == DailyGift.DailyGiftState.collected;
            int amount = weekly ? gifts.WeeklyGiftReward : gift != null ? gift.giftAmount : 0;
            rewardCards[i].GetComponent<Button>().interactable = ready;
            rewardCards[i].transform.Find("Amount").GetComponent<Text>().text = amount.ToString("n0");
            rewardCards[i].transform.Find("Collected").gameObject.SetActive(collected);
            waiting |= ready;
        }
        if (lightLandmark && NeighborhoodManagerScript.S != null)
        {
            NeighborhoodManagerScript.S.ShowHeartsLandmarkVFX(waiting);
        }
    }

    void Collect(int card)
    {
        int reward;
        if (card < gifts.CurrentDailyGifts.Length)
        {
            if (!Ready(gifts.CurrentDailyGifts[card]) || gifts.DaysCollected >= gifts.CurrentDailyGiftRewards.Length)
            {
                return;
            }
            reward = gifts.CurrentDailyGiftRewards[gifts.DaysCollected];
            ManagerScript.S.Blood += reward;
            gifts.CollectGift(card);
        }
        else
        {
            if (!WeeklyReady())
            {
                return;
            }
            reward = gifts.WeeklyGiftReward;
            ManagerScript.S.Blood += reward;
            gifts.WeeklyGiftCollected = true;
            gifts.CollectWeekly();
        }
        // GiftManager takes the hearts back if the server refuses
        ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
        if (ShowFanfares)
        {
            ManagerUIScript.S.ShowFanfare(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"),
                "+" + reward.ToString("n0") + " " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"),
                GameTextManager._instance.GetText("ui_fanfare_congratulations", GameTextManager.GameTextType.game, "Congratulations!"));
        }
        Setup(true);
    }

    // A day's gift can be collected while its day lasts.
    bool Ready(DailyGift gift)
    {
        ulong now = ManagerScript.S.CurrentTime;
        return gift != null && gift.state == DailyGift.DailyGiftState.ready && (gift.endTime == 0 || (gift.startTime <= now && now < gift.endTime));
    }

    bool WeeklyReady()
    {
        return !gifts.WeeklyGiftCollected && gifts.DaysCollected >= gifts.CurrentDailyGifts.Length;
    }
}
