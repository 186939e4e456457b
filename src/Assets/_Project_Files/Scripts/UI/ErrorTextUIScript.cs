/*
 * Singleton error label that clears itself. While its text is non-empty, Update adds frame time to
 * a timer. Once fadeTime seconds have passed, it empties the text, resets the timer and
 * deactivates the object.
 */
using UnityEngine;

public class ErrorTextUIScript : MonoBehaviour {
	
	public static ErrorTextUIScript S;
	
	private HFTextUIHelper errorText;
	
	private float timer;
	
	public float fadeTime = 5f;
	
	
	// Use this for initialization
	void Awake () {
		S = this;
		errorText = base.gameObject.GetComponent<HFTextUIHelper>();
	}
	
	// Update is called once per frame
	void Update () {
		if(errorText != null) {
			if(errorText.text != string.Empty) {
				timer += Time.deltaTime;
				if(timer > fadeTime) {
					errorText.text = string.Empty;
					// Resetting here means the next message starts counting from zero.
					timer = 0;
					gameObject.SetActive(false);
				}
			}
		}
	}
	
	public string Error {
		set {
		}
	}
}
