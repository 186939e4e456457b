/*
 * Copies the price typed in this input field into GridSystemScript.S.LotPrice on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotPriceUIScript : MonoBehaviour {

    private InputField priceField;

    void Start() {
        priceField = gameObject.GetComponent<InputField>();

        priceField.onValueChanged.AddListener(
            delegate (string a) {
                int price;
                // Empty or non-numeric text such as "-" leaves the last valid price in place.
                if (int.TryParse(priceField.text, out price)) {
                    GridSystemScript.S.LotPrice = price;
                }
            }
        );
    }

    public void SetPrice(int value) {

    }
}
