/*
 * Shows a popup for a mid-renovation event: a pitfall when the event ID starts with "P", otherwise
 * a fortune. Setup must run first. It shortens the stored renovation time, resolves the
 * renovation's metadata through GetRenovationType, and either prices a pitfall penalty or decodes
 * the collection, material and colour a fortune offers. While a pitfall is open, Update shows the
 * penalty it would charge now. Accept, Cancel and Continue close the popup. Continue schedules the
 * completion notification, charges any penalty, marks the event as handled and syncs user data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConfirmRenovationUIScript : MonoBehaviour {

    /// <summary>
    /// Index into the manager's per-renovation arrays; it stays -1 until Setup runs.
    /// </summary>
    private int workingRenovationID = -1;
    private CollectionToolUIScript.CollectionType type;
    /// <summary>
    /// Set only to false in this class; Continue clears it.
    /// </summary>
    private bool waitingOnReview;

    public GameObject fortunePitfall;
    public Text titleText;
    public Text descriptionText;
    public Button continuePitfallButton;
    public Button continueFortuneButtons;
    public GameObject problemAreaChip;
    public GameObject foundFortuneChip;
    public Image techTreeIcon;
    public Text penaltyAmount;

    /// <summary>
    /// Fortune selections passed to the selection screens by Accept. GetRenovationType also writes
    /// collection and color, so whichever of these methods ran last decides their values.
    /// </summary>
    private int level, collection, material, color;
    /// <summary>
    /// Zero means there is no pitfall. A positive value turns on the preview in Update and the
    /// charge in Continue.
    /// </summary>
    private int pitfallMaxCost = 0;
    /// <summary>
    /// Captured only on the pitfall path in Setup.
    /// </summary>
    private ulong renovationDeadline;
    private ulong renovationTime;
    /// <summary>
    /// Null unless the renovation is in the house the player owns.
    /// </summary>
    private SaveState saveState;

    private RenovationInProgress renovation;

    /// <summary>
    /// Refreshes the penalty preview every frame. The cost is first capped at the player's capital,
    /// then scaled by how far the work has progressed.
    /// </summary>
    void Update() {
        if (pitfallMaxCost > 0) {
            if (ManagerScript.S.CurrentTime < renovationDeadline) {
                // Parsed as 1 - (remaining/total - MID), which is 1 - remaining/total + MID.
                // Example: with 60 of 100 time units left, the result is 0.4 + MID.
                float percentageCompleted = 1.0f - ((float)(renovationDeadline - ManagerScript.S.CurrentTime) / (float)renovationTime - RenovationManager.MID_RENOVATION_EVENT_TIME);
                // The floor keeps the penalty from showing as zero, or less, right after the
                // event.
                if (percentageCompleted < 0.01f) {
                    percentageCompleted = 0.01f;
                }
                int maxCost = pitfallMaxCost;
                if (maxCost > ManagerScript.S.CapitalCurrency) {
                    maxCost = ManagerScript.S.CapitalCurrency;
                }
                penaltyAmount.gameObject.GetComponent<HFTextUIHelper>().text = FormatAmount(Mathf.RoundToInt(maxCost * percentageCompleted));
            } else {
                // Once the deadline has passed, the full cost is shown, still capped at capital.
                int maxCost = pitfallMaxCost;
                if (maxCost > ManagerScript.S.CapitalCurrency) {
                    maxCost = ManagerScript.S.CapitalCurrency;
                }
                penaltyAmount.gameObject.GetComponent<HFTextUIHelper>().text = FormatAmount(maxCost);
            }
        }
    }

    /// <summary>
    /// Only the first character of eventID decides the branch. It overrides whatever isPitfall the
    /// caller passed in.
    /// </summary>
    public void Setup(int workingRenovationID, string eventID, bool isPitfall) {
        // Cleared on every call, so a fortune shown after a pitfall charges nothing.
        pitfallMaxCost = 0;
        renovation = ManagerScript.S.Renovations[workingRenovationID];
        saveState = (ManagerScript.S.SaveState.HouseOwned.x == renovation.Neighborhood && ManagerScript.S.SaveState.HouseOwned.y == renovation.House) ? ManagerScript.S.SaveState : null;
        type = (CollectionToolUIScript.CollectionType)renovation.Type;
        this.workingRenovationID = workingRenovationID;

        string eventType = eventID.Substring(0, 1);
        if (eventType == "P") {
            problemAreaChip.SetActive(true);
            foundFortuneChip.SetActive(false);
            continuePitfallButton.gameObject.SetActive(true);
            continueFortuneButtons.gameObject.SetActive(false);
            titleText.gameObject.GetComponent<HFTextUIHelper>().text = "Found Pitfall";
            isPitfall = true;
        } else {
            problemAreaChip.SetActive(false);
            foundFortuneChip.SetActive(true);
            continuePitfallButton.gameObject.SetActive(false);
            // The fortune buttons are enabled again at the end of the fortune branch, after its
            // selection values are resolved.
            continueFortuneButtons.gameObject.SetActive(false);
            titleText.gameObject.GetComponent<HFTextUIHelper>().text = "Found Fortune";
            isPitfall = false;
        }

        string chosenMaterial = string.Empty;
        // Besides returning the metadata, this call sets the collection and color fields from the
        // renovation's current packed value.
        RenovationType renoType = GetRenovationType(renovation, out chosenMaterial);

        Sprite icon = null;
        // The first five characters of requiredUnlockedID are the key for the tech-tree icon and
        // for the reno-class lookup below.
        ManagerScript.S.GetTechTreeIcons(renoType.requiredUnlockedID.Substring(0, 5), out icon);
        techTreeIcon.sprite = icon;

        // Subtracts a MID fraction of the stored time on every call. renovationTime is read
        // afterwards, at the end of the pitfall branch, so it holds the shortened value.
        ManagerScript.S.RenovationTime[workingRenovationID] -= (ulong)((uint)ManagerScript.S.RenovationTime[workingRenovationID] * RenovationManager.MID_RENOVATION_EVENT_TIME);

        string description = string.Empty;
        if (isPitfall) {
            description = ManagerScript.S.TablePitfall[eventID].Description + "\n";
            float problemAreaMultiplier = 1.0f;

            RenovationClassRow renoClassRow;
            if (ManagerScript.S.TableRenoClasses.TryGetValue(renoType.requiredUnlockedID.Substring(0,5), out renoClassRow)) {
                // Loads the room list from the owned house's template when saveState is set,
                // otherwise from the current template.
                List<Room> rooms = new List<Room>(ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState != null ? saveState.Template : ManagerScript.S.CurrentTemplate, false).RoomTypes);
                // Removes active rooms that have no links, so only inactive or linked rooms are
                // counted.
                rooms.RemoveAll(x => x.IsActive && x.LinkedToRoom.Count == 0);

                // RemoveAll returns how many rooms it removed. Removing them keeps a room from
                // being counted twice. Example: 1 KT, 2 plain BTH and 3 BTH 2x2 rooms give 1 + 2 +
                // ceil(1.5) = 5.
                if (renoClassRow.RenoClass == 2) {
                    problemAreaMultiplier = rooms.RemoveAll(x => x.RoomName.Contains("KT"));
                    problemAreaMultiplier += rooms.RemoveAll(x => x.RoomName.Contains("BTH") && !x.RoomName.Contains("2x2"));
                    problemAreaMultiplier += Mathf.Ceil(rooms.RemoveAll(x => x.RoomName.Contains("BTH") && x.RoomName.Contains("2x2")) * 0.5f);
                } else if (renoClassRow.RenoClass == 3) {
                    // Counts every room left after the earlier filter.
                    problemAreaMultiplier = rooms.Count;
                } else if (renoClassRow.RenoClass == 4) {
                    problemAreaMultiplier = 3;
                }
            }

            // The maximum penalty is the appraised price times the multiplier, times two. The
            // multiplier stays 1 when the reno class is missing or not 2, 3 or 4.
            pitfallMaxCost = Mathf.RoundToInt(ManagerScript.S.AppraiseManagerGetRenoPrice(renoType.requiredUnlockedID, renoType.size, renoType.RenoCapabilityString, chosenMaterial) * problemAreaMultiplier * 2);
            renovationDeadline = ManagerScript.S.Deadlines[workingRenovationID];
            renovationTime = ManagerScript.S.RenovationTime[workingRenovationID];
        } else {
            // A nonzero level makes Accept open the selection screen without a preset collection,
            // material or colour.
            level = ManagerScript.S.TableFortune[eventID].Level;

            // if there is an original collection, get that for the original base path (the "no changes" one)
            if (level == 0) {
                // Looks for the saved renovation in the same room, type and set. It is only
                // searched when the house is the owned one.
                Renovation originalRenovation = saveState != null ? saveState.Renovations.Find(x => x.Room == renovation.Room && x.Type == renovation.Type && x.Set == renovation.Set) : null;
                if (originalRenovation != null) {
                    // OriginalCollection packs collection*10000 + material*100 + color. Example:
                    // 30512 gives 3, 5, 12; 512 gives 0, 5, 12; 7 gives 0, 0, 7.
                    if (originalRenovation.OriginalCollection >= 10000) {
                        collection = Mathf.FloorToInt(originalRenovation.OriginalCollection / 10000);
                        material = Mathf.FloorToInt((originalRenovation.OriginalCollection - (collection * 10000)) / 100);
                        color = originalRenovation.OriginalCollection - ((collection * 10000) + (material * 100));
                    } else if (originalRenovation.OriginalCollection >= 100) {
                        collection = 0;
                        material = Mathf.FloorToInt(originalRenovation.OriginalCollection / 100);
                        color = originalRenovation.OriginalCollection - (material * 100);
                    } else {
                        material = 0;
                        color = originalRenovation.OriginalCollection;
                        collection = 0;
                    }
                }

                // For furniture, when the metadata type cannot be resolved or its first material
                // name is empty, it moves to index 1: to the next material if several exist,
                // otherwise to the next collection.
                if (renovation.Type == 1) {
                    int subIndexTracker = 0;
                    MetaData metaData;
                    ManagerScript.S.GetMetaData(GameManagerScript.S.Props[renovation.Room][renovation.Set].Collections[collection].FurnitureIndex, out metaData);

                    MetaDataType chosenMetaDataType;
                    if (!ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out chosenMetaDataType, subIndexTracker, metaData.size, ref subIndexTracker) || chosenMetaDataType.materialTypes[0] == string.Empty) {
                        if (chosenMetaDataType.materialTypes.Count > 1) {
                            material = 1;
                        } else {
                            collection = 1;
                        }
                    }
                } else if (renovation.Type == 2) {
                    // Walls and floors skip material index 0.
                    if (material == 0) {
                        material = 1;
                    }
                }
            }

            continueFortuneButtons.gameObject.SetActive(true);
        }
        // Trims the newline appended after the pitfall description. For a fortune the text stays
        // empty.
        descriptionText.gameObject.GetComponent<HFTextUIHelper>().text = description.TrimEnd('\n', '\r');

        fortunePitfall.SetActive(true);
        fortunePitfall.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(() => { return; }, 0f);
    }

    /// <summary>
    /// Whole-number division truncates. Example: 2,500,000 shows as "$2m", 15,600 as "$15k", and
    /// exactly 10,000 as "$10000", because the comparisons are strict.
    /// </summary>
    string FormatAmount(int amount) {
        if (amount > 1000000) {
            return "$" + Mathf.FloorToInt(amount / 1000000) + "m";
        } else if (amount > 10000) {
            return "$" + Mathf.FloorToInt(amount / 1000) + "k";
        } else {
            return "$" + amount;
        }
    }

    /// <summary>
    /// Always reads the current template, even when Setup used the owned house's template. It
    /// decodes the same packed value as Setup, and the decoded collection selects the structure or
    /// prop entry. For walls, floors and furniture, material indexes the metadata type's material
    /// list. Breakable returns a fixed ID and leaves chosenMaterial empty; any other type returns
    /// null.
    /// </summary>
    public RenovationType GetRenovationType(RenovationInProgress currentRenovation, out string chosenMaterial) {
        Template templateData = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate, false);

        chosenMaterial = string.Empty;

        int collection = currentRenovation.Collection;
        int material = 0;

        // get collection numbers
        if (currentRenovation.Collection >= 10000) {
            collection = Mathf.FloorToInt(currentRenovation.Collection / 10000);
            material = Mathf.FloorToInt((currentRenovation.Collection - (collection * 10000)) / 100);
            color = currentRenovation.Collection - ((collection * 10000) + (material * 100));
        } else if (currentRenovation.Collection >= 100) {
            collection = 0;
            material = Mathf.FloorToInt(currentRenovation.Collection / 100);
            color = currentRenovation.Collection - (material * 100);
        } else {
            material = 0;
            // With fewer than 100, the whole value is the colour index and collection falls back
            // to 0.
            color = collection;
            collection = 0;
        }
        // Stored on the instance, together with color above, for Accept to use.
        this.collection = collection;

        int subIndexTracker = 0;
        MetaData metaData;
        MetaDataType chosenMetaDataType;
        if (type == CollectionToolUIScript.CollectionType.walls) {
            ManagerScript.S.GetMetaData(templateData.Rooms[currentRenovation.Room].WallCollection[collection].StructureIndex, out metaData);
            ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out chosenMetaDataType, collection + subIndexTracker, metaData.size, ref subIndexTracker);

            chosenMaterial = chosenMetaDataType.materialTypes[material];
            return new RenovationType() { requiredUnlockedID = metaData.requiredUnlockedID, size = metaData.size, RenoCapabilityString = metaData.renovationCapability };
        } else if (type == CollectionToolUIScript.CollectionType.floors) {
            ManagerScript.S.GetMetaData(templateData.Rooms[currentRenovation.Room].FloorCollection[collection].StructureIndex, out metaData);
            ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out chosenMetaDataType, collection + subIndexTracker, metaData.size, ref subIndexTracker);

            chosenMaterial = chosenMetaDataType.materialTypes[material];
            return new RenovationType() { requiredUnlockedID = metaData.requiredUnlockedID, size = metaData.size, RenoCapabilityString = metaData.renovationCapability };
        } else if (type == CollectionToolUIScript.CollectionType.furniture) {
            ManagerScript.S.GetMetaData(templateData.Rooms[currentRenovation.Room].Props[currentRenovation.Set].Collections[collection].FurnitureIndex, out metaData);
            ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out chosenMetaDataType, collection + subIndexTracker, metaData.size, ref subIndexTracker);

            chosenMaterial = chosenMetaDataType.materialTypes[material];
            return new RenovationType() { requiredUnlockedID = metaData.requiredUnlockedID, size = metaData.size, RenoCapabilityString = metaData.renovationCapability };
        } else if (type == CollectionToolUIScript.CollectionType.breakable) {
            return new RenovationType() { requiredUnlockedID = "SPE03000" };
        } else {
            return null;
        }
    }

    public bool WaitingOnReview {
        get { return waitingOnReview; }
    }

    /// <summary>
    /// The selection screen runs before Continue, because Continue calls GetRenovationType again
    /// and rewrites collection and color. After Continue, this closes the confirm view and restarts
    /// the renovation-icon coroutine.
    /// </summary>
    public void Accept() {
        if (level != 0) {
            if (type == CollectionToolUIScript.CollectionType.furniture) {
                GameUIScript.S.ShowFurnitureSelection(false, -1, -1, level, -1, -1, workingRenovationID);
            } else if (type == CollectionToolUIScript.CollectionType.walls) {
                GameUIScript.S.ShowWallCollectionSelection(false, -1, level, -1, -1, workingRenovationID);
            } else if (type == CollectionToolUIScript.CollectionType.floors) {
                GameUIScript.S.ShowFloorCollectionSelection(false, -1, level, -1, -1, workingRenovationID);
            } else if (type == CollectionToolUIScript.CollectionType.breakable) {
                GameUIScript.S.ShowBreakableSelection(false, -1, workingRenovationID);
            }
        } else {
            // Level 0 reopens the selection on the decoded original collection, material and
            // colour.
            if (type == CollectionToolUIScript.CollectionType.furniture) {
                GameUIScript.S.ShowFurnitureSelection(false, -1, collection, level, material, color, workingRenovationID);
            } else if (type == CollectionToolUIScript.CollectionType.walls) {
                GameUIScript.S.ShowWallCollectionSelection(false, collection, level, material, color, workingRenovationID);
            } else if (type == CollectionToolUIScript.CollectionType.floors) {
                GameUIScript.S.ShowFloorCollectionSelection(false, collection, level, material, color, workingRenovationID);
            } else if (type == CollectionToolUIScript.CollectionType.breakable) {
                GameUIScript.S.ShowBreakableSelection(false, level, workingRenovationID);
            }
        }

        Continue();
        GameUIScript.S.HideRenovationConfirm(true);
        StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
    }

    /// <summary>
    /// Continue runs right away, so any pitfall penalty is charged on cancel too.
    /// GameUIScript.S.Cancel is called from the disappear animation's callback.
    /// </summary>
    public void Cancel() {
        fortunePitfall.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(() => {
            GameUIScript.S.Cancel();
            return;
        }, 2f);

        Continue();
    }

    /// <summary>
    /// Closes out the event: schedules the completion notification, charges any penalty, records
    /// the event as handled and saves the capital change.
    /// </summary>
    public void Continue() {
        waitingOnReview = false;

        string chosenMaterial = string.Empty;
        RenovationType renoType = GetRenovationType(ManagerScript.S.Renovations[workingRenovationID], out chosenMaterial);

        // notification for when they can review it
        if (ManagerScript.S.Deadlines[workingRenovationID] > ManagerScript.S.CurrentTime) {
            // IDs starting with "SCL" or "SCO" get the staging message instead of the renovation
            // message.
            if (renoType.requiredUnlockedID.Substring(0, 3) == "SCL" || renoType.requiredUnlockedID.Substring(0, 3) == "SCO") {
                NotificationScript.S.ScheduleNotification("StagingDone" + workingRenovationID, "Your staging is done! Put on the final touches!", ManagerScript.S.Deadlines[workingRenovationID] - ManagerScript.S.CurrentTime, true);
            } else {
                NotificationScript.S.ScheduleNotification("RenovationDone" + workingRenovationID, "Your renovation is complete! Finish your inspection!", ManagerScript.S.Deadlines[workingRenovationID] - ManagerScript.S.CurrentTime, true);
            }
        }

        // if they had a pitfall, they must pay a penalty
        int penaltyCost = 0;
        if (pitfallMaxCost > 0) {
            if (ManagerScript.S.CurrentTime < renovationDeadline) {
                // Uses the same progress formula as Update, but caps the cost at capital after
                // scaling it.
                float percentageCompleted = 1.0f - ((float)(renovationDeadline - ManagerScript.S.CurrentTime) / (float)renovationTime - RenovationManager.MID_RENOVATION_EVENT_TIME);
                if (percentageCompleted < 0.01f) {
                    percentageCompleted = 0.01f;
                }
                penaltyCost = Mathf.RoundToInt(pitfallMaxCost * percentageCompleted);
            } else {
                penaltyCost = pitfallMaxCost;
            }

            if (penaltyCost > ManagerScript.S.CapitalCurrency) {
                penaltyCost = ManagerScript.S.CapitalCurrency;
            }

            ManagerScript.S.CapitalCurrency -= penaltyCost;
            if (saveState != null) {
                // The penalty also counts toward the owned house's investment.
                saveState.Investment += penaltyCost;
            }
        }

        // Writes 2 into HadEvents for this renovation.
        ManagerScript.S.HadEvents[workingRenovationID] = 2;
        ManagerUIScript.S.SetDisplayCapital(ManagerScript.S.CapitalCurrency, true);
        fortunePitfall.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(() => {
            fortunePitfall.gameObject.SetActive(false);
            return;
        }, 2f);

        // Passes the negative penalty, which is 0 for a fortune, as the capital change.
        ManagerScript.S.UpdateUserData(capitalChange: -penaltyCost, updateConsultation: false, updateRenovations: false, updateCurrentBalance: false, updateTileData: false);
    }
}
