/*
 * Builds the scrollable list of open consultations for one house and lets the player pick one to
 * visit. Setup clears the old rows, creates a ConsultButton for each matching consultation that
 * has not yet expired, disables rows that cannot take more work, and sizes the content. A row
 * click calls Selected, which records the choice on the manager and enables the visit button;
 * VisitHomeForConsultation then opens the home.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsultationListUIScript : MonoBehaviour
{

    ScrollRect scrollRect;
    RectTransform consultationList;
    Button visitButton;

    int id = -1;

    // Use this for initialization
    void Awake()
    {
        scrollRect = transform.GetChild(1).GetComponent<ScrollRect>();
        consultationList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
        visitButton = transform.GetChild(3).GetComponent<Button>();
        // Stays disabled until Selected is called.
        visitButton.interactable = false;
    }

    public void Setup(string templateFileName, ConsultationData consulationData, int neighborhoodID, int houseID, bool donating, int id)
    {
        int displayCount = 0;
        // Destroy takes effect at the end of the frame, so childCount stays constant and indexing
        // by j reaches every old row.
        for (int j = 0; j < consultationList.transform.childCount; j++)
        {
            Destroy(consultationList.transform.GetChild(j).gameObject);
        }

        for (int i = 0; i < consulationData.Consultations.Count; i++)
        {
            RenovationInProgress consultation = consulationData.Consultations[i];
            if (consultation.Neighborhood == neighborhoodID &&
                  consultation.House == houseID &&
                  consulationData.Deadlines[i] > ManagerScript.S.CurrentTime)
            {
                displayCount++;
                GameObject collectionButton = (GameObject)Instantiate(Resources.Load("UI/ConsultButton"), Vector3.zero, Quaternion.identity);
                // Instantiate runs the button's Awake, so its text reference is ready here; the
                // consultation index i becomes the button's id.
                collectionButton.GetComponent<ConsultationButtonScript>().Setup(
                                                                        templateFileName,
                                                                        consulationData.Consultations[i].Room,
                                                                        (CollectionToolUIScript.CollectionType)consulationData.Consultations[i].Type,
                                                                        consulationData.Consultations[i].Set,
                                                                        i);

                //If using this save method, don't allow them to get more
                if ((CloudStorageDataManager.usingCouldStorageType == CloudStorageType.S3 && consulationData.Donations.Count >= ManagerScript.MAX_DONATIONS) ||
                    (ManagerScript.S.Escrows.Count >= ManagerScript.MAX_CONSULTATIONS || 
                     ManagerScript.S.Escrows.FindIndex(x => x.Consultation.Neighborhood == consultation.Neighborhood &&
                                                            x.Consultation.House == consultation.House &&
                                                            x.Consultation.Room == consultation.Room &&
                                                            x.Consultation.Type == consultation.Type &&
                                                            x.Consultation.Set == consultation.Set) > -1))
                {
                    // A row is disabled when S3 storage already holds the donation maximum, when
                    // escrows reach the consultation maximum, or when an escrow already covers the
                    // same neighborhood, house, room, type and set.
                    collectionButton.GetComponent<Button>().interactable = false;
                }

                // Passing false keeps the prefab's local layout instead of its world position.
                collectionButton.transform.SetParent(consultationList.transform, false);
            }
        }

        // Each row takes 30 units of height, e.g. 4 rows give 120; a position of 1 scrolls to the
        // top.
        consultationList.sizeDelta = new Vector2(1, displayCount * 30);
        scrollRect.verticalNormalizedPosition = 1;

        this.id = id;
    }

    public void Selected(int id, int room, int type, int set)
    {
        ManagerScript.S.VisitingConsultRoom = room;
        // Neighborhood, house and the remaining fields are -1 or zero; only room, type and set
        // describe the choice.
        ManagerScript.S.VisitingConsultation = new RenovationInProgress(-1, -1, room, type, set, -1, false, 0, 0, 0, 0);
        visitButton.interactable = true;
    }

    public void VisitHomeForConsultation()
    {
        transform.parent.parent.GetComponent<FriendsListUIScript>().VisitHome(id, -1);
    }
}
