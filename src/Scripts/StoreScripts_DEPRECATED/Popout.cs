using UnityEngine;
using UnityEngine.UI;

// A store popout panel (StoreUIScript_NoneDev's purchase confirmation and "not enough hearts" alert): the references
// the store fills in; `name` is the item name's Text, in place of the object's name.
public class Popout : MonoBehaviour
{
    public Button confirm;
    public Text description;
    public new Text name;
    public Text amount;
    public Text price;
    public Image icon;
    public GameObject loadingIcon;
}
