/*
 * Shows the manager's product price table as a list of product buttons and copies the manager's
 * transaction status into a text bar every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreUIScript : MonoBehaviour {
    RectTransform ProductList;
    Text StatusTextBar;

    public void Setup() {
        for(int i = 0; i < ProductList.transform.childCount; i++) {
            Destroy(ProductList.transform.GetChild(i).gameObject);
        }

        // Each entry puts its value in child 0, its key in child 1 and a fixed 1 in child 2.
        foreach(KeyValuePair<string, string> entry in ManagerScript.S.ProductPriceTable) {
            GameObject productButton = Instantiate(Resources.Load("UI/ProductButton"), Vector3.zero, Quaternion.identity) as GameObject;
            productButton.transform.GetChild(0).GetComponent<Text>().text = entry.Value.ToString();
            productButton.transform.GetChild(1).GetComponent<Text>().text = entry.Key;
            productButton.transform.GetChild(2).GetComponent<Text>().text = "1";
            productButton.transform.SetParent(ProductList.transform, false);
        }
    }

	void Awake () {
        // References are cached in Awake, so Setup and Update find them even if Start has not yet
        // run.
        ProductList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
        StatusTextBar = transform.GetChild(4).GetComponent<Text>();
	}
	
	void Start () {
	}
	
	void Update () {
        StatusTextBar.text = ManagerScript.S.TransactionStatus;
	}
}
