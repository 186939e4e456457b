/*
 * Keeps the market heat bar and its detail panel in step with the current neighborhood's market
 * frequency. Start schedules updateMarketIndex once a second. Each poll counts sold entries toward
 * the next city unlock and reads the frequency; only when that value differs from the last one
 * does it rewrite the city and progress texts, pick one of five icon, color and VFX sets shared by
 * bar and panel, and choose which bar texts are visible. ShowMarketIndexPanel and
 * HideMarketIndexPanel open and close the panel with sound and animation, raising the canvas
 * sorting order while it is open.
 */
using UnityEngine;
using UnityEngine.UI;

// This script manages the Neighborhood UI in the Location Intel System
public class NeighborhoodUIScript : MonoBehaviour
{
    // Canvas components
    public Canvas NeighborhoodUICanvas;

    // Panel components
    public HFAnimUIObjectScript marketIndexPanelAnimObject;
    public HFTextUIHelper marketIndexPanelTitle;
    public Image marketIndexPanelIcon;
    public HFTextUIHelper marketIndexPanelDescription;

    public GameObject marketHotVFX;
    public GameObject marketColdVFX;

    // Bar components
    public HFAnimUIObjectScript MarketIndexBarGroupAnimObject;
    public Image MarketIndexBarIcon;
    public HFTextUIHelper MarketIndexBarCityInformationLarge;
    public HFTextUIHelper MarketIndexBarCityInformationSmall;
    public HFTextUIHelper MarketIndexBarHouseInformation;

    // Other components
    public GameObject MarketIndexPanel;

    // For market indicator
    [SerializeField] Sprite OnFireImage;
    [SerializeField] Sprite HotImage;
    [SerializeField] Sprite NormalImage;
    [SerializeField] Sprite ColdImage;
    [SerializeField] Sprite FreezeImage;
    [SerializeField] Color HotColor;
    [SerializeField] Color ColdColor;
    [SerializeField] Color WarmColor;

    /// <summary>
    /// Last frequency applied to the UI; starting at -1 makes the first poll refresh everything
    /// unless the manager returns exactly -1.
    /// </summary>
    float lastfrequencyIndex = -1;

    /// <summary>
    /// InvokeRepeating finds the method by its string name, so renaming updateMarketIndex stops the
    /// updates without any compile error; the first call comes after 0.5 s, then one every second.
    /// </summary>
    void Start()
    {
        // Start updating the market index periodically
        InvokeRepeating("updateMarketIndex", .5f, 1.0f);
    }

