using UnityEngine;
using UnityEngine.UI;

// The store's "hire a worker" button (StoreUIScript_NoneDev.workerButton): its icon and the next worker's price in hearts.
public class BuyMoreWorkersButton : MonoBehaviour
{
    public Button button;
    public Image icon;
    public Text price;

    public void MakeInteractable(bool interactable)
    {
        button.interactable = interactable;
    }
}
