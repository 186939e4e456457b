/*
 * Hooks Unity's enable and disable callbacks; both bodies are empty.
 */
using UnityEngine;

public class EnableDisableChecker : MonoBehaviour {
    void OnEnable () {
    }
	
    void OnDisable()
    {
    }
}
