/*
 * Caches the Dropdown on this object in Awake, so that Start, which runs later, can attach its
 * value-changed listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class BreakableWallSetDropdownScript : MonoBehaviour {
    private Dropdown dropDown;

    void Awake() {
        dropDown = gameObject.GetComponent<Dropdown>();
    }

    void Start() {
        dropDown.onValueChanged.AddListener(delegate { });
    }

    public void Setup() {
    }
}
