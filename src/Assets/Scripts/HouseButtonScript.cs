/*
 * Drives one row of a friend's house list, with children in a fixed order: 0 is the label, 1 the
 * visit button, 2 the consult button. Awake caches them, and Setup, called later, fills the label
 * and sets which buttons are enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HouseButtonScript : MonoBehaviour
{
    private int id = -1;
    private Button visitButton;
    private Button consultButton;
    private HFTextUIHelper text;

    void Awake()
    {
        text = transform.GetChild(0).GetComponent<HFTextUIHelper>();
        visitButton = transform.GetChild(1).GetComponent<Button>();
        consultButton = transform.GetChild(2).GetComponent<Button>();
    }
    // Start is called before the first frame update
    void Start()
    {
        visitButton.onClick.AddListener(() =>
        {
            ManagerScript.S.VisitingConsultRoom = -1;
            // Clears VisitingConsultRoom, then passes the row id and -1 to the FriendsListUIScript
            // five parents up.
            transform.parent.parent.parent.parent.parent.GetComponent<FriendsListUIScript>().VisitHome(id,-1);
        });

        consultButton.onClick.AddListener(() =>
        {
        });
    }

    public void Setup(int neighborhoodID, int houseID, String neighborhood, String houseName, int id, bool valid)
    {
        // When the neighborhood name is empty, the label shows only the house name.
        if(neighborhood != String.Empty)
        {
            text.text = neighborhood + ", " + houseName;
        }
        else
        {
            text.text = houseName;
        }
        this.id = id;
        visitButton.interactable = valid;
        // Consult starts disabled and is enabled only for a valid house that has a matching entry
        // in FriendConsultationData.
        consultButton.interactable = false;
        if(valid)
        {
            // Test if it has a consulted menu to update
            if(ManagerScript.S.FriendConsultationData.Consultations.FindIndex(x => x.Neighborhood == neighborhoodID && x.House == houseID) > -1)
            {
                consultButton.interactable = true;
            }
        }
    }
}
