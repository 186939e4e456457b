/*
 * Shows an avatar code from HFAvatarGenerator by turning on the page that matches the character
 * count and filling each slot's child Images with sprites looked up by part key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HFAvatarMaker : MonoBehaviour
{
    public GameObject[] page;

    public void SetSlot(GameObject slot, string HeadNumber, string HeadR, string HeadG, string HeadB)
    {

    }

    private void SetSlot(string[] splitArray, int avatarNum)
    {
        // Part group i is at splitArray[i + 1], because index 0 holds the count.
        for (int i = 0; i < avatarNum; i++)
        {
            List<string> spriteNames = new List<string>(splitArray[i + 1].Split(','));
            spriteNames.RemoveAll(x => x == " ");
            // Slot children are named "0", "1" and so on; each child gets the matching part
            // sprite, and any children beyond the number of parts are hidden.
            for (int k = 0; k < page[avatarNum -1].transform.Find("Slot" + i).childCount; k++)
            {
                if (k < spriteNames.Count)
                {
                    page[avatarNum -1].transform.Find("Slot" + i + "/" + k).gameObject.SetActive(true);
                    page[avatarNum -1].transform.Find("Slot" + i + "/" + k).gameObject.GetComponent<Image>().sprite = ManagerScript.S.Avatars[spriteNames[k]];

                }
                else
                {
                    page[avatarNum -1].transform.Find("Slot" + i + "/" + k).gameObject.SetActive(false);
                }

            }
        }
    }

    public void ShowAvatar(string avatarCode)
    {
        string[] splitArray = avatarCode.Split('|');
        // A code with no "|" is ignored, and int.Parse throws if the count is not a number.
        if (splitArray.Length > 1)
        {
            int avatarNum = int.Parse(splitArray[0]);
            switch (avatarNum)
            {
                case 1:
                    page[0].SetActive(true);
                    page[1].SetActive(false);
                    break;
                case 2:
                    page[0].SetActive(false);
                    page[1].SetActive(true);
                    break;
            }
            SetSlot(splitArray, avatarNum);
        }
    }
}
