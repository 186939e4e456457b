using UnityEngine;

public class AlwaysFaceCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The object faces along the camera's own axis, not towards the camera position, so it
		// stays parallel to the screen.
		transform.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
	}
}
