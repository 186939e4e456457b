/*
 * Handles an overworld tree that grants a one-time currency drop for the city whose index is its
 * parent object's name. Start asks ManagerScript whether the (-1, cityIndex+1) record is already
 * collected and, for an uncollected tree in an unlocked neighborhood, shows the beam glow and
 * creates a UI icon that later plays the collect particles. Collect marks the matching
 * visited-seed record, sends the seed list to cloud storage, and applies the returned balances in
 * the success callback or restores the record in the error callback. The shared CollectingFromTree
 * flag keeps a second collect from starting while one is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagnoliaTreeOverworldCollectScript : MonoBehaviour
{
    GameObject leafEmitter;
    GameObject uiParticleEmitter;
    GameObject collectVFX;

    /// <summary>
    /// Starts true and is overwritten in Start; because Unity runs OnEnable before Start, the null
    /// collectVFX guard there skips the glow logic until Start has run.
    /// </summary>
    bool collected = true;
    bool sweatOnly;
    int cityIndex = -1;
    void Start()
    {
        // The parent's name must parse as an integer or int.Parse throws; the stored index is used
        // as cityIndex+1 when matching records.
        cityIndex = int.Parse(transform.parent.name);
        collected = ManagerScript.S.HouseManagerVisitedHouseCollected(-1, cityIndex+1, true);
        leafEmitter = transform.Find("Collectible_Tree/FX_Leaf_1").gameObject;
        collectVFX = transform.Find("Collectible_Tree/FX_Tree_BeamGlow_1").gameObject;
        // The tree counts as unlocked when its index is below the Neighborhood value of the
        // current level's progression row (level is 1-based, hence -1); with Neighborhood 3, trees
        // under parents "0", "1" and "2" qualify.
        if (!collected && int.Parse(transform.parent.name) < ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl-1].Neighborhood)
        {
            uiParticleEmitter = (GameObject)Instantiate(Resources.Load("UI/FriendOpenHouseIcon"), Vector3.zero, Quaternion.identity);
            uiParticleEmitter.transform.SetParent(OverworldManagerScript.S.CollectionIconManager.transform, false);
            uiParticleEmitter.transform.Find("Icon").GetComponent<Image>().enabled = false;
            uiParticleEmitter.GetComponent<SoftCurrencyCollectIconScript>().SetObj(gameObject);
            collectVFX.SetActive(!collected);
        }
        else
        {
            collectVFX.SetActive(false);
        }
        leafEmitter.SetActive(false);
    }

    public void Collect()
    {
        // Returns early for a locked tree, while another tree's collect is pending, or when sweat
        // is already at its cap.
        if (int.Parse(transform.parent.name) >= ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].Neighborhood || ManagerScript.S.CollectingFromTree ||
            ManagerScript.S.Sweat >= ManagerScript.S.MaxSweat)
        {
            return;
        }
        if (!collected)
        {
            // Creates the icon when Start did not, for example if the tree became unlocked after
            // Start ran.
            if (uiParticleEmitter == null)
            {
                uiParticleEmitter = (GameObject)Instantiate(Resources.Load("UI/FriendOpenHouseIcon"), Vector3.zero, Quaternion.identity);
                uiParticleEmitter.transform.SetParent(OverworldManagerScript.S.CollectionIconManager.transform, false);
                uiParticleEmitter.transform.Find("Icon").GetComponent<Image>().enabled = false;
                uiParticleEmitter.GetComponent<SoftCurrencyCollectIconScript>().SetObj(gameObject);
            }
            // Pre-collect balances, used after the cloud call to work out how much was gained.
            int lastSweat = ManagerScript.S.Sweat;
            int lastBlood = ManagerScript.S.Blood;

            int found = ManagerScript.S.VisitedSeeds.FindIndex(x => x.x == cityIndex + 1 && x.y == -1);
            // Set before the asynchronous call; both callbacks reset it.
            ManagerScript.S.CollectingFromTree = true;
            if (found > -1)
            {
                Vector4 visitedSeed = ManagerScript.S.VisitedSeeds[found];
                // Negating x makes the record stop matching the lookup above, whose x is
                // cityIndex+1; visitedSeed keeps the original for the error path.
                ManagerScript.S.VisitedSeeds[found] = new Vector4(-visitedSeed.x, visitedSeed.y, visitedSeed.z, visitedSeed.w);

                CloudStorageDataManager.HF_CollectRandomDrop(ManagerScript.S.VisitedSeeds,
                    new CloudStorageDataManager.CloudStorageGetUserVirtualCurrencySuccessCallback((List<CloudStorageCurrencyInformation> result) =>
                    {
                        bool bloodCollected = false;
                        Debug.Log("Operation Success");
                        // The callback reads index 0 as blood and index 1 as sweat.
                        ManagerScript.S.Blood = result[0].currentBalance;
                        ManagerScript.S.Sweat = result[1].currentBalance;

                        //Particle effect
                        uiParticleEmitter.GetComponent<SoftCurrencyCollectIconScript>().Collect(UIParticleManager.PARTICLE_TYPE.SWEAT);
                        //Update Display
                        ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
                        // Blood is shown only outside sweat-only mode and only if its balance
                        // actually changed.
                        if (!sweatOnly && result[0].currentBalance != lastBlood)
                        {
                            uiParticleEmitter.GetComponent<SoftCurrencyCollectIconScript>().Collect(UIParticleManager.PARTICLE_TYPE.BLOOD);
                            ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
                            bloodCollected = true;
                        }

                        //Analytics
                        AnalyticsManager.RESOURCE collectedResource = bloodCollected ? AnalyticsManager.RESOURCE.BLOOD : AnalyticsManager.RESOURCE.SWEAT;
                        // Reports the blood gain if blood changed, otherwise the sweat gain; e.g.
                        // lastBlood 10 and new Blood 15 reports 5.
                        int amountCollected = bloodCollected ? ManagerScript.S.Blood - lastBlood : ManagerScript.S.Sweat - lastSweat;
                        AnalyticsManager.S.RegisterMagnoliaTreeDrop(collectedResource, amountCollected);

                        ManagerScript.S.CollectingFromTree = false;
                    }),
                    new CloudStorageDataManager.HF_ErrorCallback((string error) =>
                    {
                        // Puts the original record back so the drop can be collected again.
                        ManagerScript.S.VisitedSeeds[found] = visitedSeed;
                        Debug.Log("Operation failed");
                        ManagerScript.S.CollectingFromTree = false;
                    }));
            }
            // These run right after the request is sent, before either callback, and also when no
            // matching record was found.
            collectVFX.SetActive(false);
            collected = true;
            leafEmitter.SetActive(true);
        }
    }

    // The tutorial's collect (IG_MS_CollectTree): the same drop, shown as elbow grease only.
    public void CollectSweatOnly()
    {
        sweatOnly = true;
        Collect();
    }

    /// <summary>
    /// Hides both effects while disabled; the null checks cover disabling before Start has found
    /// them.
    /// </summary>
    private void OnDisable()
    {
        if (collectVFX != null)
        {
            collectVFX.SetActive(false);
        }
        if (leafEmitter != null)
        {
            leafEmitter.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the glow again on re-enable using the same collected-and-unlocked test as Start.
    /// </summary>
    private void OnEnable()
    {
        if (GameManagerScript.S != null && collectVFX != null)
        {
            if (!collected && int.Parse(transform.parent.name) < ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1].Neighborhood)
            {
                collectVFX.SetActive(!collected);
            }
            else
            {
                collectVFX.SetActive(false);
            }
        }
    }
}