    void updateMarketIndex()
    {
        // Both stay 0 unless the player is at the unlock step for the current city, which makes
        // cityHF <= currentSpent true and shows only the large city name.
        int cityHF = 0;
        int currentSpent = 0;
        // Check if the current neighborhood is needed for the next city unlock
        if ((ManagerScript.S.NeighborhoodLvl - 1) == ManagerScript.S.CurrentCityID && ManagerScript.S.ReqHFforNeighborhood.TryGetValue(ManagerScript.S.CurrentCityID + 1, out cityHF))
        {
            // Calculate the list of neighborhoods in the current city
            int lowerBound = (1 + ManagerScript.S.CurrentCityID * 3);
            // Each city spans three neighborhood IDs starting at 1: city 0 gives lower 1 and
            // exclusive upper 4, covering IDs 1 to 3; city 1 covers 4 to 6.
            int upperBound = (1 + (ManagerScript.S.CurrentCityID + 1) * 3);
            // Sold entries are matched on their x component as a neighborhood ID, so the count is
            // how many sales fall in this city's range.
            var neighborhoodHF = ManagerScript.S.SoldList.FindAll(x => x.x >= lowerBound && x.x < upperBound);
            currentSpent = neighborhoodHF.Count;
        }

        float frequencyIndex = ManagerScript.S.AppraiseManagerGetCurrentMarketFrequency(ManagerScript.S.CurrentNeighborhoodID);

        // Only a change in frequency triggers a refresh, so the progress counter and city texts
        // are rewritten only then, not when a sale alone changes currentSpent.
        if (frequencyIndex != lastfrequencyIndex)
        {
            // Format Neighborhood Name for localization
            string cityName = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].NeighborhoodCityName.Replace(" ", string.Empty);
            cityName = cityName.Replace(",", string.Empty);
            char[] cArray = cityName.ToCharArray();
            cArray[0] = char.ToLower(cArray[0]);

            // If the player has not unlocked the next city yet, show the star information
            // Otherwise, types in the name of the current city
            // Set all names of texts on each market situation
            MarketIndexBarCityInformationLarge.text = GameTextManager._instance.GetText(new string(cArray),
                    GameTextManager.GameTextType.game, ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].NeighborhoodCityName);
            MarketIndexBarCityInformationSmall.text = GameTextManager._instance.GetText(new string(cArray),
            GameTextManager.GameTextType.game, ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].NeighborhoodCityName);
            // Progress reads as sales over requirement, for example "To Next City: 2/5".
            MarketIndexBarHouseInformation.text = GameTextManager._instance.GetText("toNextCity", GameTextManager.GameTextType.game, "To Next City:") + " " + currentSpent + "/" + cityHF;

            // Set the visuals of the panel and bar of the market icon,
            // maintains consistency both panels on market situation
            if (frequencyIndex == 1.2f)
            {
                // Frequencies are compared for exact equality, so only the five listed values
                // change the title, icons and VFX; any other value keeps the previous visuals
                // while still being stored as the last index.
                marketIndexPanelTitle.text = GameTextManager._instance.GetText("fireHeader", GameTextManager.GameTextType.game, "On Fire!");
                // HouseOwned.x above -1 picks the text about offers on the player's listing;
                // otherwise the text about buying an Open House is used.
                if (ManagerScript.S.SaveState.HouseOwned.x > -1f)
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("offersOnFireInfo", GameTextManager.GameTextType.game, "Timing is perfect when the Heat Index is On Fire to get the most Offers on your Listing.");
                else
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("fireDescription", GameTextManager.GameTextType.game, "Open Houses are at the highest prices when the Heat Index is On Fire.");

                // Only the On Fire state enables the hot VFX; every other state turns it off.
                marketHotVFX.SetActive(true);
                marketColdVFX.SetActive(false);
                marketIndexPanelIcon.sprite = OnFireImage;
                MarketIndexBarIcon.sprite = OnFireImage;
                marketIndexPanelIcon.color = HotColor;
                MarketIndexBarIcon.color = HotColor;
            }
            else if (frequencyIndex == 1.1f)
            {
                marketIndexPanelTitle.text = GameTextManager._instance.GetText("hotHeader", GameTextManager.GameTextType.game, "Hot");
                if (ManagerScript.S.SaveState.HouseOwned.x > -1f)
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("offersHotInfo", GameTextManager.GameTextType.game, "Take advantage when the Heat Index is Hot to get more Offers on your Listing.");
                else
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("hotDescription", GameTextManager.GameTextType.game, "Open Houses are more expensive than usual when the Heat Index is Hot.");

                marketHotVFX.SetActive(false);
                marketColdVFX.SetActive(false);
                marketIndexPanelIcon.sprite = HotImage;
                MarketIndexBarIcon.sprite = HotImage;
                marketIndexPanelIcon.color = HotColor;
                MarketIndexBarIcon.color = HotColor;
            }
            else if (frequencyIndex == 1f)
            {
                marketIndexPanelTitle.text = GameTextManager._instance.GetText("warmHeader", GameTextManager.GameTextType.game, "Warm");
                if (ManagerScript.S.SaveState.HouseOwned.x > -1f)
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("offersWarmInfo", GameTextManager.GameTextType.game, "Offers on your Listing are regularly paced when the Heat Index is Warm.");
                else
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("warmDescription", GameTextManager.GameTextType.game, "Open Houses are regularly priced when the Heat Index is Warm.");

                marketHotVFX.SetActive(false);
                marketColdVFX.SetActive(false);
                marketIndexPanelIcon.sprite = NormalImage;
                MarketIndexBarIcon.sprite = NormalImage;
                marketIndexPanelIcon.color = WarmColor;
                MarketIndexBarIcon.color = WarmColor;
            }
            else if (frequencyIndex == 0.9f)
            {
                marketIndexPanelTitle.text = GameTextManager._instance.GetText("coldHeader", GameTextManager.GameTextType.game, "Cold");
                if (ManagerScript.S.SaveState.HouseOwned.x > -1f)
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("offersColdInfo", GameTextManager.GameTextType.game, "Offers on your Listing come in slower when the Heat Index is Cold.");
                else
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("coldDescription", GameTextManager.GameTextType.game, "Take advantage when the Heat Index is Cold and buy a cheaper Open House.");

                marketHotVFX.SetActive(false);
                marketColdVFX.SetActive(false);
                marketIndexPanelIcon.sprite = ColdImage;
                MarketIndexBarIcon.sprite = ColdImage;
                marketIndexPanelIcon.color = ColdColor;
                MarketIndexBarIcon.color = ColdColor;
            }
            else if (frequencyIndex == 0.8f)
            {
                marketIndexPanelTitle.text = GameTextManager._instance.GetText("freezingHeader", GameTextManager.GameTextType.game, "Freezing");
                if (ManagerScript.S.SaveState.HouseOwned.x > -1f)
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("offersFreezingInfo", GameTextManager.GameTextType.game, "Offers on your Listing come in the slowest when the Heat Index is Freezing.");
                else
                    marketIndexPanelDescription.text = GameTextManager._instance.GetText("freezingDescription", GameTextManager.GameTextType.game, "Timing is perfect when the Heat Index is Freezing to buy the cheapest Open House.");

                marketHotVFX.SetActive(false);
                // Only the Freezing state enables the cold VFX.
                marketColdVFX.SetActive(true);
                marketIndexPanelIcon.sprite = FreezeImage;
                MarketIndexBarIcon.sprite = FreezeImage;
                marketIndexPanelIcon.color = ColdColor;
                MarketIndexBarIcon.color = ColdColor;
            }

            // Show the visualized example of the market index in the bar
            MarketIndexBarGroupAnimObject.gameObject.SetActive(true);

            // If in market index bar panel, player has more houses than what the next
            // neighborhood requires on to unlock, then show the star and the text of the city name
            // Otherwise, show star requirement of the next neighborhood unlock
            if (cityHF <= currentSpent)
            {
                // With a requirement of 5 and 2 sales the else branch shows the small name plus
                // the progress line; when no requirement is in play both counts are 0, so only the
                // large name shows.
                MarketIndexBarCityInformationLarge.gameObject.SetActive(true);
                MarketIndexBarCityInformationSmall.gameObject.SetActive(false);
                MarketIndexBarHouseInformation.gameObject.SetActive(false);
            }
            else
            {
                MarketIndexBarCityInformationLarge.gameObject.SetActive(false);
                MarketIndexBarCityInformationSmall.gameObject.SetActive(true);
                MarketIndexBarHouseInformation.gameObject.SetActive(true);
            }

            // Stored only after all UI updates, so later polls with the same frequency do nothing.
            lastfrequencyIndex = frequencyIndex;
        }
    }

    // This functions when player clicks button to show the Market Index panel
    public void ShowMarketIndexPanel()
    {
        // Opening is ignored while the panel is already active, so repeated taps do not replay the
        // sound or the animation.
        if (!MarketIndexPanel.activeSelf)
        {
            // Audio feedback
            AudioManager.S.PlayUISound(AudioManager.UISoundType.WINDOW_POPUP_SMALL);

            // Raises this canvas above canvases with lower orders while the panel is open; it
            // drops back to 0 only in the hide callback.
            NeighborhoodUICanvas.sortingOrder = 2;
            MarketIndexPanel.SetActive(true);

            // The empty callback means nothing waits for the appear animation to end.
            marketIndexPanelAnimObject.PlayObjectAppearAnim(() =>
            {

            });
        }
    }

    // This functions when player exits the Market Index panel
    public void HideMarketIndexPanel()
    {
        if (MarketIndexPanel.activeSelf)
        {
            // Audio feedback
            AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);

            marketIndexPanelAnimObject.PlayObjectDisappearAnim(() =>
            {
                // The reset and deactivation run in the callback, which the animation helper's
                // coroutine fires when it sees the expected end state or when its time limit (3
                // seconds by default) passes, so the panel stays visible while it animates out.
                NeighborhoodUICanvas.sortingOrder = 0;
                MarketIndexPanel.SetActive(false);
            });
        }
    }
}
