/*
 * Edits the game's tech tree of abilities without touching the stored data until it is accepted.
 * Setup builds a working list of new Ability objects from ManagerScript.S.Abilities, makes one
 * button per ability, and groups the buttons into techTree rows by Level. RepositionAbilities then
 * places every button at its stored Position and draws parent and prerequisite lines. ShowAbility
 * fills the detail panel for one ability and makes it currentAbility; Selected, New, NewChild,
 * Delete and the Save methods then edit that working list and the button rows together. Accept
 * writes the list back to the manager and saves it, while Back simply closes the tool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TechTreeToolUIScript : MonoBehaviour {

    /// <summary>
    /// Rows indexed by Ability.Level; an ability of Level L is expected to have its button in
    /// techTree[L], and most lookups below rely on this to find a button from an ability.
    /// </summary>
    List<List<GameObject>> techTree = new List<List<GameObject>>();

    ScrollRect techTreeWindow;
    RectTransform techTreePanel;
    /// <summary>
    /// Working copies edited by this tool; ManagerScript.S.Abilities is only replaced from this
    /// list in Accept.
    /// </summary>
    List<Ability> abilities = new List<Ability>();

    RectTransform abilityPanel;
    Text parent;
    InputField prereqTier;
    InputField abilityNameField;
    InputField abilityIDField;
    InputField abilityOptionalPrerequisitesField;
    RectTransform prereqsList;
    RectTransform unlocksList;
    ScrollRect prereqsWindow;
    ScrollRect unlocksWindow;
    /// <summary>
    /// After ShowAbility these two lists are the same objects as currentAbility.PrereqsID and
    /// UnlocksID, so adding to or removing from them edits the ability directly.
    /// </summary>
    List<string> prereqSelected = new List<string>();
    List<string> unlockSelected = new List<string>();
    InputField tier;
    /// <summary>
    /// Null after Setup; NewChild, Delete, Selected and the Save methods dereference it, so
    /// ShowAbility must run first.
    /// </summary>
    Ability currentAbility;

    void Awake()
    {
        // Every reference is found by fixed child index, so reordering the children of this object
        // or of its detail panel breaks these lookups.
        techTreeWindow = transform.GetChild(1).GetChild(1).GetComponent<ScrollRect>();
        techTreePanel = transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<RectTransform>();
        abilityPanel = transform.GetChild(0).GetComponent<RectTransform>();
        parent = transform.GetChild(0).GetChild(1).GetComponent<Text>();
        prereqTier = transform.GetChild(0).GetChild(3).GetComponent<InputField>();
        abilityNameField = transform.GetChild(0).GetChild(7).GetComponent<InputField>();
        abilityIDField = transform.GetChild(0).GetChild(5).GetComponent<InputField>();
        abilityOptionalPrerequisitesField = transform.GetChild(0).GetChild(9).GetComponent<InputField>();
        prereqsList = transform.GetChild(0).GetChild(11).GetChild(0).GetComponent<RectTransform>();
        unlocksList = transform.GetChild(0).GetChild(13).GetChild(0).GetComponent<RectTransform>();
        prereqsWindow = transform.GetChild(0).GetChild(11).GetComponent<ScrollRect>();
        unlocksWindow = transform.GetChild(0).GetChild(13).GetComponent<ScrollRect>();
        tier = transform.GetChild(0).GetChild(17).GetComponent<InputField>();
    }
	
    /// <summary>
    /// Clears all working state and rebuilds the rows from the manager's abilities, then lays them
    /// out.
    /// </summary>
    public void Setup() {
        abilities.Clear();
        currentAbility = null;
        prereqSelected.Clear();
        unlockSelected.Clear();

        string[] abilityKeys = new string[ManagerScript.S.Abilities.Keys.Count];
        ManagerScript.S.Abilities.Keys.CopyTo(abilityKeys, 0);

        // Destroy is deferred to the end of the frame, so childCount does not shrink inside this
        // loop and every old button is removed.
        for (int a = 0; a < techTreePanel.childCount; a++)
        {
            Destroy(techTreePanel.GetChild(a).gameObject);
        }

        techTree.Clear();

        foreach (string key in abilityKeys)
        {
            Ability cloneAbility = new Ability(ManagerScript.S.Abilities[key]);
            abilities.Add(cloneAbility);

            // Grows techTree until row Level exists, for example Count 1 and Level 3 adds rows 1,
            // 2 and 3.
            for (int a = techTree.Count; a < cloneAbility.Level + 1; a++)
            {
                techTree.Add(new List<GameObject>());
            }
            GameObject abilityButton = Instantiate(Resources.Load<GameObject>("UI/TechTreeButton"), Vector3.zero, Quaternion.identity) as GameObject;
            techTree[cloneAbility.Level].Add(abilityButton);
            abilityButton.transform.GetComponent<TechTreeButtonScript>().Setup(cloneAbility);
            abilityButton.transform.SetParent(techTreePanel.transform, false);
            // One UILine child per prerequisite; RepositionAbilities later addresses these lines
            // by child index starting at 2.
            for(int b = 0; b < cloneAbility.PrereqsID.Count; b++)
            {
                GameObject uiLine = Instantiate(Resources.Load<GameObject>("UI/UILine"), new Vector3(abilityButton.transform.position.x, abilityButton.transform.position.y, abilityButton.transform.position.z), Quaternion.identity) as GameObject;
                uiLine.transform.SetParent(abilityButton.transform);
            }
        }
        

        // Row 0 must exist even with no abilities, because New adds categories straight into
        // techTree[0].
        if (abilityKeys.Length == 0)
        {
            techTree.Add(new List<GameObject>());
        }
        for (int a = 0; a < techTree.Count; a++)
        {
            // Orders each row by the index, within this same row, of each button's parent, and by
            // ID when those indices match; buttons whose parent is not in the row both get -1 and
            // are therefore ordered by ID alone.
            techTree[a].Sort(delegate (GameObject i1, GameObject i2)
            {
                int listIndex1 = techTree[a].FindIndex(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == i1.GetComponent<TechTreeButtonScript>().SelectedAbility.ParentID);
                int listIndex2 = techTree[a].FindIndex(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == i2.GetComponent<TechTreeButtonScript>().SelectedAbility.ParentID);

                if (listIndex1 == listIndex2) return i1.GetComponent<TechTreeButtonScript>().SelectedAbility.ID.CompareTo(i2.GetComponent<TechTreeButtonScript>().SelectedAbility.ID);
                return listIndex1.CompareTo(listIndex2); });
        } 
        RepositionAbilities();
	}

    /// <summary>
    /// Places every button from its Position, resizes the scroll content to fit, and draws parent
    /// lines and then non-parent prerequisite lines.
    /// </summary>
    public void RepositionAbilities()
    {
        // maxWidth is the rightmost x plus 100 and maxHeight the lowest y minus 100; y goes
        // downward, so maxHeight is negative, e.g. a button at (250, -400) gives 350 and -500.
        float maxWidth = 0.0f;
        float maxHeight = 0.0f;
        for (int a = 0; a < techTree.Count; a++)
        {
            for (int b = 0; b < techTree[a].Count; b++)
            {
                techTree[a][b].GetComponent<RectTransform>().anchoredPosition = techTree[a][b].GetComponent<TechTreeButtonScript>().SelectedAbility.Position;
                if (maxWidth < techTree[a][b].GetComponent<RectTransform>().anchoredPosition.x + 100)
                {
                    maxWidth = techTree[a][b].GetComponent<RectTransform>().anchoredPosition.x + 100;
                }
                if (maxHeight > techTree[a][b].GetComponent<RectTransform>().anchoredPosition.y - 100)
                {
                    maxHeight = techTree[a][b].GetComponent<RectTransform>().anchoredPosition.y - 100;
                }

                // Level-0 categories have no parent; for other levels the parent is looked up only
                // in the row above, and no line is drawn when it is missing there.
                if(a > 0)
                {
                    int parentIndex = techTree[a - 1].FindIndex(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == techTree[a][b].GetComponent<TechTreeButtonScript>().SelectedAbility.ParentID);
                    Debug.Log("With index " + parentIndex + " at i " + a + " Parent " + techTree[a][b].GetComponent<TechTreeButtonScript>().SelectedAbility.ParentID + " id " + techTree[a][b].GetComponent<TechTreeButtonScript>().SelectedAbility.ID);
                    if (parentIndex != -1)
                    {
                        techTree[a][b].GetComponent<TechTreeButtonScript>().DrawLine(techTree[a-1][parentIndex].transform.position);
                    }
                }
            }
        }

        for (int a = 0; a < techTree.Count; a++)
        {
            for (int b = 0; b < techTree[a].Count; b++)
            {
                TechTreeButtonScript buttonScript = techTree[a][b].GetComponent<TechTreeButtonScript>();
                // Counts the parent entries passed so far so that the line index skips them: with
                // PrereqsID [P, X, Y] and P the parent, X uses index 1+2-1 = 2 and Y uses 3.
                int hasParent = 0;
                for (int c = 0; c < buttonScript.SelectedAbility.PrereqsID.Count; c++)
                {
                    //Don't draw a line between child buttons
                    string prereqID = buttonScript.SelectedAbility.PrereqsID[c];
                    if (prereqID != buttonScript.SelectedAbility.ParentID)
                    {
                        // A prerequisite ID with no matching ability makes prereqAbility null, and
                        // the next line then throws.
                        Ability prereqAbility = abilities.Find(x => x.ID == prereqID);

                        buttonScript.DrawPreReqLine(techTree[prereqAbility.Level].Find(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == prereqID).transform.position, c + 2 - hasParent);
                    } else
                    {
                        hasParent++;
                    }
                }
            }
        }

        // Negating maxHeight gives a positive content height, e.g. (350, 500) from the example
        // above.
        techTreePanel.sizeDelta = new Vector2(maxWidth, -maxHeight);
        // Each relayout closes the detail panel, so after New, NewChild or Delete nothing is
        // shown, although currentAbility keeps its last value.
        abilityPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows one ability in the detail panel and rebuilds the prerequisite and unlock lists with
    /// one button per working ability, marking those already linked.
    /// </summary>
    public void ShowAbility(Ability ability)
    {
        currentAbility = ability;
        abilityPanel.gameObject.SetActive(true);
        // Level-0 categories have no parent, so their tier fields are locked.
        if (ability.Level == 0)
        {
            parent.text = "Tech Category";
            prereqTier.interactable = false;
            tier.interactable = false;
        } else
        {
            parent.text = "Parent: " + ability.ParentID;
            prereqTier.interactable = true;
            tier.interactable = true;
        }
        prereqTier.text = ability.PrereqTier.ToString();
        abilityNameField.text = ability.AbilityName;
        abilityIDField.text = ability.ID;
        abilityOptionalPrerequisitesField.text = ability.PrereqsOptional.ToString();
        // Assignment, not a copy: the selection lists now alias the ability's own lists.
        prereqSelected = ability.PrereqsID;
        unlockSelected = ability.UnlocksID;
        tier.text = ability.Tier.ToString();

        // The old children are still present this frame because Destroy is deferred, so the new
        // buttons land after them; child index+offset is the new button for abilities[index], e.g.
        // with 5 old children ability 2 is child 7.
        int prereqOffset = prereqsList.transform.childCount;
        for (int a = 0; a < prereqsList.transform.childCount; a++)
        {
            Destroy(prereqsList.transform.GetChild(a).gameObject);
        }

        for(int a = 0; a < abilities.Count; a++)
        {
            string buttonID = abilities[a].ID;
            GameObject abilityButtonObject = Instantiate(Resources.Load<GameObject>("UI/TechTreeAbilityButton"), Vector3.zero, Quaternion.identity) as GameObject;
            abilityButtonObject.GetComponent<TechTreeAbilityButton>().Setup(abilities[a], true);
            abilityButtonObject.transform.SetParent(prereqsList.transform, false);

            // The ability itself, its parent and every category can't be chosen in the lists.
            if (buttonID == ability.ID || buttonID == ability.ParentID || abilities[a].Level == 0)
            {
                abilityButtonObject.GetComponent<Button>().interactable = false;
            }
        }
        // Each list row is given 20 units of height.
        prereqsList.sizeDelta = new Vector2(1, abilities.Count * 20);

        // A prerequisite with no matching ability is only reported and stays in the list, unlike
        // the unlock case below.
        foreach (string prereq in prereqSelected)
        {
            int index = abilities.FindIndex(x => x.ID == prereq);
            if (index != -1)
            {
                prereqsList.GetChild(index + prereqOffset).GetComponent<TechTreeAbilityButton>().Selected = true;
            }
            else
            {
                ErrorTextUIScript.S.Error = prereq + " prerequisite for " + ability.AbilityName + " not found!";
                Debug.LogError(prereq + " prerequisite for " + ability.AbilityName + " not found!");
            }
        }

        int unlockOffset = unlocksList.transform.childCount;
        for (int a = 0; a < unlocksList.transform.childCount; a++)
        {
            Destroy(unlocksList.transform.GetChild(a).gameObject);
        }

        for (int a = 0; a < abilities.Count; a++)
        {
            string buttonID = abilities[a].ID;
            GameObject abilityButtonObject = Instantiate(Resources.Load<GameObject>("UI/TechTreeAbilityButton"), Vector3.zero, Quaternion.identity) as GameObject;
            abilityButtonObject.GetComponent<TechTreeAbilityButton>().Setup(abilities[a], false);
            abilityButtonObject.transform.SetParent(unlocksList.transform, false);

            if (buttonID == ability.ID || buttonID == ability.ParentID || abilities[a].Level == 0)
            {
                abilityButtonObject.GetComponent<Button>().interactable = false;
            }
        }
        unlocksList.sizeDelta = new Vector2(1, abilities.Count * 20);
        // Loops over a copy because missing unlock IDs are removed from unlockSelected, and so
        // from the ability, inside the loop.
        foreach (string unlock in new List<string>(unlockSelected))
        {
            int index = abilities.FindIndex(x => x.ID == unlock);
            if (index != -1)
            {
                unlocksList.GetChild(index + unlockOffset).GetComponent<TechTreeAbilityButton>().Selected = true;
            }
            else
            {
                ErrorTextUIScript.S.Error = unlock + " unlock for " + ability.AbilityName + " not found!";
                Debug.LogError(unlock + " unlock for " + ability.AbilityName + " not found!");
                unlockSelected.Remove(unlock);
            }
        }

        // A normalized y of 1 scrolls both lists back to the top.
        prereqsWindow.normalizedPosition = new Vector2(0, 1);
        unlocksWindow.normalizedPosition = new Vector2(0, 1);
    }

    /// <summary>
    /// Adds or removes one prerequisite line on the child's button; the lines sit at child index 2
    /// onward in PrereqsID order.
    /// </summary>
    public void DrawPrereqLines(string prereqID, string childID, bool add)
    {
        Ability childAbility = abilities.Find(x => x.ID == childID);
        GameObject childButton = techTree[childAbility.Level].Find(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == childID);
        if (add)
        {
            Ability prereqAbility = abilities.Find(x => x.ID == prereqID);
            GameObject prereqButton = techTree[prereqAbility.Level].Find(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == prereqID);
            // The new line is parented before DrawPreReqLine runs, so childCount - 1 is the index
            // of the line just added.
            GameObject uiLine = Instantiate(Resources.Load<GameObject>("UI/UILine"), new Vector3(childButton.transform.position.x + 50, childButton.transform.position.y - 50, childButton.transform.position.z), Quaternion.identity) as GameObject;
            uiLine.transform.SetParent(childButton.transform);
            childButton.transform.GetComponent<TechTreeButtonScript>().DrawPreReqLine(prereqButton.transform.position, childButton.transform.childCount - 1);
        } else
        {
            // Finds the line from prereqID's position in PrereqsID, so this must run before
            // prereqID is removed from that list, as Selected does.
            Destroy(childButton.transform.GetChild(childAbility.PrereqsID.FindIndex(x => x == prereqID) + 2).gameObject);
        }
    }

    /// <summary>
    /// Keeps links two-way: making id a prerequisite of currentAbility also adds currentAbility to
    /// id's UnlocksID, and making id an unlock adds currentAbility to id's PrereqsID.
    /// </summary>
    public void Selected(bool select, string id, bool isPrereq)
    {
        if (select)
        {
            if (isPrereq)
            {
                int index = prereqSelected.FindIndex(x => x == id);
                // An id that is already selected is ignored, so no duplicate links or lines are
                // made.
                if (index == -1)
                {
                    prereqSelected.Add(id);
                    currentAbility.PrereqsID = prereqSelected;
                    abilities.Find(x => x.ID == id).UnlocksID.Add(currentAbility.ID);
                    DrawPrereqLines(id, currentAbility.ID, true);
                }
            }
            else
            {
                int index = unlockSelected.FindIndex(x => x == id);
                if (index == -1)
                {
                    unlockSelected.Add(id);
                    currentAbility.UnlocksID = unlockSelected;
                    abilities.Find(x => x.ID == id).PrereqsID.Add(currentAbility.ID);
                    // For an unlock, currentAbility becomes the prerequisite, so the line is drawn
                    // on id's button.
                    DrawPrereqLines(currentAbility.ID, id, true);
                }
            }
        } else
        {
            if (isPrereq)
            {
                // The line is removed first because DrawPrereqLines needs the ID still in
                // PrereqsID to find its index.
                DrawPrereqLines(id, currentAbility.ID, false);
                prereqSelected.Remove(id);
                currentAbility.PrereqsID = prereqSelected;
                abilities.Find(x => x.ID == id).UnlocksID.Remove(currentAbility.ID);
            }
            else
            {
                DrawPrereqLines(currentAbility.ID, id, false);
                unlockSelected.Remove(id);
                currentAbility.UnlocksID = unlockSelected;
                abilities.Find(x => x.ID == id).PrereqsID.Remove(currentAbility.ID);
            }
        }
    }

    /// <summary>
    /// Adds a new level-0 category at the top left of the tree; it relies on row 0, which Setup
    /// always creates.
    /// </summary>
    public void New() {
        GameObject abilityButton = Instantiate(Resources.Load<GameObject>("UI/TechTreeButton"), Vector3.zero, Quaternion.identity) as GameObject;
        techTree[0].Add(abilityButton);
        Ability newAbility = new Ability();
        newAbility.AbilityName = "New Category";
        // Starts from the row's new count and counts up until no ability has that ID, e.g. 3
        // buttons with "3" already taken gives "4".
        int newID = techTree[0].Count;
        while (abilities.FindIndex(x => x.ID == newID.ToString()) != -1)
        {
            newID++;
        }
        newAbility.ID = newID.ToString();
        newAbility.CategoryID = newAbility.ID;
        abilityButton.transform.GetComponent<TechTreeButtonScript>().Setup(newAbility);
        abilityButton.transform.SetParent(techTreePanel.transform, false);
        // RepositionAbilities sets anchoredPosition from Position again, so Position is the value
        // that lasts.
        abilityButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -50);
        newAbility.Position = new Vector2(50, -50);
        abilities.Add(newAbility);
        techTreeWindow.normalizedPosition = new Vector2(0, 1);

        RepositionAbilities();
    }

    /// <summary>
    /// Adds a child of currentAbility one level down that inherits its PrereqTier, Tier and
    /// CategoryID, with the parent as its first prerequisite.
    /// </summary>
    public void NewChild()
    {
        // Adds the next row when currentAbility is in the deepest row.
        if (currentAbility.Level >= techTree.Count - 1)
        {
            techTree.Add(new List<GameObject>());
        }
        GameObject abilityButton = Instantiate(Resources.Load<GameObject>("UI/TechTreeButton"), Vector3.zero, Quaternion.identity) as GameObject;
        Ability newAbility = new Ability();
        newAbility.Level = currentAbility.Level + 1;
        newAbility.PrereqTier = currentAbility.PrereqTier;
        newAbility.AbilityName = "New Ability";
        newAbility.ParentID = currentAbility.ID;
        newAbility.CategoryID = currentAbility.CategoryID;
        newAbility.PrereqsID.Add(currentAbility.ID);
        newAbility.Tier = currentAbility.Tier;

        int childShift = 0;
        int parentAbilityLevel = currentAbility.Level;
        string firstParentID = currentAbility.ID;

        // Walks from currentAbility up through each ParentID to level 0, and throws if any
        // ancestor's button is missing from its row.
        do
        {
            childShift = techTree[parentAbilityLevel].FindIndex(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == firstParentID);
            firstParentID = techTree[parentAbilityLevel][childShift].GetComponent<TechTreeButtonScript>().SelectedAbility.ParentID;
            parentAbilityLevel--;
        } while (parentAbilityLevel > -1);

        char[] childID = new char[8];

        childID = currentAbility.ID.ToCharArray();
        
        // Derives the child ID from the parent's ID by raising the last character until the ID is
        // unused, e.g. "A1" (the parent itself) becomes "A2"; a character already at 65535 makes
        // the search move one position left.
        while(true)
        {
            string checkID = new string(childID);
            if (abilities.FindIndex(x => x.ID == checkID) != -1)
            {
                int id = childID.Length - 1;
                while (id >= 0)
                {
                    if (childID[id] == (char)65535)
                    {
                        id--;
                    } else
                    {
                        childID[id]++;
                        break;
                    }
                }
                // Every position was already at the maximum, so the error is reported and the
                // method returns before the ability is added to the list.
                if (id == -1)
                {
                    ErrorTextUIScript.S.Error = "ID overflow!";
                    return;
                }
            } else
            {
                newAbility.ID = checkID;
                break;
            }
        }
        abilityButton.transform.GetComponent<TechTreeButtonScript>().Setup(newAbility);
        abilityButton.transform.SetParent(techTreePanel.transform, false);
        // The child starts 100 units below its parent.
        abilityButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(currentAbility.Position.x, currentAbility.Position.y - 100);
        newAbility.Position = new Vector2(currentAbility.Position.x, currentAbility.Position.y - 100);
        abilities.Add(newAbility);

        techTree[currentAbility.Level + 1].Insert(0, abilityButton);
        // Unlike Setup, this sort looks up parents in the row above, so children are ordered by
        // their parent's place and then by ID.
        techTree[currentAbility.Level + 1].Sort(delegate (GameObject i1, GameObject i2)
        {
            int listIndex1 = techTree[currentAbility.Level].FindIndex(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == i1.GetComponent<TechTreeButtonScript>().SelectedAbility.ParentID);
            int listIndex2 = techTree[currentAbility.Level].FindIndex(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == i2.GetComponent<TechTreeButtonScript>().SelectedAbility.ParentID);

            if (listIndex1 == listIndex2) return i1.GetComponent<TechTreeButtonScript>().SelectedAbility.ID.CompareTo(i2.GetComponent<TechTreeButtonScript>().SelectedAbility.ID);
            return listIndex1.CompareTo(listIndex2);
        });
        // Completes the two-way link; the child already lists the parent in PrereqsID.
        currentAbility.UnlocksID.Add(newAbility.ID);
        RepositionAbilities();
    }

    /// <summary>
    /// Detaches currentAbility from all of its prerequisites, then removes it and every descendant
    /// that has no other prerequisite left.
    /// </summary>
    public void Delete()
    {
        //Remove this ability from parents unlocks
        foreach(string prereqs in currentAbility.PrereqsID)
        {
            abilities.Find(x => x.ID == prereqs).UnlocksID.Remove(currentAbility.ID);
        }
        currentAbility.PrereqsID.Clear();
        // An empty parentID removes nothing from currentAbility, which has no prerequisites now,
        // so it is always deleted.
        DeleteBranch(currentAbility, string.Empty);
        RepositionAbilities();
    }

    //Delete all children
    private void DeleteBranch(Ability ability, string parentID)
    {
        //Use this list because we might delete child abilities and we need to remove them from the list as we iterate
        List<string> unlocksList = new List<string>(ability.UnlocksID);
        foreach (string currentChild in unlocksList)
        {
            DeleteBranch(abilities.Find(x => x.ID == currentChild), ability.ID);
        }

        // Drops the link to the parent being deleted, e.g. a child with prerequisites [A, B] keeps
        // only [B] when A goes.
        ability.PrereqsID.Remove(parentID);

        //If the current ability doesn't have any other prereqs then delete
        if (ability.PrereqsID.Count == 0 && ability.CategoryID == currentAbility.CategoryID)
        {
            // Matches the button by reference to this Ability object, not by ID.
            int currentAbilityIndex = techTree[ability.Level].FindIndex(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility == ability);
            Destroy(techTree[ability.Level][currentAbilityIndex]);
            techTree[ability.Level].RemoveAt(currentAbilityIndex);
            abilities.Remove(ability);
        } else
        {
            // A survivor's parent becomes its first remaining prerequisite in its own category, or
            // null when List.Find finds none.
            ability.ParentID = ability.PrereqsID.Find(x => abilities.Find(y => y.ID == x).CategoryID == ability.CategoryID);
        }
    }

    /// <summary>
    /// Sets the tier and raises each unlock to at least that value without lowering any, e.g. 3
    /// lifts an unlock at 1 to 3 and leaves one at 5; int.Parse throws on non-numeric text.
    /// </summary>
    public void SaveAbilityPrereqTier()
    {
        currentAbility.PrereqTier = int.Parse(prereqTier.text);
        foreach (string unlock in unlockSelected)
        {
            Ability tempAbility = abilities.Find(x => x.ID == unlock);
            if(tempAbility.PrereqTier < int.Parse(prereqTier.text))
            {
                tempAbility.PrereqTier = int.Parse(prereqTier.text);
            }
        }
    }

    /// <summary>
    /// Refreshes only this ability's button text after the rename.
    /// </summary>
    public void SaveAbilityName()
    {
        currentAbility.AbilityName = abilityNameField.text;
        techTree[currentAbility.Level].Find(x => x.GetComponent<TechTreeButtonScript>().SelectedAbility.ID == currentAbility.ID).GetComponent<TechTreeButtonScript>().ResetText();
    }

    public void SaveAbilityOptionalPrerequisites()
    {
        currentAbility.PrereqsOptional = int.Parse(abilityOptionalPrerequisitesField.text);
    }

    /// <summary>
    /// Renames currentAbility and rewrites every reference to the old ID: the unlocks' ParentID and
    /// PrereqsID, the prerequisites' UnlocksID and, for a category, the CategoryID of every member.
    /// </summary>
    public void SaveAbilityID()
    {
        if (abilityIDField.text != string.Empty)
        {
            if (abilities.FindIndex(x => x.ID == abilityIDField.text) == -1)
            {
                foreach (string unlock in unlockSelected)
                {
                    Ability tempAbility = abilities.Find(x => x.ID == unlock);
                    if (tempAbility.ParentID == currentAbility.ID)
                    {
                        tempAbility.ParentID = abilityIDField.text;
                    }
                    // Assumes each link is two-way; an unlock without the back-reference gives
                    // index -1 and the assignment throws.
                    int unlockIndex = tempAbility.PrereqsID.FindIndex(x => x == currentAbility.ID);
                    tempAbility.PrereqsID[unlockIndex] = abilityIDField.text;
                }
                foreach (string prereq in prereqSelected)
                {
                    Ability tempAbility = abilities.Find(x => x.ID == prereq);
                    int prereqIndex = tempAbility.UnlocksID.FindIndex(x => x == currentAbility.ID);
                    tempAbility.UnlocksID[prereqIndex] = abilityIDField.text;
                }
                // The category's own ID is its CategoryID, so renaming a level-0 ability moves
                // every member of the category to the new ID.
                if (currentAbility.Level == 0)
                {
                    string oldCategoryID = currentAbility.CategoryID;
                    foreach(Ability a in abilities)
                    {
                        if(a.CategoryID == oldCategoryID)
                        {
                            a.CategoryID = abilityIDField.text;
                        }
                    }
                    currentAbility.CategoryID = abilityIDField.text;
                }
                currentAbility.ID = abilityIDField.text;
            } else
            {
                ErrorTextUIScript.S.Error = "Duplicate ID found!";
            }
        } else
        {
            ErrorTextUIScript.S.Error = "ID can't be blank!";
        }
    }

    public void SaveAbilityTier()
    {
        currentAbility.Tier = int.Parse(tier.text);
    }

    /// <summary>
    /// Reorders the working list depth-first along unlock links, taking the first unvisited ability
    /// as each new root, and repairs missing parent and unlock links on the way.
    /// </summary>
    public void Rebuild()
    {
        List<Ability> sortedAbilityList = new List<Ability>();
        List<Ability> abilitiesCopy = new List<Ability>(abilities);
        while (abilitiesCopy.Count > 0)
        {
            // Each Sort call removes every ability it visits from abilitiesCopy, so this loop
            // ends.
            Sort(null, abilitiesCopy[0], ref sortedAbilityList, ref abilitiesCopy);
        }
        abilities = sortedAbilityList; 
    }

    /// <summary>
    /// Appends ability, then recurses into each unvisited unlock with ability as its parent.
    /// </summary>
    private void Sort(Ability parentAbility, Ability ability, ref List<Ability> abilityList, ref List<Ability> sortList)
    {
        if (parentAbility != null)
        {
            //Add parent to prereqs
            if (ability.PrereqsID.FindIndex(x => x == ability.ParentID) == -1)
            {
                // The ability's ParentID is put at the front of PrereqsID if it is missing.
                ability.PrereqsID.Insert(0, ability.ParentID);
            }
            // When called from the loop below, the child comes from parentAbility.UnlocksID, so
            // this branch doesn't fire then and that foreach is never modified during the loop.
            if (parentAbility.UnlocksID.FindIndex(x => x == ability.ID) == -1)
            {
                //This checks if the two parents are siblings (have the same category)
                if (parentAbility.ID.Substring(0, 5) == ability.ID.Substring(0, 5))
                {
                    //If they are siblings then insert the child as the next child in the list
                    parentAbility.UnlocksID.Insert(0, ability.ID);
                } else
                {
                    //Else add the child to the end of the list
                    parentAbility.UnlocksID.Add(ability.ID);
                }
            }
        }

        abilityList.Add(ability);
        sortList.Remove(ability);

        foreach (string child in ability.UnlocksID)
        {
            // Abilities already placed are skipped, so one reached from several prerequisites
            // appears only once.
            if (abilityList.FindIndex(x => x.ID == child) == -1)
            {
                Debug.Log(child);
                Sort(ability, abilities.Find(x => x.ID == child), ref abilityList, ref sortList);
            }
        }
    }

    /// <summary>
    /// Publishes the working list to the manager keyed by ID and saves it in list order, so the
    /// order from Rebuild is the saved order.
    /// </summary>
    public void Accept()
    {
        Dictionary<string, Ability> tempAbilities = new Dictionary<string, Ability>();
        List<Ability> abilitiesList = new List<Ability>();
        foreach (Ability ability in abilities)
        {
            // Dictionary.Add throws on a duplicate ID before anything is assigned or saved.
            tempAbilities.Add(ability.ID, ability);
            abilitiesList.Add(ability);
        }
        ManagerScript.S.Abilities = tempAbilities;
        ManagerScript.S.Save(ManagerScript.SAVE_TECHTREE_FOLDER_PATH, "techTree", abilitiesList);
        NeighborhoodBuilderScript.S.Cancel();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes without writing back; the working copies are rebuilt on the next Setup.
    /// </summary>
    public void Back()
    {
        NeighborhoodBuilderScript.S.Cancel();
        gameObject.SetActive(false);
    }
}
