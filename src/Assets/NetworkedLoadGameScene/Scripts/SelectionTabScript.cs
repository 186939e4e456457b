/*
 * Drives one technology tab in an in-game selection sidebar. Setup takes an ability and a
 * collection type and derives the ability's tree prefix. From the manager's unlocked abilities, it
 * fills in the level label and experience bar, or locks the tab. It then marks the tab completed
 * if the current room's saved renovation for this type and set is done. It marks the tab in
 * progress if a running renovation for the current house and room uses a collection tied to the
 * same tree. Clicking the tab passes the stored selection, index and collection index to
 * GameUIScript; the click listener is added on enable and removed on disable.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectionTabScript : MonoBehaviour
{
    int index = -1;
    int collectionIndex = -1;
    CollectionToolUIScript.CollectionType selection;

    /// <summary>
    /// First five characters of the ability ID; unlocked abilities and metadata requirement IDs are
    /// matched against this prefix.
    /// </summary>
    string tree = string.Empty;

    Button button; public Image icon; public Image expAmount;
    public HFTextUIHelper techName, lvl;

    float currExp, expNeeded;

    public GameObject stagingBackground, maxLvlPanel;

    public GameObject vfx;

    public GameObject lockedBackgroundRenovation, lockedBackgroundStaging, lockedIcon;
    public GameObject inProgressIcon, completedIcon;

    /// <summary>
    /// Staging tabs use the staging locked background and skip the tier offset when looking up the
    /// experience needed.
    /// </summary>
    bool isStaging;

    #region Unity Functions

    private void Awake()
    {
        button = gameObject.GetComponent<Button>();
    }

    void OnEnable()
    {
        // Outside a game no listener is attached, so the tab does nothing when clicked.
        if (!ManagerScript.S.InGame) { return; }

        // The listener reads selection, index and collectionIndex at click time, so it uses
        // whatever the latest Setup stored.
        button.onClick.AddListener(() => {
            GameUIScript.S.ChoosingTech = true;
            GameUIScript.S.MakeInitialSelection(selection, index, true, collectionIndex);

            AudioManager.S.PlayUISound(AudioManager.UISoundType.SIDEBAR_SWAP_TECHNOLOGY);
        });
    }

    #endregion

    /// <summary>
    /// Icons and backgrounds are reset first because the same tab can be set up repeatedly. The
    /// fields read by the click listener are stored only at the end.
    /// </summary>
    public void Setup(CollectionToolUIScript.CollectionType selection, Ability ability, int index = -1, int collectionIndex = -1)
    {
        lockedIcon.SetActive(false);
        inProgressIcon.SetActive(false);
        completedIcon.SetActive(false);
        vfx.SetActive(true);
        lockedBackgroundRenovation.SetActive(false);
        lockedBackgroundStaging.SetActive(false);

        techName.text = ability.AbilityName;
        tree = ability.ID.Substring(0, 5);
        isStaging = tree.Substring(0, 3) == "SCO" || tree.Substring(0, 3) == "SCL";

        // Find the unlocked instance of the tree
        int unlockedFlatIndex = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(tree));

        if (unlockedFlatIndex > -1)
        {
            int lvlStripped = int.Parse(ManagerScript.S.UnlockedAbilities[unlockedFlatIndex].Substring(5, 3));

            currExp = ManagerScript.S.NextLevel[unlockedFlatIndex];

            expNeeded = 0.0f;
            Ability tempAbility = null;
            bool worked = ManagerScript.S.Abilities.TryGetValue(ManagerScript.S.UnlockedAbilities[unlockedFlatIndex], out tempAbility);
            if (worked)
            {
                // Non-staging levels are offset by three per tier above the first, then clamped to
                // the last level-table entry: level 2 at tier 3 reads entry 8.
                int adjLevel = lvlStripped;
                if (!isStaging)
                    adjLevel = lvlStripped + (3 * (tempAbility.Tier - 1));

                if (adjLevel > ManagerScript.S.TableLevelExp.Keys.Count - 1)
                    adjLevel = ManagerScript.S.TableLevelExp.Keys.Count - 1;

                expNeeded = ManagerScript.S.TableLevelExp[adjLevel].ExpNeeded;
            }

            // The fill is one minus currExp over expNeeded: 25 against 100 fills 0.75.
            expAmount.fillAmount = 1 - (currExp / expNeeded);

            lvl.text = GameTextManager._instance.GetText("lvl", GameTextManager.GameTextType.game, "Lvl") + " " + lvlStripped.ToString();
            lvl.SetTextColor(HFTextUIHelper.ColorType.StandardText);
        }
        else
        {
            Lock();

            lvl.text = GameTextManager._instance.GetText("locked", GameTextManager.GameTextType.game, "LOCKED");
            lvl.SetTextColor(HFTextUIHelper.ColorType.StandardText);
        }

        Sprite temp = null;
        if (ManagerScript.S.GetTechTreeIcons(tree, out temp))
        {
            icon.sprite = temp;
        }
        else
        {
            icon.sprite = null;
        }

        // Is it complete?
        Debug.Log(selection + " " + index);
        // Any exception from this lookup hides the whole tab.
        try
        {
            if (ManagerScript.S.SaveState.Renovations.Find(x => x.Room == GameUIScript.S.CurrentRoom && x.Type == (int)selection && x.Set == index).Renovated)
            {
                inProgressIcon.SetActive(false);
                // A locked tab never shows the completed icon, even when the renovation is done.
                completedIcon.SetActive(lockedIcon.activeSelf ? false : true);
                lvl.SetTextColor(HFTextUIHelper.ColorType.StandardText);

                if (!isStaging)
                {
                    lockedBackgroundRenovation.SetActive(true);
                }
                else
                {
                    lockedBackgroundStaging.SetActive(true);
                }
                vfx.SetActive(false);
            }
        }
        catch
        {
            gameObject.SetActive(false);
        }

        // Is it in progress?
        unlockedFlatIndex = ManagerScript.S.Renovations.FindIndex(x =>
            x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID &&
            x.House == ManagerScript.S.CurrentHouseID &&
            x.Room == GameUIScript.S.CurrentRoom &&
            x.Type == (int)selection &&
            x.Set == index);

        if (unlockedFlatIndex > -1)
        {
            RoomData currentRoom = GameManagerScript.S.CurrentTemplate.Rooms[GameUIScript.S.CurrentRoom];

            // Only the collection part of the packed value matters here: 20345 gives collection 2,
            // and anything under 10000 gives 0.
            int temp2 = ManagerScript.S.Renovations[unlockedFlatIndex].Collection;
            if (temp2 >= 10000)
            {
                temp2 = Mathf.FloorToInt((float)temp2 / 10000);
            }
            else
            {
                temp2 = 0;
            }

            if (selection == CollectionToolUIScript.CollectionType.furniture)
            {
                MetaData m;
                ManagerScript.S.GetMetaData(currentRoom.Props[index].Collections[temp2].FurnitureIndex, out m);
                // Staging furniture compares the first required ID of the metadata type.
                // Everything else compares the metadata's own required unlock ID. Each comparison
                // uses the five-character prefix.
                if (isStaging)
                {
                    int temp3 = 0;
                    MetaDataType o;
                    ManagerScript.S.GetMetaDataType(m.metaTypeID, out o, temp2, m.size, ref temp3);

                    if (o.requiredIDs[0].Substring(0, 5) == ability.ID.Substring(0, 5))
                    {
                        completedIcon.SetActive(false);
                        inProgressIcon.SetActive(true);
                        vfx.SetActive(true);
                    }
                }
                else
                {
                    if (m.requiredUnlockedID.Substring(0, 5) == ability.ID.Substring(0, 5))
                    {
                        completedIcon.SetActive(false);
                        inProgressIcon.SetActive(true);
                        vfx.SetActive(true);
                    }
                }
            }
            else if (selection == CollectionToolUIScript.CollectionType.walls)
            {
                MetaData m;
                ManagerScript.S.GetMetaData(currentRoom.WallCollection[temp2].StructureIndex, out m);
                if (m.requiredUnlockedID.Substring(0, 5) == ability.ID.Substring(0, 5))
                {
                    completedIcon.SetActive(false);
                    inProgressIcon.SetActive(true);
                    vfx.SetActive(true);
                }
            }
            else if (selection == CollectionToolUIScript.CollectionType.floors)
            {
                MetaData m;
                ManagerScript.S.GetMetaData(currentRoom.FloorCollection[temp2].StructureIndex, out m);
                if (m.requiredUnlockedID.Substring(0, 5) == ability.ID.Substring(0, 5))
                {
                    completedIcon.SetActive(false);
                    inProgressIcon.SetActive(true);
                    vfx.SetActive(true);
                }
            }
            else if (selection == CollectionToolUIScript.CollectionType.breakable && ability.ID.Substring(0, 5) == "SPE03")
            {
                completedIcon.SetActive(false);
                inProgressIcon.SetActive(true);
                vfx.SetActive(true);
            }
        }

        stagingBackground.SetActive(isStaging);
        
        this.selection = selection;
        this.index = index;
        this.collectionIndex = collectionIndex;
    }

    /// <summary>
    /// Shows the max-level panel in place of the experience bar, or the reverse.
    /// </summary>
    public void ShowMax(bool show)
    {
        maxLvlPanel.SetActive(show);
        expAmount.gameObject.SetActive(!show);
    }

    /// <summary>
    /// Removing all listeners keeps repeated enable cycles from stacking click handlers. Restoring
    /// the colour and interactability undoes Lock's grey icon for the next use.
    /// </summary>
    private void OnDisable()
    {
        index = -1;
        button.onClick.RemoveAllListeners();
        button.interactable = true;
        icon.color = Color.white;
    }

    /// <summary>
    /// Empties the bar, greys the icon, hides the effect and shows the locked background that
    /// matches isStaging. isStaging must already be set, as Setup does before calling this.
    /// </summary>
    public void Lock()
    {
        expAmount.fillAmount = 0;
        icon.color = Color.gray;
        lockedIcon.SetActive(true);
        vfx.SetActive(false);
        if(!isStaging)
        {
            lockedBackgroundRenovation.SetActive(true);
        }
        else
        {
            lockedBackgroundStaging.SetActive(true);
        }
    }

    #region Getters / Setters

    public string Tree { get { return tree; } }

    public int Index { get { return index; } }
    public int CollectionIndex { get { return collectionIndex; } }
    public CollectionToolUIScript.CollectionType Selection { get { return selection; } }

    #endregion
}
