/*
 * Builds and maintains a four-section checklist of renovation jobs for the owned house: problem
 * areas, needs improvement, staging and extra jobs. Each section is a content panel of
 * instantiated cards followed by one summary card. The first Setup call for a house builds every
 * card from the save state and the template. Later calls only re-read each card's progress from
 * ManagerScript, re-sort the panels and refresh counters, stars, missions and title colours.
 * SwapChildren swaps a card, its Renovation copy and its save index together, so the i-th child,
 * list entry and index describe the same job. Collapsing sets per-section flags and then resizes
 * and restacks the sections, either with an animation, at once, or with a fixed layout; the
 * animating flag blocks overlapping runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its public entry points are Setup, Reset, both CollapseUncollapse overloads,
/// PlayCollapseUncollapseSound, CheckGetStars, SetScrollPosition, HasInProcessJobs and the Stars
/// property. The summary cards' buttons call CollapseUncollapse with section numbers 0 to 3.
/// </summary>
public class ChecklistCardsMenuUIScript : MonoBehaviour
{
    /// <summary>
    /// Outer scroll content. Its height is four headers plus one panelHeight per open section, so
    /// it is resized whenever a collapse flag changes.
    /// </summary>
    public GameObject checklistContentPanel;
    /// <summary>
    /// The Background objects are resized between 0 and panelHeight as their section opens or
    /// closes, and the ContentPanel objects hold the cards. Three levels above each content panel
    /// sits the section root, which is moved when sections stack and which contains Background/Num.
    /// </summary>
    public GameObject problemAreaBackground;
    public GameObject problemAreaContentPanel;
    /// <summary>
    /// Progress bar images for problem areas, needs improvement and staging. Setup sets their
    /// fillAmount to done divided by total. Extra jobs have no bar.
    /// </summary>
    public GameObject problemAreaContentProgressBar;
    public GameObject needsImprovementBackground;
    public GameObject needsImprovementContentPanel;
    public GameObject needsImprovementContentProgressBar;
    public GameObject stagingBackground;
    public GameObject stagingContentPanel;
    public GameObject stagingContentProgressBar;
    public GameObject extraJobsBackground;
    public GameObject extraJobsContentPanel;
    /// <summary>
    /// Header toggles. SetCheckMarkOn shows that a section is fully done, and ToggleImage mirrors
    /// the section's collapsed flag.
    /// </summary>
    public ImageToggle problemAreaCollapseImageToggle;
    public ImageToggle needsImprovementCollapseImageToggle;
    public ImageToggle stagingCollapseImageToggle;
    public ImageToggle extraJobsCollapseImageToggle;
    /// <summary>
    /// Star objects for each section, shown when every job in that section is renovated.
    /// filledStars shows the total, one object per star earned.
    /// </summary>
    public GameObject problemAreaStar;
    public GameObject needsImprovementStar;
    public GameObject stagingStar;
    /// <summary>
    /// Three slots by default. Setup walks filledStars.Length and reads ManagerUIScript.S.Stars
    /// with the same index, so both need at least that many entries.
    /// </summary>
    public GameObject[] filledStars = new GameObject[3];
    /// <summary>
    /// SetScrollPosition sets this slider to 1 after the panel's appear animation.
    /// </summary>
    public Slider scrollBar;
    public HFAnimUIObjectScript checklistPanelAnimObject;
    /// <summary>
    /// Title backgrounds start in their section colour and switch to completedColor once a section
    /// has nothing active left to show.
    /// </summary>
    public Image problemTitleBackground;
    public Image needsImproveTitleBackground;
    public Image stagingTitleBackground;
    public Image extraJobsTitleBackground;
    /// <summary>
    /// Multiplier on Time.deltaTime in CollapseAnim. With 3, the lerp factor reaches 1 after about
    /// a third of a second.
    /// </summary>
    public float collapseSpeed = 3f;
    public Color problemAreaColor;
    public Color needsImproveColor;
    public Color stagingColor;
    public Color extraJobsColor;
    public Color completedColor;
    /// <summary>
    /// Summary cards, created once per house as the last child of each content panel. The refresh
    /// loops stop at childCount - 1 to leave them out.
    /// </summary>
    private GameObject problemAreasCompletedCard;
    private GameObject needsImprovementCompletedCard;
    private GameObject stagingCompletedCard;
    private GameObject extraJobsCompletedCard;
    /// <summary>
    /// Copies of the renovations shown in each section, kept in card order. SwapChildren swaps them
    /// along with the cards.
    /// </summary>
    private List<Renovation> problemAreas = new List<Renovation>();
    private List<Renovation> needsImprovements = new List<Renovation>();
    private List<Renovation> staging = new List<Renovation>();
    private List<Renovation> extraJobs = new List<Renovation>();
    /// <summary>
    /// Copy of the save's renovation list taken on the first build. AssignInitialCardPriority reads
    /// it by index.
    /// </summary>
    private List<Renovation> renovations = new List<Renovation>();
    /// <summary>
    /// For each card, the index of its renovation in saveState.Renovations, kept parallel to the
    /// matching Renovation list. The refresh branch reads live Renovated flags through it, and
    /// CheckGetStars searches it.
    /// </summary>
    private List<int> problemAreasIndex = new List<int>();
    private List<int> needsImprovementsIndex = new List<int>();
    private List<int> stagingIndex = new List<int>();
    private List<int> extraJobsIndex = new List<int>();
    /// <summary>
    /// One entry per saved renovation: the first five characters of the first required ID of its
    /// metadata type. The entry is an empty string when none was resolved, and such a renovation
    /// gets no staging or extra job card.
    /// </summary>
    private List<string> requiredUnlocked = new List<string>();
    /// <summary>
    /// One flag per extra job, in extraJobs order. The refresh branch sets it true for jobs that
    /// are in progress or consulted in rooms whose room type links no rooms.
    /// </summary>
    private List<bool> extraJobsVisible = new List<bool>();
    /// <summary>
    /// The parent's sibling slot, saved in OnEnable and restored in OnDisable.
    /// </summary>
    private int siblingIndex;
    /// <summary>
    /// While false, the next Setup rebuilds all cards. Setup sets it true when it finishes, and
    /// only Reset clears it.
    /// </summary>
    private bool gotCurrentHouse;
    /// <summary>
    /// Height of one open section body, and of one section header. Every layout formula below adds
    /// four headers plus one panelHeight per open section.
    /// </summary>
    private float panelHeight = 450f;
    private float headerHight = 140f;
    private Template template;
    /// <summary>
    /// Number of sections, among problem areas, needs improvement and staging, whose done count
    /// equals their total, so it ranges from 0 to 3.
    /// </summary>
    private int stars;
    /// <summary>
    /// Totals and done counts per section. numExtraJobs counts only extra jobs in progress or
    /// consulted, and numExtraJobsDone counts renovated jobs among the rest.
    /// </summary>
    private int numPossibleRenovations;
    private int numProblemAreas;
    private int numNeedsImprovements;
    private int numStaging;
    private int numExtraJobs;
    private int numProblemAreasDone;
    private int numNeedsImprovementsDone;
    private int numStagingDone;
    private int numExtraJobsDone;
    /// <summary>
    /// True means the section body is closed. These flags drive the layout, the ContentSizeFitter
    /// state and the header images.
    /// </summary>
    private bool problemAreasSectionCollapsed;
    private bool needsImprovementCollapsed;
    private bool stagingCollapsed;
    private bool extraJobsCollapsed;
    /// <summary>
    /// Set while CollapseAnim runs. CollapseUncollapse returns early while it is set.
    /// </summary>
    private bool animating;

    /// <summary>
    /// Starts every title in its section colour. Setup later swaps finished sections to
    /// completedColor.
    /// </summary>
    private void Awake()
    {
        problemTitleBackground.color = problemAreaColor;
        needsImproveTitleBackground.color = needsImproveColor;
        stagingTitleBackground.color = stagingColor;
        extraJobsTitleBackground.color = extraJobsColor;
    }

    private void OnEnable()
    {
        if (gameObject.activeSelf)
        {
            // Moves the parent to the last sibling slot, which Unity UI draws on top of its
            // siblings. The old slot is remembered so OnDisable can put the parent back.
            siblingIndex = transform.parent.GetSiblingIndex();
            transform.parent.SetSiblingIndex(transform.parent.parent.childCount - 1);
        }
    }

    private void OnDisable()
    {
        // Unity stops this object's coroutines when it is disabled. A CollapseAnim cut short would
        // otherwise leave animating true and block every later CollapseUncollapse call.
        animating = false;

        if (gameObject.activeSelf)
        {
            transform.parent.SetSiblingIndex(siblingIndex);
        }
    }

    /// <summary>
    /// Refreshes the whole checklist for the owned house. With no owned house it only zeroes the
    /// panels' x offsets and plays the appear animation. Otherwise it either rebuilds every card
    /// (first call for a house) or re-reads each card's state (later calls). It then updates
    /// counters, stars, missions, title colours and the collapse layout.
    /// </summary>
    public void Setup()
    {
        // Clears all completion marks. They are set again below only for sections that are fully
        // done.
        problemAreaCollapseImageToggle.SetCheckMarkOn(false);
        needsImprovementCollapseImageToggle.SetCheckMarkOn(false);
        stagingCollapseImageToggle.SetCheckMarkOn(false);
        extraJobsCollapseImageToggle.SetCheckMarkOn(false);
        stars = 0;
        SaveState saveState = ManagerScript.S.SaveState;

        // x holds the neighbourhood of the owned house, and -1 means none is owned. In that case
        // the checklist update is skipped.
        if (saveState.HouseOwned.x > -1f)
        {
            // Whether each section still has something to act on. The first three pick each
            // title's colour at the end of Setup.
            bool hasProblems = false;
            bool hasNeedsImprovement = false;
            bool hasStaging = false;
            bool hasExtraJobs = false;

            // First build for this house: reset counters and lists, destroy the old cards and
            // create new ones from the save.
            if (!gotCurrentHouse)
            {
                numPossibleRenovations = 0;
                numProblemAreas = saveState.ProblemAreas.Count;
                numNeedsImprovements = 0;
                numStaging = 0;
                numExtraJobs = 0;
                numProblemAreasDone = 0;
                numNeedsImprovementsDone = 0;
                numStagingDone = 0;
                numExtraJobsDone = 0;
                requiredUnlocked.Clear();
                problemAreas.Clear();
                needsImprovements.Clear();
                staging.Clear();
                extraJobs.Clear();
                problemAreasIndex.Clear();
                needsImprovementsIndex.Clear();
                stagingIndex.Clear();
                extraJobsIndex.Clear();
                extraJobsVisible.Clear();
                // Marks renovations that already have a problem area or needs improvement card, so
                // the later pass does not give them a second card.
                bool[] checklisted = new bool[saveState.Renovations.Count];
                renovations = new List<Renovation>(saveState.Renovations);
                // Loads the template named in the save. Its rooms, props and room types supply
                // metadata, room names and link information for the cards.
                template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false);

                // Removes the cards of any previous build, summary cards included.
                foreach (Transform child in problemAreaContentPanel.transform)
                {
                    Destroy(child.gameObject);
                }

                foreach (Transform child in needsImprovementContentPanel.transform)
                {
                    Destroy(child.gameObject);
                }

                foreach (Transform child in stagingContentPanel.transform)
                {
                    Destroy(child.gameObject);
                }

                foreach (Transform child in extraJobsContentPanel.transform)
                {
                    Destroy(child.gameObject);
                }

                // For each saved renovation, resolves the first required ID of its metadata type.
                // That ID sorts the renovation into staging or extra jobs and picks its icon.
                foreach (Renovation renovation in saveState.Renovations)
                {
                    int dummy = 0;
                    // The placeholder goes in first, so requiredUnlocked stays index-aligned with
                    // saveState.Renovations even when the lookup fails or the type has no
                    // metadata.
                    requiredUnlocked.Add(string.Empty);
                    MetaData metaData;
                    MetaDataType metaDataType;
                    // The type is taken by absolute value, so a negative Type selects the same
                    // case as its positive form.
                    CollectionToolUIScript.CollectionType type = (CollectionToolUIScript.CollectionType)Mathf.Abs(renovation.Type);

                    try
                    {
                        switch (type)
                        {
                            case CollectionToolUIScript.CollectionType.none:
                                break;
                            case CollectionToolUIScript.CollectionType.furniture:
                                // Furniture uses the first collection of this room's prop set. An
                                // empty FurnitureIndex leaves the entry empty.
                                if (template.Rooms[renovation.Room].Props[renovation.Set].Collections[0].FurnitureIndex != string.Empty)
                                {
                                    ManagerScript.S.GetMetaData(template.Rooms[renovation.Room].Props[renovation.Set].Collections[0].FurnitureIndex, out metaData);

                                    if (ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, dummy, metaData.size, ref dummy))
                                    {
                                        // Keeps only the first five characters; staging is
                                        // recognised later by the first three being SCL or SCO. An
                                        // empty requiredIDs or a string shorter than five throws
                                        // and lands in the catch block.
                                        requiredUnlocked[requiredUnlocked.Count - 1] = metaDataType.requiredIDs[0].Substring(0, 5);
                                    }
                                }
                                break;
                            case CollectionToolUIScript.CollectionType.walls:
                                // Walls only have 1 metadata
                                if (template.Rooms[renovation.Room].WallCollection[0].StructureIndex != string.Empty)
                                {
                                    ManagerScript.S.GetMetaData(template.Rooms[renovation.Room].WallCollection[0].StructureIndex, out metaData);

                                    if (ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, dummy, metaData.size, ref dummy))
                                    {
                                        requiredUnlocked[requiredUnlocked.Count - 1] = metaDataType.requiredIDs[0].Substring(0, 5);
                                    }
                                }
                                break;
                            case CollectionToolUIScript.CollectionType.floors:
                                // Floors only have 1 metadata
                                if (template.Rooms[renovation.Room].FloorCollection[0].StructureIndex != string.Empty)
                                {
                                    ManagerScript.S.GetMetaData(template.Rooms[renovation.Room].FloorCollection[0].StructureIndex, out metaData);

                                    if (ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, dummy, metaData.size, ref dummy))
                                    {
                                        requiredUnlocked[requiredUnlocked.Count - 1] = metaDataType.requiredIDs[0].Substring(0, 5);
                                    }
                                }
                                break;
                            // Breakable, none and unknown types keep an empty entry, so the later
                            // pass gives them no card.
                            case CollectionToolUIScript.CollectionType.breakable:
                                
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                        // Any failure in the lookup, such as an index outside the template's rooms
                        // or props, drops the matching entry from the save's problem areas, or
                        // failing that from its needs improvements. No card is then built for that
                        // renovation. This edits the shared SaveState object itself.
                        int findProblemArea = saveState.ProblemAreas.FindIndex(x => (int)x.x == renovation.Room && (int)x.y == renovation.Set && (int)Mathf.Abs(x.z) == renovation.Type);

                        if (findProblemArea > -1)
                        {
                            saveState.ProblemAreas.RemoveAt(findProblemArea);
                        }
                        else
                        {
                            findProblemArea = saveState.NeedsImprovements.FindIndex(x => (int)x.x == renovation.Room && (int)x.y == renovation.Set && (int)Mathf.Abs(x.z) == renovation.Type);

                            if (findProblemArea > -1)
                            {
                                saveState.NeedsImprovements.RemoveAt(findProblemArea);
                            }
                        }

                        // The type only chooses which message is logged.
                        switch (type)
                        {
                            case CollectionToolUIScript.CollectionType.none:
                                break;
                            case CollectionToolUIScript.CollectionType.furniture:
                                Debug.Log(DebugInfo.ColorString("Failed to checklist furniture in room " + renovation.Room + " set " + renovation.Set, Color.red));
                                break;
                            case CollectionToolUIScript.CollectionType.walls:
                                Debug.Log(DebugInfo.ColorString("Failed to checklist floor in wall " + renovation.Room, Color.red));
                                break;
                            case CollectionToolUIScript.CollectionType.floors:
                                Debug.Log(DebugInfo.ColorString("Failed to checklist floor in room " + renovation.Room, Color.red));
                                break;
                            case CollectionToolUIScript.CollectionType.breakable:
                                
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Recounted because the catch block may have removed entries since the first
                // count.
                numProblemAreas = saveState.ProblemAreas.Count;
                // One priority per card, in the order cards are added: 0 collect, 1 in progress, 2
                // not started, 3 completed.
                List<int> cardPriority = new List<int>();

                // Each problem area stores room in x, set in y and type in z. The sign of z is
                // dropped when matching, so it can carry the completion test used below.
                foreach (Vector4 problemArea in saveState.ProblemAreas)
                {
                    int found = renovations.FindIndex(x => x.Room == (int)problemArea.x && x.Set == (int)problemArea.y && x.Type == (int)Mathf.Abs(problemArea.z));
                    // requiredUnlocked is parallel to renovations, so the same index gives this
                    // job's required ID, which selects its tech-tree icon.
                    string requiredID = requiredUnlocked[found];
                    // A fresh instance of the UI/ChecklistCard prefab. SetParent with false later
                    // keeps its local position, rotation and scale under the panel.
                    GameObject card = Instantiate(Resources.Load<GameObject>("UI/ChecklistCard"), Vector3.zero, Quaternion.identity);
                    Sprite sprite = null;
                    string roomName = string.Empty;
                    ManagerScript.S.GetTechTreeIcons(requiredID, out sprite);
                    card.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
                    // Returns the job's status: an index into ManagerScript.S.Renovations when in
                    // progress, -1 when it is the consulted job, and -2 when neither. It also
                    // appends the card's priority, outputs the room name, and raises hasProblems
                    // when the job is active.
                    int foundRenovation = AssignInitialCardPriority(cardPriority, saveState, found, out roomName, ref hasProblems);
                    // A problem area card shows as complete only when the job is renovated, is
                    // neither in progress nor consulted, and its z is zero or negative.
                    card.GetComponent<ChecklistCardScript>().Setup(renovations[found].Room, renovations[found].Set, renovations[found].Type, (int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y, roomName, complete: (renovations[found].Renovated && foundRenovation == -2 && problemArea.z <= 0f), index: foundRenovation, false);
                    card.transform.SetParent(problemAreaContentPanel.transform, false);

                    if (renovations[found].Renovated)
                    {
                        numProblemAreasDone++;
                    }

                    // The copy and its save index are added in card order, which SortChecklist
                    // relies on to swap them in step with the cards.
                    problemAreas.Add(new Renovation(renovations[found]));
                    problemAreasIndex.Add(found);
                    checklisted[found] = true;
                    numPossibleRenovations++;
                }

                // Reorders the problem area cards and both lists by the priorities gathered above.
                SortChecklist(cardPriority, "Problem Area");

                if (cardPriority.Count > 0)
                {
                    hasProblems = true;
                }

                cardPriority.Clear();

                // Same steps as problem areas, except that completion ignores z and the total is
                // counted here, one per entry.
                foreach (Vector4 improvement in saveState.NeedsImprovements)
                {
                    int found = renovations.FindIndex(x => x.Room == (int)improvement.x && x.Set == (int)improvement.y && x.Type == (int)Mathf.Abs(improvement.z));
                    string requiredID = requiredUnlocked[found];
                    GameObject card = Instantiate(Resources.Load<GameObject>("UI/ChecklistCard"), Vector3.zero, Quaternion.identity);
                    Sprite sprite = null;
                    string roomName = string.Empty;
                    ManagerScript.S.GetTechTreeIcons(requiredID, out sprite);
                    card.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
                    int foundRenovation = AssignInitialCardPriority(cardPriority, saveState, found, out roomName, ref hasNeedsImprovement);
                    card.GetComponent<ChecklistCardScript>().Setup(renovations[found].Room, renovations[found].Set, renovations[found].Type, (int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y, roomName, complete: (renovations[found].Renovated && foundRenovation == -2), index: foundRenovation, false);
                    card.transform.SetParent(needsImprovementContentPanel.transform, false);

                    if (renovations[found].Renovated)
                    {
                        numNeedsImprovementsDone++;
                    }

                    needsImprovements.Add(new Renovation(renovations[found]));
                    needsImprovementsIndex.Add(found);
                    checklisted[found] = true;
                    numNeedsImprovements++;
                }

                SortChecklist(cardPriority, "Needs Improvement");

                if (cardPriority.Count > 0)
                {
                    hasNeedsImprovement = true;
                }

                cardPriority.Clear();

                List<int> extraJobsCardPriority = new List<int>();

                // Every renovation not yet checklisted that has a required ID becomes a staging
                // card if the ID starts with SCL or SCO, and an extra job card otherwise.
                for (int i = 0; i < renovations.Count; i++)
                {
                    string requiredUnlockedFound = requiredUnlocked[i];

                    // Skips renovations with no resolved required ID and those already on a
                    // problem area or needs improvement card.
                    if (requiredUnlockedFound == string.Empty || checklisted[i])
                    {
                        continue;
                    }

                    numPossibleRenovations++;
                    GameObject card = Instantiate(Resources.Load<GameObject>("UI/ChecklistCard"), Vector3.zero, Quaternion.identity);
                    Sprite sprite = null;
                    string roomName = string.Empty;
                    int renovationStatus = 0;

                    if (requiredUnlockedFound.Substring(0, 3) == "SCL" || requiredUnlockedFound.Substring(0, 3) == "SCO")
                    {
                        renovationStatus = AssignInitialCardPriority(cardPriority, saveState, i, out roomName, ref hasStaging);
                        // Staging cards use one fixed staging icon from Resources instead of a
                        // tech-tree icon.
                        card.transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_staging2");
                        card.transform.SetParent(stagingContentPanel.transform, false);
                        numStaging++;

                        if (renovations[i].Renovated)
                        {
                            numStagingDone++;
                        }

                        staging.Add(new Renovation(renovations[i]));
                        stagingIndex.Add(i);
                    }
                    else
                    {
                        // Extra jobs collect priorities in their own list because cardPriority is
                        // already collecting staging priorities in this same loop.
                        renovationStatus = AssignInitialCardPriority(extraJobsCardPriority, saveState, i, out roomName, ref hasExtraJobs); ;
                        ManagerScript.S.GetTechTreeIcons(requiredUnlockedFound, out sprite);
                        card.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
                        card.transform.SetParent(extraJobsContentPanel.transform, false);
                        extraJobs.Add(new Renovation(renovations[i]));
                        extraJobsIndex.Add(i);

                        // Only jobs in progress or consulted (status above -2) count toward
                        // numExtraJobs. Renovated jobs among the rest count as done.
                        if (renovationStatus > -2)
                        {
                            numExtraJobs++;
                            extraJobsVisible.Add(false);
                        }
                        else
                        {
                            if (renovations[i].Renovated)
                            {
                                numExtraJobsDone++;
                            }

                            extraJobsVisible.Add(false);
                        }
                    }

                    // The card learns its status and whether it is staging. It is marked complete
                    // when renovated and neither in progress nor consulted.
                    card.GetComponent<ChecklistCardScript>().Setup(renovations[i].Room, renovations[i].Set, renovations[i].Type, (int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y, roomName, complete: (renovations[i].Renovated && renovationStatus == -2), index: renovationStatus, isStaging: requiredUnlockedFound.Substring(0, 3) == "SCL" || requiredUnlockedFound.Substring(0, 3) == "SCO");
                }

                // Staging and extra jobs are sorted only after the loop, since their cards were
                // added interleaved.
                SortChecklist(cardPriority, "Staging");

                if (cardPriority.Count > 0)
                {
                    hasStaging = true;
                }

                SortChecklist(extraJobsCardPriority, "Extra Job");

                // Deactivates extra job cards by position after sorting. This includes collect and
                // in-progress cards that SwapChildren had just activated.
                for (int i = 0; i < extraJobsContentPanel.transform.childCount - 1; i++)
                {
                    extraJobsContentPanel.transform.GetChild(i).gameObject.SetActive(false);
                }

                if (extraJobsCardPriority.Count > 0)
                {
                    hasExtraJobs = false;
                }

                // Summary cards are added after sorting, so each stays the final child of its
                // panel. The refresh loops rely on this when they stop at childCount - 1.
                problemAreasCompletedCard = Instantiate(Resources.Load<GameObject>("UI/CompletedChecklistCard"), problemAreaContentPanel.transform);
                needsImprovementCompletedCard = Instantiate(Resources.Load<GameObject>("UI/CompletedChecklistCard"), needsImprovementContentPanel.transform);
                stagingCompletedCard = Instantiate(Resources.Load<GameObject>("UI/CompletedChecklistCard"), stagingContentPanel.transform);
                extraJobsCompletedCard = Instantiate(Resources.Load<GameObject>("UI/CompletedChecklistCard"), extraJobsContentPanel.transform);
                // Clicking a summary card toggles its section (0 problem areas, 1 needs
                // improvement, 2 staging, 3 extra jobs) and plays a click sound.
                problemAreasCompletedCard.GetComponent<Button>().onClick.AddListener(() => { CollapseUncollapse(0); AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON); });
                needsImprovementCompletedCard.GetComponent<Button>().onClick.AddListener(() => { CollapseUncollapse(1); AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON); });
                stagingCompletedCard.GetComponent<Button>().onClick.AddListener(() => { CollapseUncollapse(2); AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON); });
                extraJobsCompletedCard.GetComponent<Button>().onClick.AddListener(() => { CollapseUncollapse(3); AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON); });
                
                // First auto layout from the cards just built. The collapsed argument is ignored
                // for section -2.
                CollapseUncollapse(-2, false);

                Debug.Log(DebugInfo.ColorString("!! Setup first time call CollapseUncollapse: -2", Color.magenta));
            }
            else
            {
                // Refresh: the cards already exist, so each is re-evaluated in place. Totals other
                // than numExtraJobs are kept from the first build.
                numProblemAreasDone = 0;
                numNeedsImprovementsDone = 0;
                numStagingDone = 0;
                numExtraJobs = 0;
                numExtraJobsDone = 0;

                List<int> cardPriority = new List<int>();

                // Stops before the last child, the summary card. Index i addresses the card,
                // problemAreas and problemAreasIndex together, which holds because SwapChildren
                // swaps all three at once.
                for (int i = 0; i < problemAreaContentPanel.transform.childCount - 1; i++)
                {
                    Vector4 problemArea = saveState.ProblemAreas.Find(x => (int)x.x == problemAreas[i].Room && (int)x.y == problemAreas[i].Set && (int)Mathf.Abs(x.z) == problemAreas[i].Type);
                    Transform child = problemAreaContentPanel.transform.GetChild(i);
                    // Looks the job up among renovations in progress for this neighbourhood,
                    // house, room, set and type. A -1 result becomes -2 unless the job is the
                    // consulted one, giving the same status codes as AssignInitialCardPriority.
                    int foundReno = ManagerScript.S.Renovations.FindIndex(delegate (RenovationInProgress x) { if (x.Neighborhood == (int)saveState.HouseOwned.x && x.House == (int)saveState.HouseOwned.y && x.Room == problemAreas[i].Room && x.Set == problemAreas[i].Set) { return x.Type == problemAreas[i].Type; } else { return false; } });

                    if (foundReno == -1 && (ManagerScript.S.ConsultedRenovation.Neighborhood != (int)saveState.HouseOwned.x || ManagerScript.S.ConsultedRenovation.House != (int)saveState.HouseOwned.y || ManagerScript.S.ConsultedRenovation.Room != problemAreas[i].Room || ManagerScript.S.ConsultedRenovation.Set != problemAreas[i].Set || ManagerScript.S.ConsultedRenovation.Type != problemAreas[i].Type))
                    {
                        foundReno = -2;
                    }
                    else
                    {
                        problemAreasSectionCollapsed = false;
                    }

                    // Reads the Renovated flag from the live save entry through the stored index,
                    // not from the copy in problemAreas.
                    Renovation renovation = saveState.Renovations[problemAreasIndex[i]];
                    ReassignCardPriority(cardPriority, foundReno, renovation.Renovated);
                    // Same completion rule as the first build, including the test on z.
                    child.GetComponent<ChecklistCardScript>().UpdateRenovation(foundReno, complete: (renovation.Renovated && foundReno == -2 && problemArea.z <= 0f));

                    if (renovation.Renovated)
                    {
                        numProblemAreasDone++;
                    }
                }

                // Re-sorts with the fresh priorities, moving the card, list entry and index for
                // each position together.
                SortChecklist(cardPriority, "Problem Area");

                cardPriority.Clear();

                // Same refresh as problem areas, but completion does not depend on z.
                for (int i = 0; i < needsImprovementContentPanel.transform.childCount - 1; i++) // Loop through all children
                {
                    Transform child = needsImprovementContentPanel.transform.GetChild(i); // Get the child on the content panel
                    int foundReno = ManagerScript.S.Renovations.FindIndex(delegate (RenovationInProgress x) { if (x.Neighborhood == (int)saveState.HouseOwned.x && x.House == (int)saveState.HouseOwned.y && x.Room == needsImprovements[i].Room && x.Set == needsImprovements[i].Set) { return x.Type == needsImprovements[i].Type; } else { return false; } });

                    if (foundReno == -1 && (ManagerScript.S.ConsultedRenovation.Neighborhood != (int)saveState.HouseOwned.x || ManagerScript.S.ConsultedRenovation.House != (int)saveState.HouseOwned.y || ManagerScript.S.ConsultedRenovation.Room != needsImprovements[i].Room || ManagerScript.S.ConsultedRenovation.Set != needsImprovements[i].Set || ManagerScript.S.ConsultedRenovation.Type != needsImprovements[i].Type)) // If the comp isn't in the ManagerScript.Renovations
                    {
                        foundReno = -2;
                    }
                    else
                    {
                        needsImprovementCollapsed = false;
                    }

                    // Live Renovated flag, read through the stored save index.
                    Renovation renovation = saveState.Renovations[needsImprovementsIndex[i]];
                    ReassignCardPriority(cardPriority, foundReno, renovation.Renovated);
                    child.GetComponent<ChecklistCardScript>().UpdateRenovation(foundReno, complete: (renovation.Renovated && foundReno == -2));

                    if (renovation.Renovated)
                    {
                        numNeedsImprovementsDone++;
                    }
                }

                SortChecklist(cardPriority, "Needs Improvement");

                cardPriority.Clear();

                // Same refresh for staging cards.
                for (int i = 0; i < stagingContentPanel.transform.childCount - 1; i++) // Loop through all children
                {
                    Transform child = stagingContentPanel.transform.GetChild(i); // Get the child on the content panel
                    int foundReno = ManagerScript.S.Renovations.FindIndex(delegate (RenovationInProgress x) { if (x.Neighborhood == (int)saveState.HouseOwned.x && x.House == (int)saveState.HouseOwned.y && x.Room == staging[i].Room && x.Set == staging[i].Set) { return x.Type == staging[i].Type; } else { return false; } });

                    if (foundReno == -1 && (ManagerScript.S.ConsultedRenovation.Neighborhood != (int)saveState.HouseOwned.x || ManagerScript.S.ConsultedRenovation.House != (int)saveState.HouseOwned.y || ManagerScript.S.ConsultedRenovation.Room != staging[i].Room || ManagerScript.S.ConsultedRenovation.Set != staging[i].Set || ManagerScript.S.ConsultedRenovation.Type != staging[i].Type)) // If the comp isn't in the ManagerScript.Renovations
                    {
                        foundReno = -2;
                    }
                    else
                    {
                        stagingCollapsed = false;
                    }

                    Renovation renovation = saveState.Renovations[stagingIndex[i]];
                    ReassignCardPriority(cardPriority, foundReno, renovation.Renovated);
                    child.GetComponent<ChecklistCardScript>().UpdateRenovation(foundReno, complete: (renovation.Renovated && foundReno == -2));

                    if (renovation.Renovated)
                    {
                        numStagingDone++;
                    }
                }

                SortChecklist(cardPriority, "Staging");

                cardPriority.Clear();

                // An extra job card is shown only when its room has no room type (-1), or a room
                // type with no linked rooms, and the job is in progress or consulted. Every other
                // card is hidden and, if renovated, counts toward numExtraJobsDone.
                for (int i = 0; i < extraJobsContentPanel.transform.childCount - 1; i++) // Loop through all children
                {
                    Transform child = extraJobsContentPanel.transform.GetChild(i); // Get the child on the content panel
                    int foundReno = ManagerScript.S.Renovations.FindIndex(delegate (RenovationInProgress x) { if (x.Neighborhood == (int)saveState.HouseOwned.x && x.House == (int)saveState.HouseOwned.y && x.Room == extraJobs[i].Room && x.Set == extraJobs[i].Set) { return x.Type == extraJobs[i].Type; } else { return false; } });

                    // Unlike the other sections, a consulted extra job keeps -1 here, and its
                    // section flag is left unchanged.
                    if (foundReno == -1) // If the comp isn't in the ManagerScript.Renovations
                    {
                        if (ManagerScript.S.ConsultedRenovation.Neighborhood != (int)saveState.HouseOwned.x || ManagerScript.S.ConsultedRenovation.House != (int)saveState.HouseOwned.y || ManagerScript.S.ConsultedRenovation.Room != extraJobs[i].Room || ManagerScript.S.ConsultedRenovation.Set != extraJobs[i].Set || ManagerScript.S.ConsultedRenovation.Type != extraJobs[i].Type)
                        {
                            foundReno = -2;
                        }
                    }

                    Renovation renovation = saveState.Renovations[extraJobsIndex[i]];
                    ReassignCardPriority(cardPriority, foundReno, renovation.Renovated);
                    child.GetComponent<ChecklistCardScript>().UpdateRenovation(foundReno, complete: (renovation.Renovated && foundReno == -2));
                    // Room type index from the template. -1 means the room has no room type, and
                    // the next test then skips the RoomTypes lookup.
                    int roomTypeIndexInTemplate = template.Rooms[renovation.Room].RoomTypeIndex;

                    if ((roomTypeIndexInTemplate == -1 || template.RoomTypes[roomTypeIndexInTemplate].LinkedToRoom.Count == 0) && foundReno > -2)
                    {
                        numExtraJobs++;
                        // extraJobsVisible is indexed by card position, the same i used for
                        // extraJobs.
                        extraJobsVisible[i] = true;

                        // A collapsed section keeps its cards hidden; they are shown once the
                        // section opens.
                        if (!extraJobsCollapsed)
                        {
                            child.gameObject.SetActive(true);
                        }

                        continue;
                    }

                    if (renovation.Renovated)
                    {
                        numExtraJobsDone++;
                    }

                    child.gameObject.SetActive(false);
                }

                SortChecklist(cardPriority, "Extra Job");
                // Closes extra jobs when no descendant of its panel is active.
                extraJobsCollapsed = !HasActiveJobs(extraJobsContentPanel) ? true : false;
            }

            // The section root three levels up holds Background/Num, which is set to done/total.
            // For example, 2 of 5 problem areas shows 2/5 and fills the bar to 0.4.
            problemAreaContentPanel.transform.parent.parent.parent.Find("Background/Num").GetComponent<HFTextUIHelper>().text = numProblemAreasDone + "/" + numProblemAreas;
            problemAreaContentProgressBar.GetComponent<Image>().fillAmount = (float)numProblemAreasDone / (float)numProblemAreas;
            needsImprovementContentPanel.transform.parent.parent.parent.Find("Background/Num").GetComponent<HFTextUIHelper>().text = numNeedsImprovementsDone + "/" + numNeedsImprovements;
            needsImprovementContentProgressBar.GetComponent<Image>().fillAmount = (float)numNeedsImprovementsDone / (float)numNeedsImprovements;
            stagingContentPanel.transform.parent.parent.parent.Find("Background/Num").GetComponent<HFTextUIHelper>().text = numStagingDone + "/" + numStaging;
            stagingContentProgressBar.GetComponent<Image>().fillAmount = (float)numStagingDone / (float)numStaging;
            // Height = 4 × 140 for headers + 450 per open section; with two open that is 560 + 900
            // = 1460. It uses the flags as they stand before the star checks below.
            checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, headerHight * 4f + panelHeight * ((problemAreasSectionCollapsed ? 0 : 1) + (needsImprovementCollapsed ? 0 : 1) + (stagingCollapsed ? 0 : 1) + (extraJobsCollapsed ? 0 : 1)));
            // The extra jobs body is 450 tall when open and 0 when closed.
            extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, panelHeight * (extraJobsCollapsed ? 0 : 1));

            // Summary cards show the number of renovated jobs in each section.
            problemAreasCompletedCard.transform.Find("Status").GetComponent<HFTextUIHelper>().text = numProblemAreasDone + " jobs";
            needsImprovementCompletedCard.transform.Find("Status").GetComponent<HFTextUIHelper>().text = numNeedsImprovementsDone + " jobs";
            stagingCompletedCard.transform.Find("Status").GetComponent<HFTextUIHelper>().text = numStagingDone + " jobs";
            extraJobsCompletedCard.transform.Find("Status").GetComponent<HFTextUIHelper>().text = numExtraJobsDone + " jobs";

            // A section with no jobs also passes this test (0 == 0) and earns its star. Missions
            // are checked only on refresh calls, not on the first build for a house.
            if (numProblemAreasDone == numProblemAreas)
            {
                stars++;
                problemAreaStar.SetActive(true);
                problemAreaCollapseImageToggle.SetCheckMarkOn(true);

                if (gotCurrentHouse)
                {
                    ManagerScript.S.MissionManagerCheckMissionProgress(MissionManager.Triggers.clearProblems);
                }

                // A finished section may still show collect cards, so its title keeps its colour
                // while any descendant of the panel is active.
                hasProblems = HasActiveJobs(problemAreaContentPanel);
                problemAreasSectionCollapsed = true;
            }
            else
            {
                hasProblems = true;
                problemAreaStar.SetActive(false);
                Debug.Log(DebugInfo.ColorString("Collapse prob!!", Color.magenta));
                problemAreasSectionCollapsed = false;
            }

            // Same star and mission handling for needs improvement.
            if (numNeedsImprovementsDone == numNeedsImprovements)
            {
                stars++;
                needsImprovementCollapseImageToggle.SetCheckMarkOn(true);
                needsImprovementStar.SetActive(true);

                if (gotCurrentHouse)
                {
                    ManagerScript.S.MissionManagerCheckMissionProgress(MissionManager.Triggers.clearNeedsImprovements);
                }
                
                hasNeedsImprovement = HasActiveJobs(needsImprovementContentPanel);
                needsImprovementCollapsed = true;
            }
            else
            {
                needsImprovementStar.SetActive(false);

                // Needs improvement opens only when problem areas left nothing to act on.
                if (!hasProblems)
                {
                    Debug.Log(DebugInfo.ColorString("Collapse needs!!", Color.magenta));
                    needsImprovementCollapsed = false;
                }

                hasNeedsImprovement = true;
            }

            // Same star and mission handling for staging; its collapse flag is left for the auto
            // rules below.
            if (numStagingDone == numStaging)
            {
                stars++;
                stagingCollapseImageToggle.SetCheckMarkOn(true);
                stagingStar.SetActive(true);

                if (gotCurrentHouse)
                {
                    ManagerScript.S.MissionManagerCheckMissionProgress(MissionManager.Triggers.clearStaging);
                }

                hasStaging = HasActiveJobs(stagingContentPanel);
            }
            else
            {
                stagingStar.SetActive(false);
                hasStaging = true;
            }

            Debug.Log(DebugInfo.ColorString("!! Setup second time call CollapseUncollapse: !", Color.magenta));

            // Recomputes all four collapse flags from the panels' contents, replacing the flags
            // set above. If an animation is still running, the call returns at once, those flags
            // remain and no layout is applied.
            CollapseUncollapse(-2);

            // Award 3-star renovation
            if (stars == 3 && numExtraJobs == extraJobsVisible.Count)
            {
                // Besides three stars, the achievement needs numExtraJobs to equal the number of
                // extra jobs, meaning every extra job was counted as in progress or consulted by
                // the last pass.
                ManagerScript.S.AchievementManagerCheckAchievements("FREN0", 0, string.Empty);
            }

            // Shows each earned star and plays its effect once. HouseStars holds the highest index
            // whose effect has played. With no key, star 0 plays and stores 0. On the next call
            // star 0 is skipped (0 < 0 is false), while a newly earned star 1 plays and stores 1.
            for (int i = 0; i < filledStars.Length; i++)
            {
                if (i < stars)
                {
                    filledStars[i].SetActive(true);
                    // The same index is switched on ManagerUIScript.S.Stars, so both star rows
                    // show the same count.
                    ManagerUIScript.S.Stars[i].SetActive(true);

                    if (!PlayerPrefs.HasKey("HouseStars") || PlayerPrefs.GetInt("HouseStars") < i)
                    {
                        ManagerUIScript.S.Stars[i].transform.Find("Checklist_Star_VFX").gameObject.SetActive(true);
                        PlayerPrefs.SetInt("HouseStars", i);
                    }
                    else
                    {
                        ManagerUIScript.S.Stars[i].transform.Find("Checklist_Star_VFX").gameObject.SetActive(false);
                    }
                }
                else
                {
                    filledStars[i].SetActive(false);
                    ManagerUIScript.S.Stars[i].SetActive(false);
                }
            }

            // A section keeps its own colour while it still has something to act on, and otherwise
            // turns completedColor.
            problemTitleBackground.color = hasProblems ? problemAreaColor : completedColor;
            needsImproveTitleBackground.color = hasNeedsImprovement ? needsImproveColor : completedColor;
            stagingTitleBackground.color = hasStaging ? stagingColor : completedColor;

            // The extra jobs header toggle is hidden entirely when its panel has no active
            // descendants.
            if (HasActiveJobs(extraJobsContentPanel))
            {
                extraJobsCollapseImageToggle.transform.gameObject.SetActive(true);
                extraJobsTitleBackground.color = extraJobsColor;
            }
            else
            {
                extraJobsCollapseImageToggle.transform.gameObject.SetActive(false);
                extraJobsTitleBackground.color = completedColor;
            }

            gotCurrentHouse = true;
        }

        // Runs even with no owned house. It zeroes the panels' x offsets, then plays the appear
        // animation with a callback that calls SetScrollPosition(true) on the parent's
        // ChecklistCardsMenuUIScript.
        SetCardsForward();
        checklistPanelAnimObject.PlayObjectAppearAnim(delegate { checklistPanelAnimObject.transform.parent.gameObject.GetComponent<ChecklistCardsMenuUIScript>().SetScrollPosition(true); }, .1f);
    }

    /// <summary>
    /// Works out a renovation's room name and status for the first build, appends its card
    /// priority, and raises the caller's section flag when the job is active. found indexes
    /// renovations and requiredUnlocked alike.
    /// </summary>
    private int AssignInitialCardPriority(List<int> cardPriority, SaveState saveState, int found, out string roomName, ref bool renovating)
    {
        // Room 0 is the exterior, named through GameTextManager with Exterior as the fallback.
        // Room n uses RoomTypes[n - 1].
        if (renovations[found].Room == 0)
        {
            roomName = GameTextManager._instance.GetText("exterior", GameTextManager.GameTextType.game, "Exterior");
        }
        else
        {
            roomName = template.RoomTypes[renovations[found].Room - 1].RoomDisplayName;
        }

        int foundReno = ManagerScript.S.Renovations.FindIndex(delegate (RenovationInProgress x) { if (x.Neighborhood == (int)saveState.HouseOwned.x && x.House == (int)saveState.HouseOwned.y && x.Room == renovations[found].Room && x.Set == renovations[found].Set) { return x.Type == renovations[found].Type; } else { return false; } });

        // A FindIndex result of -1 means not in progress. It stays -1 only when the job matches
        // the consulted renovation on all five fields, and otherwise becomes -2.
        if (foundReno == -1)
        {
            if (ManagerScript.S.ConsultedRenovation.Neighborhood != (int)saveState.HouseOwned.x || ManagerScript.S.ConsultedRenovation.House != (int)saveState.HouseOwned.y || ManagerScript.S.ConsultedRenovation.Room != renovations[found].Room || ManagerScript.S.ConsultedRenovation.Set != renovations[found].Set || ManagerScript.S.ConsultedRenovation.Type != renovations[found].Type)
            {
                foundReno = -2;
            }
        }

        // The flag is only ever raised here, never cleared, so it ends true if any job in the
        // section was in progress or consulted.
        if (foundReno > -2)
        {
            renovating = true;
        }
        else if (!renovating)
        {
            renovating = false;
        }

        ReassignCardPriority(cardPriority, foundReno, renovations[found].Renovated);

        return foundReno;
    }

    /// <summary>
    /// Appends one priority from a status code. An in-progress job (index 0 or more) whose deadline
    /// has passed and whose HadEvents entry is not 1 gives 0 (collect). For example, deadline 100
    /// with CurrentTime 120 and HadEvents 0 gives 0; otherwise it gives 1. A consulted job (-1)
    /// applies the same test to the consulted fields. -2 gives 2 if not renovated and 3 if
    /// renovated.
    /// </summary>
    private void ReassignCardPriority(List<int> cardPriority, int foundReno, bool renovated)
    {
        if (foundReno > -2)
        {
            if (foundReno > -1) // If the comp is in the ManagerScript.Renovations
            {
                if (ManagerScript.S.HadEvents[foundReno] != 1 && ManagerScript.S.Deadlines[foundReno] < ManagerScript.S.CurrentTime)
                {
                    cardPriority.Add(0);
                }
                else
                {
                    cardPriority.Add(1);
                }
            }
            else // If the comp is consulted
            {
                if (ManagerScript.S.ConsultedHadEvent != 1 && ManagerScript.S.ConsultedDeadline < ManagerScript.S.CurrentTime)
                {
                    cardPriority.Add(0);
                }
                else
                {
                    cardPriority.Add(1);
                }
            }
        }
        else
        {
            if (!renovated)
            {
                cardPriority.Add(2);
            }
            else
            {
                cardPriority.Add(3);
            }
        }
    }

    /// <summary>
    /// Runs SwapChildren over the cards in order, with three shared counters marking the next slot
    /// for collect, in-progress and not-started cards. The type string picks the panel and lists,
    /// and any other string does nothing. With priorities [2, 0], the not-started card stays at 0
    /// and moves its counter to 1; the collect card then swaps with slot 0, giving [collect, not
    /// started].
    /// </summary>
    private void SortChecklist(List<int> cardPriority, string type)
    {
        int lastCollectPriorityIndex = 0;
        int lastRenovatingPriorityIndex = 0;
        int lastIncompletePriorityIndex = 0;

        for (int i = 0; i < cardPriority.Count; i++)
        {
            int priority = cardPriority[i];

            switch (type)
            {
                case "Problem Area":
                    SwapChildren(problemAreaContentPanel, priority, i, problemAreas, problemAreasIndex, ref lastCollectPriorityIndex, ref lastRenovatingPriorityIndex, ref lastIncompletePriorityIndex);
                    break;
                case "Needs Improvement":
                    SwapChildren(needsImprovementContentPanel, priority, i, needsImprovements, needsImprovementsIndex, ref lastCollectPriorityIndex, ref lastRenovatingPriorityIndex, ref lastIncompletePriorityIndex);
                    break;
                case "Staging":
                    SwapChildren(stagingContentPanel, priority, i, staging, stagingIndex, ref lastCollectPriorityIndex, ref lastRenovatingPriorityIndex, ref lastIncompletePriorityIndex);
                    break;
                case "Extra Job":
                    SwapChildren(extraJobsContentPanel, priority, i, extraJobs, extraJobsIndex, ref lastCollectPriorityIndex, ref lastRenovatingPriorityIndex, ref lastIncompletePriorityIndex, true);
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the card at i into the slot its priority counter names, and swaps the Renovation and
    /// index entries at the same two positions so cards and lists stay aligned. A collect card
    /// advances all three counters, an in-progress card the last two, and a not-started card only
    /// its own. Completed cards (3) are hidden but not moved, and not-started extra jobs are hidden
    /// too.
    /// </summary>
    private void SwapChildren(GameObject contentPanel, int priority, int i, List<Renovation> renovationList, List<int> indexList, ref int lastCollectPriorityIndex, ref int lastRenovatingPriorityIndex, ref int lastIncompletePriorityIndex, bool extraJobs = false)
    {
        int tempInt = 0;
        Renovation tempRenovation = null;
        // Taken before any move, so child is still the card that was at i.
        Transform child = contentPanel.transform.GetChild(i);
        
        switch (priority)
        {
            // CASE FOR COLLECT CARD
            case 0:
                {
                    // Together with the next line this is a swap: with children A B C D, moving A
                    // to 3 gives B C D A, and then moving D to 0 gives D B C A.
                    contentPanel.transform.GetChild(lastCollectPriorityIndex).SetSiblingIndex(i);
                    child.SetSiblingIndex(lastCollectPriorityIndex);
                    // Copies the entry at the target slot before overwriting it, so the swap loses
                    // nothing.
                    tempRenovation = new Renovation(renovationList[lastCollectPriorityIndex]);
                    renovationList[lastCollectPriorityIndex] = renovationList[i];
                    renovationList[i] = tempRenovation;
                    tempInt = indexList[lastCollectPriorityIndex];
                    indexList[lastCollectPriorityIndex] = indexList[i];
                    indexList[i] = tempInt;
                    lastCollectPriorityIndex++;
                    lastRenovatingPriorityIndex++;
                    lastIncompletePriorityIndex++;
                    child.gameObject.SetActive(true); //Re-activate the Collect Card if its invisible
                }
                break;
            // CASE FOR IN PROCESS CARD
            case 1:
                {
                    contentPanel.transform.GetChild(lastRenovatingPriorityIndex).SetSiblingIndex(i);
                    child.SetSiblingIndex(lastRenovatingPriorityIndex);
                    tempRenovation = new Renovation(renovationList[lastRenovatingPriorityIndex]);
                    renovationList[lastRenovatingPriorityIndex] = renovationList[i];
                    renovationList[i] = tempRenovation;
                    tempInt = indexList[lastRenovatingPriorityIndex];
                    indexList[lastRenovatingPriorityIndex] = indexList[i];
                    indexList[i] = tempInt;
                    lastRenovatingPriorityIndex++;
                    lastIncompletePriorityIndex++;
                    child.gameObject.SetActive(true); //Re-activate the In Process Card if its invisible
                }
                break;
            // CASE FOR NOT STARTED CARD
            case 2:
                {
                    contentPanel.transform.GetChild(lastIncompletePriorityIndex).SetSiblingIndex(i);
                    child.SetSiblingIndex(lastIncompletePriorityIndex);
                    tempRenovation = new Renovation(renovationList[lastIncompletePriorityIndex]);
                    renovationList[lastIncompletePriorityIndex] = renovationList[i];
                    renovationList[i] = tempRenovation;
                    tempInt = indexList[lastIncompletePriorityIndex];
                    indexList[lastIncompletePriorityIndex] = indexList[i];
                    indexList[i] = tempInt;
                    lastIncompletePriorityIndex++;

                    if (!extraJobs)
                    {
                        child.gameObject.SetActive(true); //Re-activate the Not Started Card if its invisible
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }
                break;
            // CASE FOR COMPLETED CARD
            case 3:
                child.gameObject.SetActive(false); //Deactivate the Completed Card
                break;
        }
    }

    /// <summary>
    /// Plays CLICK_EXTRA_02 for a section that is open and SELECT_CITY_BUTTON for one that is
    /// closed. It only reads the flags and changes nothing, and other section numbers play nothing.
    /// </summary>
    public void PlayCollapseUncollapseSound(int section)
    {
        switch (section)
        {
            // CASE FOR PROBLEM AREAS
            case 0:
                if (!problemAreasSectionCollapsed)
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_EXTRA_02);
                }
                else
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON);
                }
                break;
            // CASE FOR NEEDS IMPROVEMENT
            case 1:
                if (!needsImprovementCollapsed)
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_EXTRA_02);
                }
                else
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON);
                }
                break;
            // CASE FOR STAGING
            case 2:
                if (!stagingCollapsed)
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_EXTRA_02);
                }
                else
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON);
                }
                break;
            // CASE FOR EXTRA JOBS
            case 3:
                if (!extraJobsCollapsed)
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_EXTRA_02);
                }
                else
                {
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_CITY_BUTTON);
                }
                break;
        }
    }

    /// <summary>
    /// Toggles one section: sections 0 to 3 pass the inverse of their current flag. Any other
    /// number passes false, which the -2 case ignores and the -1 case applies to all sections,
    /// opening everything.
    /// </summary>
    public void CollapseUncollapse(int section)
    {
        bool collapsed = false;
        switch (section)
        {
            // CASE FOR PROBLEM AREAS
            case 0:
                collapsed = !problemAreasSectionCollapsed;
                break;
            // CASE FOR NEEDS IMPROVEMENT
            case 1:
                collapsed = !needsImprovementCollapsed;
                break;
            // CASE FOR STAGING
            case 2:
                collapsed = !stagingCollapsed;
                break;
            // CASE FOR EXTRA JOBS
            case 3:
                collapsed = !extraJobsCollapsed;
                break;
        }

        Debug.Log(DebugInfo.ColorString("CollapseUncollapse1 : collapsed " + collapsed + " section: " + section, Color.magenta));
        CollapseUncollapse(section, collapsed);
    }

    /// <summary>
    /// Sets the collapse flags for one section, for all sections (-1) or by rule (-2), then lays
    /// out the panels. The whole call is ignored while an animation runs.
    /// </summary>
    public void CollapseUncollapse(int section, bool collapsed)
    {
        // If this function is already running from another CollapseUncollapse call, exit.
        if (animating)
        {
            return;
        }

        
        Debug.Log(DebugInfo.ColorString("CollapseUncollapse : " + section, Color.magenta));

        // Computed before any flag changes. Having jobs means the panel has any active descendant;
        // in-process means an active card whose IsActive returns true.
        bool problemAreaHasJobs = HasActiveJobs(problemAreaContentPanel);
        bool needsImprovementHasJobs = HasActiveJobs(needsImprovementContentPanel);
        bool needsImprovementInProcess = HasInProcessJobs(needsImprovementContentPanel);
        bool stagingHasJobs = HasActiveJobs(stagingContentPanel);
        bool stagingHasInProcess = HasInProcessJobs(stagingContentPanel);
        bool extraHasInProcess = HasInProcessJobs(extraJobsContentPanel);
        

        // Set's all the collapsed states
        switch (section)
        {
            // CASE FOR AUTO
            case -2:
                {
                    Debug.Log(DebugInfo.ColorString("problemAreaHasJobs : " + problemAreaHasJobs, Color.magenta));
                    Debug.Log(DebugInfo.ColorString("needsImprovementInProcess : " + needsImprovementInProcess, Color.magenta));
                    Debug.Log(DebugInfo.ColorString("stagingHasInProcess : " + stagingHasInProcess, Color.magenta));
                    Debug.Log(DebugInfo.ColorString("extraHasInProcess : " + extraHasInProcess, Color.magenta));

                    // Auto rules: problem areas open when anything there is active. Needs
                    // improvement opens when it has in-process cards, or when it has active
                    // content while problem areas have none (&& binds before ||). Staging opens on
                    // in-process cards, or when it is the first of the three with content.
                    problemAreasSectionCollapsed = !problemAreaHasJobs;

                    if (needsImprovementInProcess || needsImprovementHasJobs && !problemAreaHasJobs)
                    {
                        needsImprovementCollapsed = false;
                    }
                    else
                    {
                        needsImprovementCollapsed = true;
                    }
                    
                    if (stagingHasInProcess || stagingHasJobs && !problemAreaHasJobs && !needsImprovementHasJobs)
                    {
                        stagingCollapsed = false;
                    }
                    else
                    {
                        stagingCollapsed = true;
                    }

                    // Extra jobs open only for in-process cards.
                    extraJobsCollapsed = extraHasInProcess ? false : true;

                    Debug.Log(DebugInfo.ColorString("  : ", Color.magenta));
                    Debug.Log(DebugInfo.ColorString("problemAreaHasJobs : " + problemAreaHasJobs, Color.magenta));
                    Debug.Log(DebugInfo.ColorString("needsImprovementInProcess : " + needsImprovementInProcess, Color.magenta));
                    Debug.Log(DebugInfo.ColorString("stagingHasInProcess : " + stagingHasInProcess, Color.magenta));
                    Debug.Log(DebugInfo.ColorString("extraHasInProcess : " + extraHasInProcess, Color.magenta));
                }
                break;
            // CASE FOR FIRST OPEN
            case -1: 
                // The same flag is applied to all four sections; ConfigureCollapseUnCollapse then
                // uses a fixed layout for this case.
                problemAreasSectionCollapsed = collapsed;
                needsImprovementCollapsed = collapsed;
                stagingCollapsed = collapsed;
                extraJobsCollapsed = collapsed;
                break;
            // CASE FOR PROBLEM AREAS
            case 0:
                // A requested open is overridden to closed when the panel has nothing active to
                // show. Extra jobs use in-process cards for this test instead.
                problemAreasSectionCollapsed = collapsed;

                // Check that problem areas has jobs to collapse
                if (!problemAreaHasJobs)
                {
                    problemAreasSectionCollapsed = true;
                }

                break;
            // CASE FOR NEEDS IMPROVEMENT
            case 1:
                needsImprovementCollapsed = collapsed;

                // Check that needs improvement has jobs to collapse
                if (!needsImprovementHasJobs)
                {
                    needsImprovementCollapsed = true;
                }

                break;
            // CASE FOR STAGING
            case 2:
                stagingCollapsed = collapsed;

                // Check that staging has jobs to collapse
                if (!stagingHasJobs)
                {
                    stagingCollapsed = true;
                }

                break;
            // CASE FOR EXTRA JOBS
            case 3:
                extraJobsCollapsed = collapsed;

                // Check that extra jobs has jobs to collapse
                if (!extraHasInProcess)
                {
                    extraJobsCollapsed = true;
                }

                break;
        }

        // The section number is passed on so that -1 can select the fixed layout.
        ConfigureCollapseUnCollapse(section);
    }

    /// <summary>
    /// Applies the flags to the layout. ContentSizeFitter is disabled on closed panels so it does
    /// not drive their height while this code sets sizeDelta.
    /// </summary>
    private void ConfigureCollapseUnCollapse(int section)
    {
        problemAreaContentPanel.GetComponent<ContentSizeFitter>().enabled = !problemAreasSectionCollapsed;
        needsImprovementContentPanel.GetComponent<ContentSizeFitter>().enabled = !needsImprovementCollapsed;
        stagingContentPanel.GetComponent<ContentSizeFitter>().enabled = !stagingCollapsed;
        extraJobsContentPanel.GetComponent<ContentSizeFitter>().enabled = !extraJobsCollapsed;

        // -1 lays everything out at once, with problem areas one panel tall whatever its flag.
        // With every section open, needs improvement sits at y -590, staging at -(280 + 900) =
        // -1180 and extra jobs at -(420 + 1350) = -1770.
        if (section == -1)
        {
            checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, headerHight * 4f + panelHeight * (1 + (needsImprovementCollapsed ? 0 : 1) + (stagingCollapsed ? 0 : 1) + (extraJobsCollapsed ? 0 : 1)));
            needsImprovementContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -headerHight - panelHeight * 1f);
            stagingContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 2f) - panelHeight * (1 + (needsImprovementCollapsed ? 0 : 1)));
            extraJobsContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 3f) - panelHeight * (1 + (needsImprovementCollapsed ? 0 : 1) + (stagingCollapsed ? 0 : 1)));
            problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * 1);
            needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * (needsImprovementCollapsed ? 0 : 1));
            stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * (stagingCollapsed ? 0 : 1));
            extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * (extraJobsCollapsed ? 0 : 1));
        }
        else if (gameObject.activeSelf)
        {
            // StartCoroutine needs an active object. When the object is inactive, QuickCollapse
            // applies the final sizes at once instead.
            StartCoroutine(CollapseAnim((problemAreasSectionCollapsed ? 0 : 1), (needsImprovementCollapsed ? 0 : 1), (stagingCollapsed ? 0 : 1), (extraJobsCollapsed ? 0 : 1)));
        }
        else
        {
            QuickCollapse((problemAreasSectionCollapsed ? 0 : 1), (needsImprovementCollapsed ? 0 : 1), (stagingCollapsed ? 0 : 1), (extraJobsCollapsed ? 0 : 1));
        }

        // Header images follow the new flags immediately, even while the animation is still
        // running.
        problemAreaCollapseImageToggle.ToggleImage(problemAreasSectionCollapsed);
        needsImprovementCollapseImageToggle.ToggleImage(needsImprovementCollapsed);
        stagingCollapseImageToggle.ToggleImage(stagingCollapsed);
        extraJobsCollapseImageToggle.ToggleImage(extraJobsCollapsed);
    }

    /// <summary>
    /// Each frame advances timer and lerps every section not yet at its target from its starting
    /// height toward 0 or panelHeight. Lerp clamps the factor at 1, so each section reaches its
    /// target, and the loop ends on a frame where none moved. Each frame the sections are stacked
    /// under one another by their current heights. After the loop every size and position is set to
    /// its exact value before animating is cleared.
    /// </summary>
    private IEnumerator CollapseAnim(float problemAreaSize, float needsImprovementSize, float stagingSize, float extraJobsSize)
    {
        animating = true;
        bool done = false;
        // Start and current heights begin equal. The start value is the fixed lerp origin, and the
        // current value is the one that moves.
        float startingAreaCurrentHeight = problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float startingNeedsImprovmentHeight = needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float startingStagingHeight = stagingContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float startingExtraJobsHeight = extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float problemAreaCurrentHeight = problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float needsImprovementCurrentHeight = needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float stagingCurrentHeight = stagingContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float extraJobsCurrentHeight = extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta.y;
        float timer = 0;

        while (!done)
        {
            // With collapseSpeed 3 at 60 frames per second, timer rises by 0.05 per frame and
            // reaches 1 after 20 frames.
            timer += Time.deltaTime * collapseSpeed;
            // Stays true only if no section needed to move this frame.
            done = true;
            
            if (!problemAreasSectionCollapsed)
            {
                // An opening section moves only while it is below its target. Example: opening
                // from 0 with timer 0.5 gives 225.
                if (problemAreaCurrentHeight < panelHeight * problemAreaSize)
                {
                    problemAreaCurrentHeight = Mathf.Lerp(startingAreaCurrentHeight, panelHeight * problemAreaSize, timer);
                    problemAreaBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, Mathf.Lerp(0, panelHeight, timer));
                    problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, problemAreaCurrentHeight);
                    done = false;
                }
            }
            else
            {
                // A closing section moves only while it is above its target of 0.
                if (problemAreaCurrentHeight > panelHeight * problemAreaSize)
                {
                    problemAreaCurrentHeight = Mathf.Lerp(startingAreaCurrentHeight, panelHeight * problemAreaSize, timer);
                    problemAreaBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, Mathf.Lerp(panelHeight, 0, timer));
                    problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, problemAreaCurrentHeight);
                    done = false;
                }
            }

            if (!needsImprovementCollapsed)
            {
                
                if (needsImprovementCurrentHeight < panelHeight * needsImprovementSize)
                {
                    needsImprovementCurrentHeight = Mathf.Lerp(startingNeedsImprovmentHeight, panelHeight * needsImprovementSize, timer);
                    needsImprovementBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, Mathf.Lerp(panelHeight, 0, timer));
                    needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, needsImprovementCurrentHeight);
                    done = false;
                }
            }
            else
            {
                if (needsImprovementCurrentHeight > panelHeight * needsImprovementSize)
                {
                    needsImprovementCurrentHeight = Mathf.Lerp(startingNeedsImprovmentHeight, panelHeight * needsImprovementSize, timer);
                    needsImprovementBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, Mathf.Lerp(0, panelHeight, timer));
                    needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, needsImprovementCurrentHeight);
                    done = false;
                }
            }

            if (!stagingCollapsed)
            {
                
                if (stagingCurrentHeight < panelHeight * stagingSize)
                {
                    stagingCurrentHeight = Mathf.Lerp(startingStagingHeight, panelHeight * stagingSize, timer);
                    stagingBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, Mathf.Lerp(0, panelHeight, timer));
                    stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, stagingCurrentHeight);
                    done = false;
                }
            }
            else
            {
                if (stagingCurrentHeight > panelHeight * stagingSize)
                {
                    stagingCurrentHeight = Mathf.Lerp(startingStagingHeight, panelHeight * stagingSize, timer);
                    stagingBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, Mathf.Lerp(panelHeight, 0, timer));
                    stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, stagingCurrentHeight);
                    done = false;
                }
            }

            if (!extraJobsCollapsed)
            {
                
                if (extraJobsCurrentHeight < panelHeight * extraJobsSize)
                {
                    extraJobsCurrentHeight = Mathf.Lerp(startingExtraJobsHeight, panelHeight * extraJobsSize, timer);
                    extraJobsBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(0, Mathf.Lerp(1, panelHeight, timer));
                    extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, extraJobsCurrentHeight);
                    done = false;
                }
            }
            else
            {
                if (extraJobsCurrentHeight > panelHeight * extraJobsSize)
                {
                    extraJobsCurrentHeight = Mathf.Lerp(startingExtraJobsHeight, panelHeight * extraJobsSize, timer);
                    extraJobsBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, Mathf.Lerp(panelHeight, 0, timer));
                    extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, extraJobsCurrentHeight);
                    done = false;
                }
            }

            // Restacks the sections each frame: each section root sits below the headers and
            // current heights of the sections above it.
            checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, headerHight * 4f + (problemAreaCurrentHeight + needsImprovementCurrentHeight + stagingCurrentHeight + extraJobsCurrentHeight));
            needsImprovementContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -headerHight - problemAreaCurrentHeight);
            stagingContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 2f) - (problemAreaCurrentHeight + needsImprovementCurrentHeight));
            extraJobsContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 3f) - (problemAreaCurrentHeight + needsImprovementCurrentHeight + stagingCurrentHeight));
            // Waits one frame before the next step.
            yield return null;
        }

        // Sets the exact target sizes and positions, the same values QuickCollapse applies, so the
        // end state does not depend on the last frame's lerp.
        checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, headerHight * 4f + panelHeight * (problemAreaSize + needsImprovementSize + stagingSize + extraJobsSize));
        needsImprovementContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -headerHight - panelHeight * problemAreaSize);
        stagingContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 2f) - panelHeight * (problemAreaSize + needsImprovementSize));
        extraJobsContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 3f) - panelHeight * (problemAreaSize + needsImprovementSize + stagingSize));
        problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, panelHeight * problemAreaSize);
        needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * needsImprovementSize);
        stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * stagingSize);
        extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * extraJobsSize);
        problemAreaBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, problemAreaSize > 0 ? panelHeight : 0);
        needsImprovementBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, needsImprovementSize > 0 ? panelHeight : 0);
        stagingBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, stagingSize > 0 ? panelHeight : 0);
        extraJobsBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, extraJobsSize > 0 ? panelHeight : 0);
        // Cleared here on normal completion. OnDisable clears it when the coroutine is stopped.
        animating = false;
    }

    /// <summary>
    /// Gives the same end state as CollapseAnim without animating. Each size argument is 0 for
    /// closed or 1 for open and multiplies panelHeight.
    /// </summary>
    private void QuickCollapse(float problemAreaSize, float needsImprovementSize, float stagingSize, float extraJobsSize)
    {
        checklistContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, headerHight * 4f + panelHeight * (problemAreaSize + needsImprovementSize + stagingSize + extraJobsSize));
        needsImprovementContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -headerHight - panelHeight * problemAreaSize);
        stagingContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 2f) - panelHeight * (problemAreaSize + needsImprovementSize));
        extraJobsContentPanel.transform.parent.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(headerHight * 3f) - panelHeight * (problemAreaSize + needsImprovementSize + stagingSize));
        problemAreaContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * problemAreaSize);
        needsImprovementContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * needsImprovementSize);
        stagingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * stagingSize);
        extraJobsContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, panelHeight * extraJobsSize);
        problemAreaBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, problemAreaSize > 0 ? panelHeight : 0);
        needsImprovementBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, needsImprovementSize > 0 ? panelHeight : 0);
        stagingBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, stagingSize > 0 ? panelHeight : 0);
        extraJobsBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(1, extraJobsSize > 0 ? panelHeight : 0);
    }

    /// <summary>
    /// True when the renovation index appears among the problem area, needs improvement or staging
    /// cards, the sections that count toward stars. Extra jobs and indexes not found give false.
    /// The index lists come from the last first build.
    /// </summary>
    public bool CheckGetStars(int renovationIndex)
    {
        int findProblemArea = problemAreasIndex.FindIndex(x => x == renovationIndex);

        if (findProblemArea == -1)
        {
            findProblemArea = needsImprovementsIndex.FindIndex(x => x == renovationIndex);

            if (findProblemArea == -1)
            {
                findProblemArea = stagingIndex.FindIndex(x => x == renovationIndex);

                if (findProblemArea == -1)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public void SetScrollPosition(bool set)
    {
        if (set)
        {
            // Acts only when set is true, as the appear animation callback passes it.
            scrollBar.value = 1f;
        }
    }

    /// <summary>
    /// Makes the next Setup rebuild every card from the save instead of refreshing the existing
    /// ones.
    /// </summary>
    public void Reset()
    {
        gotCurrentHouse = false;
    }

    /// <summary>
    /// Star count from the last Setup that found an owned house, from 0 to 3.
    /// </summary>
    public int Stars
    {
        get
        {
            return stars;
        }
    }

    /// <summary>
    /// Zeroes each content panel's local x while keeping its y and z.
    /// </summary>
    private void SetCardsForward()
    {
        RectTransform child = problemAreaContentPanel.GetComponent<RectTransform>();
        child.localPosition = new Vector3(0f, child.localPosition.y, child.localPosition.z);
        child = needsImprovementContentPanel.GetComponent<RectTransform>();
        child.localPosition = new Vector3(0f, child.localPosition.y, child.localPosition.z);
        child = stagingContentPanel.GetComponent<RectTransform>();
        child.localPosition = new Vector3(0f, child.localPosition.y, child.localPosition.z);
        child = extraJobsContentPanel.GetComponent<RectTransform>();
        child.localPosition = new Vector3(0f, child.localPosition.y, child.localPosition.z);
    }

    /// <summary>
    /// Returns the Transforms of obj and its descendants, minus obj itself. activeOnly is passed as
    /// the includeInactive argument of GetComponentsInChildren, so false gathers only active
    /// objects and true also gathers inactive ones.
    /// </summary>
    private List<Transform> GetCompNoRoot(GameObject obj, bool activeOnly = true)
    {
        List<Transform> compArray = new List<Transform>();
        obj.GetComponentsInChildren(activeOnly, compArray);
        compArray.Remove(obj.transform);

        return compArray;
    }

    /// <summary>
    /// With the default false, only active descendants count. It returns true if any exists, which
    /// includes the summary card and any part of a card, not only the cards themselves. An inactive
    /// target yields no transforms and so returns false.
    /// </summary>
    private bool HasActiveJobs(GameObject target, bool includeInactive = false)
    {
        List<Transform> compArray = GetCompNoRoot(target, includeInactive);

        if (compArray.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks only at active ChecklistCardScript components under target. It returns true at the
    /// first whose IsActive is true, logging the panel name, and false when none is.
    /// </summary>
    public bool HasInProcessJobs(GameObject target)
    {
        List<ChecklistCardScript> compArray = new List<ChecklistCardScript>();
        target.GetComponentsInChildren(false, compArray);

        foreach (ChecklistCardScript card in compArray)
        {
            if (card.GetComponent<ChecklistCardScript>().IsActive())
            {
                Debug.Log(DebugInfo.ColorString("!!!! " + target.name + " Has In Process Jobs!!!", Color.green));
                return true;
            }
        }

        return false;
    }
}
