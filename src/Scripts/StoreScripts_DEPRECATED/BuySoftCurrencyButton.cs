using UnityEngine;
using UnityEngine.UI;

// An elbow grease pack of the store (StoreUIScript_NoneDev.buySoftCurrencyButtons): its icon, the amount it adds
// and its price in hearts.
public class BuySoftCurrencyButton : MonoBehaviour
{
    public Image icon;
    public Text amount;
    public Text price;

    public void MakeInteractable(bool interactable)
    {
        GetComponent<Button>().interactable = interactable;
    }
}
