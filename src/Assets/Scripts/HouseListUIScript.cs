/*
 * Rebuilds a scroll list with one HouseButton row for each SaveState owned by the named player.
 * For each state it looks up the neighborhood from HouseOwned.x, and the house name from that
 * neighborhood's city Houses at index HouseOwned.y. An unknown neighborhood gives a disabled row
 * with a notice instead. Finally it sizes the content to the row count and scrolls to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Networking;

public class HouseListUIScript : MonoBehaviour
{
    private HFTextUIHelper nameText;
    private ScrollRect scrollRect;
    private RectTransform houseList;

    private void Awake()
    {
        nameText = transform.GetChild(0).GetComponent<HFTextUIHelper>();
        scrollRect = transform.GetChild(1).GetComponent<ScrollRect>();
        houseList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
    }

    public void Setup(List<SaveState> saveStates, string name)
    {
        int num = 0;
        nameText.text = name + "'s Houses";
        List<SaveState> sortedStates = saveStates;
        for (int i = 0; i < houseList.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop runs and old rows disappear afterward.
            Destroy(houseList.transform.GetChild(i).gameObject);
        }
        for(int i = 0; i < sortedStates.Count; i++)
        {
            num++;
            GameObject button = (GameObject)Instantiate(Resources.Load("UI/HouseButton"), Vector3.zero, Quaternion.identity);
            Neighborhood neighborhood;
            bool res = ManagerScript.S.Neighborhoods.TryGetValue((int)sortedStates[i].HouseOwned.x, out neighborhood);
            if (res)
            {
                // The row index i is passed as the id, so the visit button reports the house's
                // position in saveStates.
                button.transform.GetComponent<HouseButtonScript>().Setup((int) sortedStates[i].HouseOwned.x, (int)sortedStates[i].HouseOwned.y,
                    neighborhood.NeighborhoodName, ManagerScript.S.Cities[neighborhood.NeighborhoodCityName].Houses[(int)sortedStates[i].HouseOwned.y].HouseName, i, true);
            }
            else
            {
                button.transform.GetComponent<HouseButtonScript>().Setup(-1, -1, string.Empty, "Does not have access to neighborhood", i, false);
            }


            button.transform.SetParent(houseList.transform, false);
        }

        // Each row gets 60 units of height, so five houses give a content height of 300.
        houseList.sizeDelta = new Vector2(1, num * 60);
        // A normalized position of 1 is the top of the list.
        scrollRect.verticalNormalizedPosition = 1;
    }
}
