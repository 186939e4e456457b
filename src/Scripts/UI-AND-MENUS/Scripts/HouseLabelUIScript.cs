/*
 * Places a text label over a house's on-screen position each frame and hides the label while the
 * house is outside the camera view.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseLabelUIScript : MonoBehaviour {
    private GameObject house;
    private Text houseLabel;
    private RectTransform houseRect;

    void Start() {
        houseLabel = transform.GetChild(0).GetComponent<Text>();
        houseRect = transform.GetChild(0).GetComponent<RectTransform>();
        // The label stays hidden until a house is set and falls inside the view.
        houseLabel.gameObject.SetActive(false);
    }

    void Update() {
        if(house != null) {
            Vector3 screenPos = Camera.main.WorldToViewportPoint(house.transform.position);
            // Viewport coordinates run from 0 to 1 across the camera view, so anything outside
            // that open range is off-screen.
            if (screenPos.x > 0 && screenPos.x < 1 && screenPos.y > 0 && screenPos.y < 1){
                // Centers the label horizontally on the house: at x 0.5 on a 1920-wide screen with
                // a 200-wide label, the x position is 960 − 100 = 860.
                houseRect.anchoredPosition3D = new Vector3(screenPos.x * Screen.width - houseRect.rect.width/2, screenPos.y * Screen.height, screenPos.z);
                houseLabel.gameObject.SetActive(true);
            } else {
                houseLabel.gameObject.SetActive(false); 
            }

        }  
    }

    public void SetHouse(GameObject house) {
        this.house = house;
    }
}
