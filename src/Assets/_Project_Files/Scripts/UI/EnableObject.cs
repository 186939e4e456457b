/*
 * Exposes EnableObj, which sets the assigned target GameObject active.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableObject : MonoBehaviour {

    public GameObject target;

    public void EnableObj()
    {
        target.SetActive(true);
    }
}
