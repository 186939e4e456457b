using UnityEngine;
using UnityEngine.UI;



public class DeleteOfferButton : MonoBehaviour
{
    private Button RejectButton;

    // Use this for initialization
    void Start() {

        // A child named "DeleteButton" must exist. If it does not, Find returns null and
        // GetComponent throws.
        RejectButton = transform.Find("DeleteButton").GetComponent<Button>();
        RejectButton.onClick.AddListener(() => DeleteClicked());



    }

    // Update is called once per frame
    void Update() {

    }

    public void DeleteClicked() {
        Debug.Log("delete");
    }


    public void AcceptClicked() {
        Debug.Log("accept");

    }
}
