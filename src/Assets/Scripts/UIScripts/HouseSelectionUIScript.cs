/*
 * Fills a selection panel with the player's owned house and its renovation progress, and animates
 * switching between entries. SetupHouses builds a row of house buttons next to the scene's first
 * button, which toggles the achievement list, and calls DisplayHouse to fill the info section. A
 * house button later reruns DisplayHouse through a coroutine that swaps the panel out and back in.
 * DisplayHouse reads the owned house from ManagerScript's save state, counts rooms from its saved
 * template, and creates one status row per matching renovation or consultation donation. The
 * houseButtons, timers and dummyButtons lists hold the spawned objects, and OnDisable destroys
 * them so the next SetupHouses starts from an empty panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HouseSelectionUIScript : MonoBehaviour
{
    /// <summary>
    /// Index passed to DisplayHouse by SetupHouses; reset to 0 on each setup.
    /// </summary>
    private int currentHouse;

    public Text cityName;
    public Image houseImage;
    public Text totalInvestment;
    public Text architecture;
    public Text numBeds;
    public Text numBaths;
    public Button visitButton;
    public ScrollRect renovationList;
    /// <summary>
    /// Height of the renovation list's rect, read once in Awake; DisplayHouse adds filler rows
    /// until the rows reach at least this height.
    /// </summary>
    private float baseHeight;
    public Text numRenovations;
    public ScrollRect houseButtonsPanel;
    public GameObject currentSelectionGroup;
    public GameObject noHousesNotification;
    public GameObject noRenovationsNotification;

    public GameObject achievementList;

    /// <summary>
    /// Template cloned as empty filler rows in the renovation list.
    /// </summary>
    public Transform dummyButton;
    /// <summary>
    /// Renovation status rows spawned by DisplayHouse; destroyed before each animated redisplay and
    /// on disable.
    /// </summary>
    private List<GameObject> timers = new List<GameObject>();
    /// <summary>
    /// Index 0 is the scene's own first button under the panel content; later entries are clones,
    /// and only those are destroyed in OnDisable.
    /// </summary>
    private List<GameObject> houseButtons = new List<GameObject>();
    private List<GameObject> dummyButtons = new List<GameObject>();

    private Animator anim;
    /// <summary>
    /// Length of the Swap-Out clip, set in Awake, so the coroutine waits for the outgoing animation
    /// before replacing content.
    /// </summary>
    private float animTime;
    /// <summary>
    /// Canvas sorting order saved in OnEnable and restored in OnDisable.
    /// </summary>
    private int sortOrder;

    private void Awake()
    {
        // Read before any rows are added, so it holds the empty list's height.
        baseHeight = renovationList.GetComponent<RectTransform>().rect.height;
        // The first child of the button row is the achievement toggle, not a house; SetupHouses
        // stores it as houseButtons[0] and clones it for house buttons.
        houseButtonsPanel.content.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            ToggleAchievementList();
            ManagerUIScript.S.ButtonPop(houseButtonsPanel.content.GetChild(0).GetComponent<RectTransform>());
        });

        anim = transform.GetComponent<Animator>();
        // Adds an event at time 0 to four named clips; when such a clip starts, Unity calls a
        // method named PlayAnimationWithSound on this object's components with the SFX value as
        // its int argument. Clips with other names get no sound.
        foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
        {
            if (clip.name == "Pop-In")
            {
                AnimationEvent newEvent = new AnimationEvent();
                newEvent.functionName = "PlayAnimationWithSound";
                newEvent.intParameter = (int)SFX.Popup;
                newEvent.time = 0.0f;
                clip.AddEvent(newEvent);
            }
            else if (clip.name == "Swap-Out")
            {
                AnimationEvent newEvent = new AnimationEvent();
                newEvent.functionName = "PlayAnimationWithSound";
                newEvent.intParameter = (int)SFX.Swipe;
                newEvent.time = 0.0f;
                clip.AddEvent(newEvent);

                animTime = clip.length;
            }
            else if (clip.name == "Swap-In")
            {
                AnimationEvent newEvent = new AnimationEvent();
                newEvent.functionName = "PlayAnimationWithSound";
                newEvent.intParameter = (int)SFX.Swipe;
                newEvent.time = 0.0f;
                clip.AddEvent(newEvent);
            }
            else if (clip.name == "ShowAchievements")
            {
                AnimationEvent newEvent = new AnimationEvent();
                newEvent.functionName = "PlayAnimationWithSound";
                newEvent.intParameter = (int)SFX.ScrollDown1;
                newEvent.time = 0.0f;
                clip.AddEvent(newEvent);
            }
        }
    }

    public void SetupHouses()
    {
        currentHouse = 0;
        // houseButtons index that is made non-interactable after setup; 1 is the first cloned
        // house button.
        int buttonActive = 1;

        // Setup current player house button
        var firstHouseButton = houseButtonsPanel.content.GetChild(0).gameObject;
        // Stored at index 0 so house clones land at index 1 and later.
        houseButtons.Add(firstHouseButton);
        var count = 0;
        // HouseOwned holds the neighborhood in x and the house in y; an x of -1 or lower leaves
        // count at 0 and the no-houses notice is shown.
        if (ManagerScript.S.SaveState.HouseOwned.x > -1)
        {
            count++;
            // When the owned house is the one currently loaded, buttonActive becomes count, which
            // is 1, the same as its default.
            if (ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID)
            {
                if (ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID)
                {
                    currentHouse = 0;
                    buttonActive = count;
                }
            }
            else if (count == 1)
            {
                currentHouse = 0;
            }

            var newHouseButton = Instantiate(houseButtons[0]);
            // Read before the clone is added, so houseButtonIndex equals the clone's slot in
            // houseButtons after the Add below (1 for the first house).
            var houseButtonIndex = houseButtons.Count;
            newHouseButton.GetComponent<Button>().onClick.RemoveAllListeners();
            newHouseButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Disables the clicked button and re-enables every other entry, including the
                // achievement button at index 0.
                houseButtons[houseButtonIndex].GetComponent<Button>().interactable = false;
                for (int i = 0; i < houseButtons.Count; i++)
                {
                    if (i != houseButtonIndex)
                    {
                        houseButtons[i].GetComponent<Button>().interactable = true;
                    }
                }

                StartDisplayHouse(0);
                ManagerUIScript.S.ButtonPop(newHouseButton.GetComponent<RectTransform>());
            });
            newHouseButton.transform.parent = houseButtonsPanel.content;
            houseButtons.Add(newHouseButton);
            // With one owned house the label reads "House 1".
            newHouseButton.transform.GetChild(0).GetComponent<Text>().gameObject.GetComponent<HFTextUIHelper>().text = "House " + count;
        }

        // Enable buttons
        if (count > 0)
        {
            // Fills the info section at once, without the swap animation.
            DisplayHouse(currentHouse);

            // Make button not interactable
            houseButtons[buttonActive].GetComponent<Button>().interactable = false;

            // Enable house info section
            currentSelectionGroup.SetActive(true);

            // Disable no houses notification
            noHousesNotification.SetActive(false);

            // Content width fits every button side by side; two buttons of width 100 give a width
            // of 200.
            houseButtonsPanel.content.sizeDelta = new Vector2(houseButtons.Count * houseButtons[0].GetComponent<RectTransform>().rect.width, houseButtonsPanel.content.rect.height);
            for (int i = 0; i < houseButtons.Count; i++)
            {
                houseButtons[i].transform.localScale = Vector3.one;
                // Centers button i in slot i: x = -W/2 + w/2 * (2i + 1); with W 200 and w 100,
                // button 0 sits at -50 and button 1 at 50.
                houseButtons[i].transform.localPosition = new Vector2(-(houseButtonsPanel.content.rect.width / 2) + (houseButtons[0].GetComponent<RectTransform>().rect.width / 2) * (i * 2 + 1), 0);
            }
            // Scrolls the row to its left end.
            houseButtonsPanel.horizontalNormalizedPosition = 0;
        }
        else
        {
            // Enable no houses notification
            currentSelectionGroup.SetActive(false);
            noHousesNotification.SetActive(true);
        }
    }

    public void StartDisplayHouse(int index)
    {
        // Runs as a coroutine on this MonoBehaviour, so it stops if this GameObject is deactivated
        // mid-swap.
        StartCoroutine(DisplayHouseAnimated(index));
    }

    IEnumerator DisplayHouseAnimated(int index)
    {
        anim.Play("Swap-Out");
        // Old rows are replaced only after the outgoing animation has had its full length.
        yield return new WaitForSeconds(animTime);

        // DisplayHouse only appends to timers and dummyButtons, so old rows must be destroyed
        // first; otherwise they would stay and the content height, which counts both lists, would
        // grow.
        for (int i = 0; i < timers.Count; i++)
        {
            Destroy(timers[i]);
        }
        for (int i = 0; i < dummyButtons.Count; i++)
        {
            Destroy(dummyButtons[i]);
        }
        timers.Clear();
        dummyButtons.Clear();

        DisplayHouse(index);

        anim.Play("Swap-In");

        yield return null;
    }

    void DisplayHouse(int index)
    {
        // Show preview
        cityName.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.Neighborhoods[(int)ManagerScript.S.SaveState.HouseOwned.x].NeighborhoodCityName;

        // Show financial details
        totalInvestment.gameObject.GetComponent<HFTextUIHelper>().text = "$" + ManagerScript.S.SaveState.Investment.ToString();

        // Show rooms designed
        Template t = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.SaveState.Template, false);
        float bathroomCount = 0.0f;
        float bedroomCount = 0.0f;
        for (int i = 0; i < t.RoomTypes.Count; i++)
        {
            string roomName = t.RoomTypes[i].RoomName;
            // A bathroom counts as one bath, or half a bath when its name also contains "2x2"; two
            // bathrooms, one of them 2x2, show "1.5 bath". Names with neither tag are not counted.
            if (roomName.Contains("BTH"))
            {
                if (roomName.Contains("2x2"))
                    bathroomCount += 0.5f;
                else
                    bathroomCount += 1.0f;
            }
            else if (roomName.Contains("BDR"))
            {
                bedroomCount++;
            }
        }

        architecture.gameObject.GetComponent<HFTextUIHelper>().text = t.Style;
        numBeds.gameObject.GetComponent<HFTextUIHelper>().text = bedroomCount.ToString() + " bed";
        numBaths.gameObject.GetComponent<HFTextUIHelper>().text = bathroomCount.ToString() + " bath";

        // show renovation progress
        int renovationCount = 0;
        // bHeight is one status row's height, taken from the first instantiated row; bHeightTotal
        // is the summed height of all rows.
        float bHeight = 0.0f;
        float bHeightTotal = 0.0f;
        for (int i = 0; i < ManagerScript.S.Renovations.Count; i++)
        {
            // Only renovations whose neighborhood and house match the owned house get a row.
            if ((int)ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.Renovations[i].Neighborhood)
            {
                if ((int)ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.Renovations[i].House)
                {
                    renovationCount++;

                    // make timer
                    GameObject timer = Instantiate(Resources.Load("UI/RenovationStatus")) as GameObject;
                    if (bHeight == 0)
                        bHeight = timer.GetComponent<RectTransform>().rect.height;

                    string name = string.Empty;
                    // Room 0 means the exterior; other room numbers are 1-based into the
                    // template's RoomTypes.
                    if (ManagerScript.S.Renovations[i].Room == 0)
                    {
                        name = "Exterior";
                    }
                    else
                    {
                        name = t.RoomTypes[ManagerScript.S.Renovations[i].Room - 1].RoomDisplayName;
                    }

                    // Passes the renovation's index in ManagerScript.S.Renovations, not a count of
                    // matching rows.
                    timer.GetComponent<RenovationProgressUIScript>().SetIndex(i, name);
                    timers.Add(timer);
                    bHeightTotal += bHeight;
                }
            }
        }

        for (int i = 0; i < ManagerScript.S.Consultations.Count; i++)
        {
            if ((int)ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.Consultations[i].Neighborhood)
            {
                if ((int)ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.Consultations[i].House)
                {
                    // Donations is read with the same index as Consultations, so the two lists
                    // must line up; each donation entry of a matching consultation becomes its own
                    // row.
                    for (int j = 0; j < ManagerScript.S.Donations[i].List.Count; j++)
                    {
                        renovationCount++;

                        // make timer
                        GameObject timer = Instantiate(Resources.Load("UI/RenovationStatus")) as GameObject;
                        if (bHeight == 0)
                            bHeight = timer.GetComponent<RectTransform>().rect.height;

                        string name = string.Empty;
                        if (ManagerScript.S.Consultations[i].Room == 0)
                        {
                            name = "Exterior";
                        }
                        else
                        {
                            name = t.RoomTypes[ManagerScript.S.Consultations[i].Room - 1].RoomDisplayName;
                        }

                        // Passes both the consultation index and the donation index.
                        timer.GetComponent<RenovationProgressUIScript>().SetIndexConsultation(i, j, name);
                        timers.Add(timer);
                        bHeightTotal += bHeight;
                    }
                }
            }
        }

        // Activate timers
        if (renovationCount == 0)
        {
            noRenovationsNotification.SetActive(true);
        }
        else
        {
            noRenovationsNotification.SetActive(false);
            for (int i = 0; i < timers.Count; i++)
            {
                // worldPositionStays false keeps the prefab's local layout under the list content.
                timers[i].transform.SetParent(renovationList.content.transform, false);
                timers[i].transform.localScale = Vector3.one;
                timers[i].SetActive(true);
            }

            // Disable vertical scrolling if the content's height fits into the viewport
            if (bHeightTotal < baseHeight)
            {
                renovationList.vertical = false;

                // Adds filler rows until the total reaches the viewport height; with baseHeight
                // 500, bHeight 120 and two rows (240), three fillers are added, ending at 600.
                while (bHeightTotal < baseHeight)
                {
                    Transform newButton = (Transform)Instantiate(dummyButton);
                    newButton.parent = renovationList.content;
                    bHeightTotal += bHeight;
                    dummyButtons.Add(newButton.gameObject);
                }
            }
            else
            {
                renovationList.vertical = true;
            }

            // Content height counts real and filler rows alike; in the example above, 5 × 120 =
            // 600.
            renovationList.content.sizeDelta = new Vector2(renovationList.content.sizeDelta.x, bHeight * (timers.Count + dummyButtons.Count));
            // A value of 1 scrolls to the top of the list.
            renovationList.verticalNormalizedPosition = 1.0f;
        }

        numRenovations.gameObject.GetComponent<HFTextUIHelper>().text = renovationCount.ToString();

        if ((int)ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && (int)ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID)
        {
            // Disable Visit Button
            visitButton.interactable = false;
        }
        else
        {
            // Setup visit button
            visitButton.interactable = true;

            // Clears the listener from the previous display, so one click runs the visit only
            // once.
            visitButton.onClick.RemoveAllListeners();
            visitButton.onClick.AddListener(() =>
            {
                Vector2 playerHouse = ManagerScript.S.SaveState.HouseOwned;
                // When visiting a friend, the scene changes to Overworld with the owned house as
                // current and the friend-visit state reset; the owned house's neighborhood value
                // is written into CurrentCityID.
                if (ManagerScript.S.VisitingFriend)
                {
                    ManagerScript.S.CurrentCityID = (int)playerHouse.x;
                    ManagerScript.S.CurrentHouseID = (int)playerHouse.y;
                    ManagerScript.S.ChangeScene("Overworld");

                    ManagerScript.S.VisitingFriend = false;
                    ManagerScript.S.Owned = true;
                    ManagerScript.S.VisitingConsultRoom = -1;
                    ManagerScript.S.VisitingConsultation = new global::RenovationInProgress();
                }
                else
                {
                    ManagerScript.S.Owned = true;
                }

                // Runs in both branches, after any scene change request.
                ManagerUIScript.S.QuickGoto((int)playerHouse.x, (int)playerHouse.y, true);
            });
        }

        // Sets Owned whenever a neighborhood or overworld manager instance exists, whichever house
        // is shown.
        if (NeighborhoodManagerScript.S != null || OverworldManagerScript.S != null)
        {
            ManagerScript.S.Owned = true;
        }
    }

    public void ToggleAchievementList()
    {
        // Picks the clip from the list's current active state, so each call flips it.
        if (!achievementList.activeInHierarchy)
        {
            anim.Play("ShowAchievements");
        }
        else
        {
            anim.Play("HideAchievements");
        }
    }

    void OnEnable()
    {
        // Raises the parent canvas to sorting order 10 so the panel draws over canvases with lower
        // orders, keeping the old value for OnDisable.
        sortOrder = transform.GetComponentInParent<Canvas>().sortingOrder;
        transform.GetComponentInParent<Canvas>().sortingOrder = 10;
    }

    void OnDisable()
    {
        transform.GetComponentInParent<Canvas>().sortingOrder = sortOrder;

        // Starts at 1 so the scene's own first button survives; Clear then drops it from the list
        // too, and SetupHouses adds it again.
        for (int i = 1; i < houseButtons.Count; i++)
        {
            Destroy(houseButtons[i].gameObject);
        }
        houseButtons.Clear();

        for (int i = 0; i < timers.Count; i++)
        {
            Destroy(timers[i]);
        }
        timers.Clear();

        for (int i = 0; i < dummyButtons.Count; i++)
        {
            Destroy(dummyButtons[i]);
        }
        dummyButtons.Clear();
    }
}
