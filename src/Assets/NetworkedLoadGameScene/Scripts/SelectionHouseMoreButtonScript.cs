/*
 * Shows a detail panel for one owned house that pins itself to a list button and counts down that
 * house's renovations. Setup clears the previous house and loads the template and names. It then
 * collects the indices of this house's entries in ManagerScript.S.Renovations, soonest deadline
 * first, and forces one refresh through UpdateRenovationTimers. While a button is locked, Update
 * keeps the panel at the button's position and refreshes the two visible timer slots about once a
 * second. Entries whose deadline has passed are dropped, and the next ones move up.
 * RetrieveCollectionInfo turns a renovation's packed Collection number into display text using the
 * loaded template.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionHouseMoreButtonScript : MonoBehaviour
{
    /// <summary>
    /// Indices into the manager's Renovations, Deadlines and RenovationTime lists for this house.
    /// Slots 1 and 2 show positions 0 and 1, and anything beyond those is only counted.
    /// </summary>
    List<int> renovations = new List<int>();

    int neighborhoodID = -1;
    int houseID = -1;

    Button button;
    Button visitButton;

    HFTextUIHelper houseNameText;
    HFTextUIHelper locationText;
    HFTextUIHelper typeText;
    HFTextUIHelper projectedGainText;
    GameObject renovations1;
    GameObject renovations2;

    Image renovationsTimer1;
    Image renovationsTimer2;
    HFTextUIHelper renovationsTimerAmt1;
    HFTextUIHelper renovationsTimerAmt2;
    HFTextUIHelper renovationsTimerType1;
    HFTextUIHelper renovationsTimerType2;
    HFTextUIHelper renovationsRenovation1;
    HFTextUIHelper renovationsRenovation2;
    HFTextUIHelper renovationsType1;
    HFTextUIHelper renovationsType2;

    HFTextUIHelper moreRenovations;
    

    /// <summary>
    /// Full duration of each shown slot, cached when the slot's renovation is loaded so each tick
    /// only needs the current time.
    /// </summary>
    ulong totalTime1 = 0;
    ulong totalTime2 = 0;

    /// <summary>
    /// Absolute deadline of each shown slot, cached alongside its total time.
    /// </summary>
    ulong deadline1 = 0;
    ulong deadline2 = 0;

    Template viewTemplate;

    float secTimer = 0;
    /// <summary>
    /// Set when the slot contents must be reloaded from the manager's lists, either by Setup or
    /// after an expired renovation is removed.
    /// </summary>
    bool renovationsChanged = false;

    /// <summary>
    /// The list button the panel follows; null stops both the following and the timer refresh.
    /// </summary>
    GameObject lockedToButton;

    #region UnityFunctions

    private void Awake()
    {
        button = transform.GetChild(0).GetChild(0).GetComponent<Button>();

        houseNameText = transform.GetChild(0).GetChild(2).GetComponent<HFTextUIHelper>();
        locationText = transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<HFTextUIHelper>();
        typeText = transform.GetChild(0).GetChild(4).GetChild(3).GetComponent<HFTextUIHelper>();
        projectedGainText = transform.GetChild(0).GetChild(4).GetChild(5).GetComponent<HFTextUIHelper>();
        renovations1 = transform.GetChild(0).GetChild(4).GetChild(7).gameObject;
        renovations2 = transform.GetChild(0).GetChild(4).GetChild(8).gameObject;

        renovationsTimer1 = transform.GetChild(0).GetChild(4).GetChild(7).GetChild(0).GetChild(1).GetComponent<Image>();
        renovationsTimer2 = transform.GetChild(0).GetChild(4).GetChild(8).GetChild(0).GetChild(1).GetComponent<Image>();
        renovationsTimerAmt1 = transform.GetChild(0).GetChild(4).GetChild(7).GetChild(0).GetChild(2).GetComponent<HFTextUIHelper>();
        renovationsTimerAmt2 = transform.GetChild(0).GetChild(4).GetChild(8).GetChild(0).GetChild(2).GetComponent<HFTextUIHelper>();
        renovationsTimerType1 = transform.GetChild(0).GetChild(4).GetChild(7).GetChild(0).GetChild(3).GetComponent<HFTextUIHelper>();
        renovationsTimerType2 = transform.GetChild(0).GetChild(4).GetChild(8).GetChild(0).GetChild(3).GetComponent<HFTextUIHelper>();
        renovationsRenovation1 = transform.GetChild(0).GetChild(4).GetChild(7).GetChild(1).GetComponent<HFTextUIHelper>();
        renovationsRenovation2 = transform.GetChild(0).GetChild(4).GetChild(8).GetChild(1).GetComponent<HFTextUIHelper>();
        renovationsType1 = transform.GetChild(0).GetChild(4).GetChild(7).GetChild(2).GetComponent<HFTextUIHelper>();
        renovationsType2 = transform.GetChild(0).GetChild(4).GetChild(8).GetChild(2).GetComponent<HFTextUIHelper>();

        moreRenovations = transform.GetChild(0).GetChild(4).GetChild(9).GetComponent<HFTextUIHelper>();
        
        visitButton = transform.GetChild(0).GetChild(4).GetChild(10).GetComponent<Button>();
    }

    void Start()
    {
        // Clicking the panel's own button unlocks it, so it stays where it last was and its timers
        // stop updating.
        button.onClick.AddListener(() => {
            lockedToButton = null;
        });

        visitButton.onClick.AddListener(() => {
            // Uses the IDs stored at the end of Setup.
            ManagerUIScript.S.QuickGoto(neighborhoodID, houseID, true);
        });
    }

    private void Update()
    {
        if (lockedToButton != null)
        {
            gameObject.transform.position = new Vector3(lockedToButton.transform.position.x, lockedToButton.transform.position.y, lockedToButton.transform.position.z);

            secTimer += Time.deltaTime;

            // secTimer accumulates frame time and triggers a refresh once more than a second has
            // passed, then restarts from zero, dropping the leftover fraction.
            if (secTimer > 1)
            {
                UpdateRenovationTimers();
                secTimer = 0;
            }
        }
    }

    /// <summary>
    /// Refreshes slot 1 from renovations[0] and slot 2 from renovations[1]. Slot data is reloaded
    /// from the manager only while renovationsChanged is set; otherwise the cached deadline and
    /// total time are reused.
    /// </summary>
    void UpdateRenovationTimers()
    {
        ulong currentTime = ManagerScript.S.CurrentTime;
        bool removed = false;

        #region RenovationTimers

        if (renovations.Count > 0)
        {
            renovations1.SetActive(true);
            if (renovationsChanged)
            {
                string col = string.Empty;
                string collectionType = string.Empty;

                RetrieveCollectionInfo(ManagerScript.S.Renovations[renovations[0]], out col, out collectionType);
                renovationsRenovation1.text = col;
                renovationsType1.text = collectionType;

                totalTime1 = ManagerScript.S.RenovationTime[renovations[0]];
                deadline1 = ManagerScript.S.Deadlines[renovations[0]];
            }

            if (currentTime < deadline1)
            {
                ulong time = deadline1 - ManagerScript.S.CurrentTime;
                // fillAmount is the remaining fraction: 30,000 left of a 120,000 total gives 0.25.
                renovationsTimer1.fillAmount = (float)time / totalTime1;

                // Times are treated as milliseconds. Integer division truncates, and the first
                // unit whose count is under its limit wins: 90,000 is 90 seconds, which is not
                // under 60, but 1 minute, so it shows 1 MIN. Three days and five hours shows 3
                // DAY.
                if (time / 1000 < 60)
                {
                    renovationsTimerAmt1.text = Mathf.RoundToInt(time / 1000).ToString();
                    renovationsTimerType1.text = "SEC";
                }
                else if (time / 60000 < 60)
                {
                    renovationsTimerAmt1.text = Mathf.RoundToInt(time / 60000).ToString();
                    renovationsTimerType1.text = "MIN";
                }
                else if (time / 3600000 < 24)
                {
                    renovationsTimerAmt1.text = Mathf.RoundToInt(time / 3600000).ToString();
                    renovationsTimerType1.text = "HRS";
                }
                else
                {
                    renovationsTimerAmt1.text = Mathf.RoundToInt(time / 86400000).ToString();
                    renovationsTimerType1.text = "DAY";
                }
            }
            else
            {
                renovationsTimer1.fillAmount = 0;
                // Removing position 0 shifts the list before the slot 2 check below, so slot 2 now
                // reads what was the third entry. Slot 1 keeps its old cached deadline until the
                // next tick reloads it, because renovationsChanged stays true.
                renovations.RemoveAt(0);
                renovationsChanged = true;
                removed = true;
            }
        }
        else
        {
            renovations1.SetActive(false);
        }

        if (renovations.Count > 1)
        {
            if (renovationsChanged)
            {
                // Slot 2 is only activated during a reload; when fewer than two entries remain, it
                // is hidden below.
                renovations2.SetActive(true);
                string col = string.Empty;
                string collectionType = string.Empty;

                RetrieveCollectionInfo(ManagerScript.S.Renovations[renovations[1]], out col, out collectionType);
                renovationsRenovation2.text = col;
                renovationsType2.text = collectionType;

                totalTime2 = ManagerScript.S.RenovationTime[renovations[1]];
                deadline2 = ManagerScript.S.Deadlines[renovations[1]];
            }

            if (currentTime < deadline2)
            {
                ulong time = deadline2 - ManagerScript.S.CurrentTime;
                renovationsTimer2.fillAmount = (float)time / totalTime2;

                if (time / 1000 < 60)
                {
                    renovationsTimerAmt2.text = Mathf.RoundToInt(time / 1000).ToString();
                    renovationsTimerType2.text = "SEC";
                }
                else if (time / 60000 < 60)
                {
                    renovationsTimerAmt2.text = Mathf.RoundToInt(time / 60000).ToString();
                    renovationsTimerType2.text = "MIN";
                }
                else if (time / 3600000 < 24)
                {
                    renovationsTimerAmt2.text = Mathf.RoundToInt(time / 3600000).ToString();
                    renovationsTimerType2.text = "HRS";
                }
                else
                {
                    renovationsTimerAmt2.text = Mathf.RoundToInt(time / 86400000).ToString();
                    renovationsTimerType2.text = "DAY";
                }
            }
            else
            {
                renovationsTimer2.fillAmount = 0;
                renovations.RemoveAt(1);
                renovationsChanged = true;
                removed = true;
            }
        }
        else
        {
            renovations2.SetActive(false);
        }

        if (renovationsChanged)
        {
            // moreRenovations
            if (renovations.Count > 2)
                moreRenovations.text = "+" + (renovations.Count - 2) + " More Renovations";
            else
                moreRenovations.text = string.Empty;
        }
        #endregion

        // After a reload with nothing removed, the flag clears. If something was removed, it stays
        // set so the next tick loads the entries that moved into the slots.
        if (renovationsChanged)
            renovationsChanged = removed;
    }

    /// <summary>
    /// Collection packs two values in decimal digits. At 10000 and above, the digits above the
    /// lowest four give the collection index and the thousands and hundreds digits give the
    /// intensity, so 20345 yields collection 2 and intensity 3. From 100 to 9999, the collection is
    /// 0 and the intensity is the value divided by 100, so 512 yields intensity 5. Below 100, both
    /// are 0.
    /// </summary>
    void RetrieveCollectionInfo(RenovationInProgress renovation, out string collectionName, out string collectionType)
    {
        collectionName = string.Empty;
        collectionType = string.Empty;

        int temp = renovation.Collection;
        int intensity = 0;

        if (renovation.Collection >= 10000)
        {
            temp = Mathf.FloorToInt((float)renovation.Collection / 10000);
            intensity = Mathf.FloorToInt(((float)renovation.Collection - (temp * 10000)) / 100);
        }
        else if (renovation.Collection >= 100)
        {
            temp = 0;
            intensity = Mathf.FloorToInt(renovation.Collection / 100f);
        }
        else
        {
            intensity = 0;
            temp = 0;
        }

        int rarity = 0;
        MetaData meta;
        MetaDataType collection;
        // Type 1 looks the collection up in the room's prop set, 2 in its wall collections and 3
        // in its floor collections, each through viewTemplate as loaded by Setup. Type 4 gets
        // fixed text and no type label, and any other type leaves both outputs empty.
        if (renovation.Type == 1)
        {
            ManagerScript.S.GetMetaData(viewTemplate.Rooms[renovation.Room].Props[renovation.Set].Collections[temp].FurnitureIndex, out meta);
            ManagerScript.S.GetMetaDataType(meta.metaTypeID, out collection, temp, meta.size, ref rarity);

            // The intensity indexes the collection's material type names, and the metadata's
            // renovation capability becomes the type label.
            collectionName = collection.materialTypes[intensity];
            collectionType = meta.renovationCapability;
        }
        else if (renovation.Type == 2)
        {
            ManagerScript.S.GetMetaData(viewTemplate.Rooms[renovation.Room].WallCollection[temp].StructureIndex, out meta);
            ManagerScript.S.GetMetaDataType(meta.metaTypeID, out collection, temp, meta.size, ref rarity);

            collectionName = collection.materialTypes[intensity];
            collectionType = meta.renovationCapability;
        }
        else if (renovation.Type == 3)
        {
            ManagerScript.S.GetMetaData(viewTemplate.Rooms[renovation.Room].FloorCollection[temp].StructureIndex, out meta);
            ManagerScript.S.GetMetaDataType(meta.metaTypeID, out collection, temp, meta.size, ref rarity);

            collectionName = collection.materialTypes[intensity];
            collectionType = meta.renovationCapability;
        }
        else if (renovation.Type == 4)
        {
            collectionName = "Wall demolition";
        }
    }

    /// <summary>
    /// Resets the slots and locks to the button before anything else. A save with no owned house
    /// (HouseOwned.x of -1) therefore leaves an empty panel that still follows the button.
    /// </summary>
    public void Setup(int index, SaveState saveState, GameObject button)
    {
        secTimer = 0;
        renovations.Clear();
        renovations1.SetActive(false);
        renovations2.SetActive(false);
        moreRenovations.text = string.Empty;

        // Moves the panel to x = -1000; Update places it on the button on the next frame.
        gameObject.transform.position = new Vector3(-1000, 0, 0);
        lockedToButton = button;

        if (saveState.HouseOwned.x == -1)
            return;

        City currentCity = ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x].NeighborhoodCityName];
        viewTemplate = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false);

        // House Name
        if (saveState.HouseName != string.Empty)
        {
            houseNameText.text = saveState.HouseName;
        }
        else
        {
            houseNameText.text = currentCity.Houses[(int)saveState.HouseOwned.y].HouseName;
            saveState.HouseName = houseNameText.text;
        }

        // Location
        locationText.text = ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x].NeighborhoodCityName;

        // Type
        typeText.text = ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x].NeighborhoodType;

        // Renovations
        ulong time = ulong.MaxValue;

        // Only the first entry is sure to have the least time left: an entry goes to the front
        // when it beats the smallest time seen so far, otherwise to the back. Remaining times 50,
        // 30, 40 give the order 30, 50, 40.
        for (int i = 0; i < ManagerScript.S.Renovations.Count; i++)
        {
            if (ManagerScript.S.Renovations[i].Neighborhood == (int)saveState.HouseOwned.x)
            {
                if (ManagerScript.S.Renovations[i].House == (int)saveState.HouseOwned.y)
                {
                    ulong newTime = ManagerScript.S.Deadlines[i] - ManagerScript.S.CurrentTime;
                    if (newTime < time)
                    {
                        renovations.Insert(0, i);
                        time = newTime;
                    }
                    else
                        renovations.Add(i);
                }
            }
        }

        // Forces the first refresh to load both slots from the freshly built list.
        renovationsChanged = true;
        UpdateRenovationTimers();

        // Projected Gain
        int percent = Mathf.RoundToInt(((float)saveState.PredictedGain / (float)saveState.Investment) * 100.0f);
        projectedGainText.text = percent.ToString() + "%";

        // Sets the manager's current house as part of opening this panel; the two IDs stored after
        // it are what the visit button uses.
        ManagerScript.S.CurrentHouseID = (int)saveState.HouseOwned.y;
        this.neighborhoodID = (int)saveState.HouseOwned.x;
        this.houseID = (int)saveState.HouseOwned.y;
    }

    #endregion
}
