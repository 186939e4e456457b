/*
 * Keeps a UI image at the screen position of a target Transform. The image shows only while the
 * house renderer is visible, the target is under 20 units from the main camera, and no collider
 * lies between them.
 */
using UnityEngine;

public class PositionToTarget : MonoBehaviour {

	private static float maxDistance = 20;

	/// <summary>
	/// Static, so every instance shares the first main camera found.
	/// </summary>
	private static Camera player;
	private float depth;
	private Transform target;
	private Renderer parent; //the house we're trying to match
	private UnityEngine.UI.Image graphic;

	void Awake() {
		graphic = GetComponent<UnityEngine.UI.Image>();
	}

	/// <summary>
	/// Target must be set before Start, because the renderer lookup reads the target's parent.
	/// </summary>
	void Start() {
		if (player == null) {
			player = Camera.main;
		}
		if (parent == null) { 
			parent = target.parent.gameObject.GetComponent<Renderer>();
			if (parent == null) {
				parent = target.parent.gameObject.GetComponentInChildren<Renderer>();
			}
		}
	}
	// Update is called once per frame
	void Update () {
		//crude but effective hopefully
		transform.position = player.WorldToScreenPoint (target.position);
		
		depth = Vector3.Distance (target.position, player.transform.position);

		Debug.DrawRay (target.position, player.transform.position - target.position, Color.red);

		// The raycast starts at the target and is limited to maxDistance.
		if (parent.isVisible && depth < maxDistance && !Physics.Raycast (target.position, player.transform.position - target.position, maxDistance)) {
			graphic.enabled = true;
		}
		else {
			graphic.enabled = false;
		}	
	}
	
	public Transform Target {
		set {
			target = value;
		}
		get {
			return target;		
        }
	}
	
	public float Depth {
		get {
			return depth;
		}
	}
}
