/*
 * Fills a neighborhood stats popout from a Neighborhood record and toggles it on and off. Awake
 * caches every text, image and star object by fixed child indices under the second child, so the
 * prefab hierarchy must match those paths exactly. HidePopout is the entry point. When opening, it
 * calls Setup for the manager's current neighborhood only if that ID differs from the one last
 * painted, then flips the popout's active state.
 */
using UnityEngine;
using UnityEngine.UI;

// This script manages the Neighborhood Stats UI in the Location Intel System in GameUI also applies to Houses
public class NeighborhoodStatsMainUIScript : MonoBehaviour
{
    // Neighborhood Stat Texts
    HFTextUIHelper neighborhoodText;
    Image postCard;
    GameObject popout;
    GameObject hotMarket, coldMarket;
    HFTextUIHelper growthRatingText;
    HFTextUIHelper architectureText;
    HFTextUIHelper typeText;
    HFTextUIHelper medianRangeText;
    /// <summary>
    /// Four star objects per rating; the loops in Awake and Setup run by array length, so the star
    /// count is fixed here.
    /// </summary>
    GameObject[] schoolsRatingStars = new GameObject[4];
    GameObject[] avgIncomeRatingStars = new GameObject[4];

    /// <summary>
    /// ID of the neighborhood last painted; starting at -1 makes the first open always run Setup.
    /// </summary>
    int currentNeighborhoodID = -1;

    private void Awake()
    {
        // The popout is child 1, and every cached reference below lives under its first child.
        popout = transform.GetChild(1).gameObject;

        // Get main texts of the Neighborhood Stats UI
        neighborhoodText = transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<HFTextUIHelper>();
        postCard = transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Image>();
        hotMarket = transform.GetChild(1).GetChild(0).GetChild(2).GetChild(0).gameObject;
        coldMarket = transform.GetChild(1).GetChild(0).GetChild(2).GetChild(1).gameObject;

        // Get all of the Schools Rating stars
        for (int i = 0; i < schoolsRatingStars.Length; i++)
            schoolsRatingStars[i] = transform.GetChild(1).GetChild(0).GetChild(3).GetChild(1 + i).GetChild(0).gameObject;

        // Get all of the Average Income Rating stars
        for (int i = 0; i < avgIncomeRatingStars.Length; i++)
            avgIncomeRatingStars[i] = transform.GetChild(1).GetChild(0).GetChild(4).GetChild(1 + i).GetChild(0).gameObject;

        // Get some extra texts
        growthRatingText = transform.GetChild(1).GetChild(0).GetChild(5).GetChild(1).GetComponent<HFTextUIHelper>();
        architectureText = transform.GetChild(1).GetChild(0).GetChild(6).GetChild(1).GetChild(0).GetComponent<HFTextUIHelper>();
        typeText = transform.GetChild(1).GetChild(0).GetChild(7).GetChild(1).GetChild(0).GetComponent<HFTextUIHelper>();
        medianRangeText = transform.GetChild(1).GetChild(0).GetChild(8).GetChild(1).GetChild(0).GetComponent<HFTextUIHelper>();
    }

    // This function sets up and paints the whole Neighborhood Stats UI
    public void Setup(Neighborhood neighborhood)
    {
        neighborhoodText.text = neighborhood.NeighborhoodName;
        Sprite postcard = null;
        ManagerScript.S.GetPostcards(neighborhood.NeighborhoodCityName, out postcard);
        postCard.sprite = postcard;

        // Star i is shown when i is below the rating, so a SchoolRating of 2 lights stars 0 and 1
        // and hides 2 and 3; ratings of 4 or more light all four.
        for (int i = 0; i < schoolsRatingStars.Length; i++)
            schoolsRatingStars[i].SetActive(i < neighborhood.SchoolRating);

        for (int i = 0; i < avgIncomeRatingStars.Length; i++)
            avgIncomeRatingStars[i].SetActive(i < neighborhood.AvgIncomeRating);

        // Ratings outside 1 to 4 leave the growth text as the previous Setup left it.
        switch (neighborhood.GrowthRating)
        {
            case 1:
                growthRatingText.text = "Slow";
                break;
            case 2:
                growthRatingText.text = "Moderate";
                break;
            case 3:
                growthRatingText.text = "Fast";
                break;
            case 4:
                growthRatingText.text = "Very Fast";
                break;

            default:
                break;
        }

        architectureText.text = neighborhood.Architecture;
        typeText.text = neighborhood.NeighborhoodType;
        medianRangeText.text = neighborhood.MedianRange;

        // The market badge reads the manager's current neighborhood ID rather than the
        // neighborhood passed in.
        float frequencyBaseIndex = ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID);
        // An index of 1.2 shows the hot badge and 0.8 the cold one; exactly 1, or any value at or
        // below 0, hides both.
        if (frequencyBaseIndex > 1f)
        {
            hotMarket.SetActive(true);
            coldMarket.SetActive(false);
        }
        else if (frequencyBaseIndex < 1f && frequencyBaseIndex > 0f)
        {
            hotMarket.SetActive(false);
            coldMarket.SetActive(true);
        }
        else
        {
            hotMarket.SetActive(false);
            coldMarket.SetActive(false);
        }
    }

    // This function toggles this UI on and off
    public void HidePopout()
    {
        // Setup popup to be current neighborhood
        if (!popout.activeSelf)
        {
            // Repainting is skipped when reopening for the same neighborhood, so data changed
            // since the last Setup for that ID is not shown.
            if (currentNeighborhoodID != ManagerScript.S.CurrentNeighborhoodID)
            {
                Setup(ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID]);
                currentNeighborhoodID = ManagerScript.S.CurrentNeighborhoodID;
            }
        }

        // Toggle the popup
        popout.SetActive(!popout.activeSelf);
    }
}
