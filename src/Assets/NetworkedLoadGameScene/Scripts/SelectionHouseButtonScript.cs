/*
 * Drives one house entry in a house-selection list. Setup reads the owned house's neighborhood and
 * house IDs from a SaveState, then fills in the city picture and the style text. From then on,
 * Update calls CheckStatus every frame to rebuild the status panels. CheckStatus first hides every
 * optional panel. It then shows either the renovation counts, for a house that is not selling, or
 * the listing price, offer count and remaining list time, for a house that is selling. Awake finds
 * child objects by fixed sibling positions, so the prefab's hierarchy order must match those
 * indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectionHouseButtonScript : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Setup runs, which keeps Update from calling CheckStatus on an entry that has
    /// not been set up.
    /// </summary>
    int neighborhoodID = -1;
    int houseID = -1;
    int index = -1;
    SaveState saveState;

    Image city; 

    HFTextUIHelper houseTypeText;
    HFTextUIHelper houseListPriceText;
    HFTextUIHelper renovationInProgressText;
    HFTextUIHelper renovationNeedVerificationText;
    HFTextUIHelper listTimeText;
    Button offerButton;
    HFTextUIHelper offersText;

    GameObject listPricePanel;
    GameObject listStatsPanel;
    GameObject listHouseButton;

    #region UnityFunctions

    /// <summary>
    /// Each lookup walks fixed child indices, so reordering children in the prefab breaks these
    /// references.
    /// </summary>
    private void Awake()
    {
        city = transform.GetChild(2).GetComponent<Image>();

        houseTypeText = transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<HFTextUIHelper>();
        houseListPriceText = transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<HFTextUIHelper>();
        renovationInProgressText = transform.GetChild(3).GetChild(1).GetComponent<HFTextUIHelper>();
        renovationNeedVerificationText = transform.GetChild(4).GetChild(2).GetComponent<HFTextUIHelper>();
        listTimeText = transform.GetChild(6).GetChild(0).GetChild(0).GetComponent<HFTextUIHelper>();
        offersText = transform.GetChild(6).GetChild(1).GetChild(0).GetComponent<HFTextUIHelper>();

        listPricePanel = transform.GetChild(2).GetChild(1).gameObject;
        listStatsPanel = transform.GetChild(6).gameObject;
        listHouseButton = transform.GetChild(5).gameObject;

        offerButton = transform.GetChild(6).GetChild(2).GetComponent<Button>();
    }

    void Start()
    {
        offerButton.onClick.AddListener(() => {
            GameUIScript.S.ShowOfferUI();
        });
    }

    private void Update()
    {
        // If the save's HouseOwned.x is -1, neighborhoodID stays -1 and the status panels are
        // never refreshed.
        if (neighborhoodID > -1)
            CheckStatus();
    }

    #endregion

    /// <summary>
    /// HouseOwned packs the neighborhood in x and the house in y as floats, which are cast to int
    /// here. The neighborhood's city name picks the postcard sprite, and the template named by the
    /// save supplies the style text.
    /// </summary>
    public void Setup(int index, SaveState saveState)
    {
        Sprite temp = null;
        this.neighborhoodID = (int)saveState.HouseOwned.x;
        this.houseID = (int)saveState.HouseOwned.y;

        // Get City Picture
        ManagerScript.S.GetPostcards(ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x].NeighborhoodCityName, out temp);
        city.sprite = temp;

        // Get House Style
        houseTypeText.text = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false).Style;

        this.index = index;
        this.saveState = saveState;
    }

    /// <summary>
    /// Renovations and Deadlines are read as parallel lists: the deadline at position i belongs to
    /// renovation i. Example: three renovations for this house, one of whose deadlines is already
    /// before CurrentTime, show "Renovations: 2" and a verification count of 1.
    /// </summary>
    public void CheckStatus()
    {
        // Everything is hidden first so that panels from the previous frame's state don't stay
        // visible when the house switches between selling and not selling.
        renovationInProgressText.transform.parent.gameObject.SetActive(false);
        renovationNeedVerificationText.transform.parent.gameObject.SetActive(false);
        listPricePanel.SetActive(false);
        listStatsPanel.SetActive(false);
        listHouseButton.SetActive(false);

        if (!saveState.IsSelling)
        {
            renovationInProgressText.transform.parent.gameObject.SetActive(true);

            // How many renovations do we have?
            List<ulong> highDead = new List<ulong>();
            for (int i = 0; i < ManagerScript.S.Renovations.Count; i++)
            {
                if (ManagerScript.S.Renovations[i].Neighborhood == neighborhoodID && ManagerScript.S.Renovations[i].House == houseID)
                {
                    highDead.Add(ManagerScript.S.Deadlines[i]);
                }
            }

            if (highDead.Count == 0)
            {
                renovationInProgressText.text = "No Renovations ";
                // The list button appears only when no renovation is pending and the house is
                // marked renovated.
                if (saveState.Renovated)
                {
                    listHouseButton.SetActive(true);
                }
            }
            else
            {
                int amount = highDead.Count;
                int complete = 0;

                // Are any done?
                foreach (ulong deadline in highDead)
                {
                    if (deadline < ManagerScript.S.CurrentTime)
                    {
                        complete ++;
                        amount --;

                        // The verification panel is turned on only when at least one deadline has
                        // passed.
                        renovationNeedVerificationText.transform.parent.gameObject.SetActive(true);
                    }
                }

                renovationInProgressText.text = "Renovations: " + amount;
                renovationNeedVerificationText.text = complete.ToString();
            }
        }
        else
        {
            // Is this house selling?
            listPricePanel.SetActive(true);
            listStatsPanel.SetActive(true);
            SaveState ss = saveState;

            // C0 formats as currency with no decimal places, so an investment of 1000 plus a
            // predicted gain of 250 shows as 1,250 with the culture's currency symbol.
            houseListPriceText.text = (ss.Investment + ss.PredictedGain).ToString("C0");
            offersText.text = ss.Offers.Count + " Offers!";

            // The subtraction happens only while the expiration is still ahead, so the unsigned
            // difference stays positive.
            if (ss.ListExpiration > ManagerScript.S.CurrentTime)
                listTimeText.text = ManagerUIScript.S.FormatTime(ss.ListExpiration - ManagerScript.S.CurrentTime);
            else
                listTimeText.text = "Expiring!";
        }
    }

    #region Getters / Setters

    public int Index { get { return index; } }

    #endregion
}
