/*
 * Shows the market heat of the current neighborhood and a completion bar for the current house.
 * Update polls the market index about once per second and swaps the heat icon's color and sprite
 * by band. UpdateReturn shows the bar, gets the completed fraction from AppraiseHouse (soft price
 * of renovated items over soft price of all counted items), animates the fill with a red, yellow
 * and green color, and checks an achievement when the house is fully done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarUIScript : MonoBehaviour {
    public Image heatIndex;

    public Color hotColor;
    public Color coldColor;

    public GameObject progressBar;
    public Image progressFill;
    /// <summary>
    /// Starting timer equal to time makes the first frame refresh at once, since 1.0 plus any
    /// deltaTime exceeds 1.0.
    /// </summary>
    private float timer = 1.0f;
    private float time = 1.0f;

    void Awake() {
    }

    void Update() {
        timer += Time.deltaTime;
        if (timer > time) {
            float marketIndexAmt = ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID);

            // Bands: (1.0, 1.1) warm, (0.9, 1.0) cold, below 0.9 freezing, (1.1, 1.2] hot, above
            // 1.2 fire. An index of exactly 0.9, 1.0 or 1.1 matches no band and keeps the previous
            // icon.
            if (marketIndexAmt > 1.0f && marketIndexAmt < 1.1f) {
                heatIndex.color = hotColor;
                heatIndex.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_warm");
            } else if (marketIndexAmt < 1.0f && marketIndexAmt > 0.9f) {
                heatIndex.color = coldColor;
                heatIndex.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_cold");
            } else if (marketIndexAmt < 0.9f) {
                heatIndex.color = coldColor;
                heatIndex.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_freezing");
            } else if (marketIndexAmt > 1.1f && marketIndexAmt <= 1.2f) {
                heatIndex.color = hotColor;
                heatIndex.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_hot");
            } else if (marketIndexAmt > 1.2f) {
                heatIndex.color = hotColor;
                heatIndex.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_fire");
            }
            // Reset only after a refresh, so deltaTime builds up to the next one.
            timer = 0.0f;
        }
    }

    public void UpdateReturn() {
        float bonusAmount = 0.0f;

        GameUIScript.S.HideProgressBar(false);
        SaveState state = ManagerScript.S.SaveState;

        // Returns a fraction from 0 to 1, or 0 when nothing in the house carries a price.
        float progressPercentage = AppraiseHouse(state, out bonusAmount);
        StartCoroutine(UpdateProgressBar(progressPercentage));

        // A fraction of 1 needs every counted item renovated.
        if (progressPercentage >= 1.0f) {
            ManagerScript.S.AchievementManagerCheckAchievements("FREN0", 0, string.Empty);
        }
    }

    IEnumerator UpdateProgressBar(float newProgressFillAmt) {
        // Values outside 0 to 1 leave the bar as it is.
        if (newProgressFillAmt < 0 || newProgressFillAmt > 1) { yield break; }
        float increment = 0.1f;
        float startingPoint = progressFill.fillAmount;
        float difference = newProgressFillAmt - startingPoint;

        float redCutoff = 0.5f;
        float yellowCutoff = 0.625f;
        float fullGreenCutoff = 0.75f;

        // About ten steps of 0.1, one per frame; float drift pushes the tenth step just past 1.0,
        // so the loop stops there. From 0.2 to 0.7 the fill goes 0.25, 0.30 and so on to 0.7.
        while (increment < 1.05f) {
            progressFill.fillAmount = startingPoint + (difference * increment);
            increment += 0.1f;

            //change colors
            if (progressFill.fillAmount < redCutoff) {
                progressFill.color = Color.red;
            } else if (progressFill.fillAmount < yellowCutoff) {
                // Blends across each band; a fill of 0.5625 sits halfway between red and yellow.
                progressFill.color = Color.Lerp(Color.red, Color.yellow, (progressFill.fillAmount - redCutoff) / (yellowCutoff - redCutoff));
            } else if (progressFill.fillAmount < fullGreenCutoff) {
                progressFill.color = Color.Lerp(Color.yellow, Color.green, (progressFill.fillAmount - yellowCutoff) / (fullGreenCutoff - yellowCutoff));
            } else {
                progressFill.color = Color.green;
            }

            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public float AppraiseHouse(SaveState saveState, out float bonusAmount) {
        // The house comes from the current neighborhood's city, and its template file supplies the
        // rooms used for pricing.
        House house = ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].NeighborhoodCityName].Houses[ManagerScript.S.CurrentHouseID];
        
        int possibleAppraiseHouseAmt = 0;
        int appraiseHouseAmt = 0;
        bonusAmount = 0.0f;

        Template template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, house.HouseTemplateFileName, false);
        foreach (Renovation reno in saveState.Renovations) {
            // Renovations in rooms linked to another room are skipped; RoomTypes is indexed by
            // Room - 1, while Rooms below uses Room directly.
            if (reno.Room > 0 && template.RoomTypes[reno.Room - 1].LinkedToRoom.Count > 0) { continue; }
            int coIndex = reno.Collection;
            int subIndex = 0;
            // Collection packs two indexes: 30512 gives coIndex 3 and subIndex 5; 742 gives
            // coIndex 0 and subIndex 7; below 100 both are 0.
            if (reno.Collection >= 10000) {
                coIndex = Mathf.FloorToInt((float)reno.Collection / 10000.0f);
                subIndex = Mathf.FloorToInt ((float)(reno.Collection - (coIndex * 10000)) / 100.0f);
            } else if (reno.Collection >= 100) {
                coIndex = 0;
                subIndex = Mathf.FloorToInt((float)reno.Collection / 100.0f);
            } else {
                subIndex = 0;
                coIndex = 0;
            }
            int softPrice = 0;
            int hardPrice = 0;

            int unlockedIndex = 0;

            if (reno.Type == (int)RenovationManager.RenovationType.Floor) {
                // An empty structure id means the slot holds nothing to price, so it adds nothing
                // to either total.
                if (template.Rooms[reno.Room].FloorCollection[coIndex].StructureIndex != string.Empty) {
                    MetaData currentMetaData;
                    ManagerScript.S.GetMetaData(template.Rooms[reno.Room].FloorCollection[coIndex].StructureIndex, out currentMetaData);
                    string requiredUnlockedID = currentMetaData.requiredUnlockedID;

                    //Check if there is a meta type and if this is locked
                    MetaDataType currentMetaDataType;
                    // When the metadata has a meta type, the unlock id that sets the price is
                    // taken from that type's requiredIDs at subIndex.
                    if (ManagerScript.S.GetMetaDataType(currentMetaData.metaTypeID, out currentMetaDataType, unlockedIndex, currentMetaData.size, ref unlockedIndex)) {
                        requiredUnlockedID = currentMetaDataType.requiredIDs[subIndex];
                    }

                    ManagerScript.S.AppraiseManagerGetRenoSoftPrice(currentMetaData.size, requiredUnlockedID, out softPrice, out hardPrice);
                    // Every priced item counts toward the possible total; only renovated ones
                    // count toward the achieved total.
                    possibleAppraiseHouseAmt += softPrice;

                    if (reno.Renovated) {
                        appraiseHouseAmt += softPrice;
                    }
                }
            } else if (reno.Type == (int)RenovationManager.RenovationType.Wall) {
                if (template.Rooms[reno.Room].WallCollection[coIndex].StructureIndex != string.Empty) {
                    MetaData currentMetaData;
                    ManagerScript.S.GetMetaData(template.Rooms[reno.Room].WallCollection[coIndex].StructureIndex, out currentMetaData);
                    string requiredUnlockedID = currentMetaData.requiredUnlockedID;

                    //Check if there is a meta type and if this is locked
                    MetaDataType currentMetaDataType;
                    if (ManagerScript.S.GetMetaDataType(currentMetaData.metaTypeID, out currentMetaDataType, unlockedIndex, currentMetaData.size, ref unlockedIndex)) {
                        requiredUnlockedID = currentMetaDataType.requiredIDs[subIndex];
                    }

                    ManagerScript.S.AppraiseManagerGetRenoSoftPrice(currentMetaData.size, requiredUnlockedID, out softPrice, out hardPrice);
                    possibleAppraiseHouseAmt += softPrice;

                    if (reno.Renovated) {
                        appraiseHouseAmt += softPrice;
                    }
                }
            } else if (reno.Type == (int)RenovationManager.RenovationType.Furniture) {
                // Furniture is looked up by prop set and passes its staging flag to the price
                // lookup.
                if (template.Rooms[reno.Room].Props[reno.Set].Collections[coIndex].FurnitureIndex != string.Empty) {
                    MetaData currentMetaData;
                    ManagerScript.S.GetMetaData(template.Rooms[reno.Room].Props[reno.Set].Collections[coIndex].FurnitureIndex, out currentMetaData);
                    string requiredUnlockedID = currentMetaData.requiredUnlockedID;

                    //Check if there is a meta type and if this is locked
                    MetaDataType currentMetaDataType;
                    if (ManagerScript.S.GetMetaDataType(currentMetaData.metaTypeID, out currentMetaDataType, unlockedIndex, currentMetaData.size, ref unlockedIndex)) {
                        requiredUnlockedID = currentMetaDataType.requiredIDs[subIndex];
                    }

                    ManagerScript.S.AppraiseManagerGetRenoSoftPrice(currentMetaData.size, requiredUnlockedID, out softPrice, out hardPrice, currentMetaData.isStaging);
                    possibleAppraiseHouseAmt += softPrice;
                    if (reno.Renovated) {
                        appraiseHouseAmt += softPrice;
                    }
                }
            }
        }

        // The ratio is guarded so a house with no priced items yields 0 instead of dividing by
        // zero.
        return possibleAppraiseHouseAmt > 0 ? (float)appraiseHouseAmt / possibleAppraiseHouseAmt : 0f;
    }
}
