using UnityEngine;
using UnityEngine.UI;

// A hearts pack of the store (StoreUIScript_NoneDev.buyBloodButtons): its price, in the store's currency.
public class BuyHardCurrencyButton : MonoBehaviour
{
    public Text price;

    public void MakeInteractable(bool interactable)
    {
        GetComponent<Button>().interactable = interactable;
    }
}
