using UnityEngine;

/**
 * @class GameObjectDisableTrack
 * 	GameObjectDisableTrack class
 *
 *	function -
 * 	logs when the game object is enabled.
 * 
 * */
public class GameObjectDisableTrack : MonoBehaviour {

	/**
     * OnEnable
     * 	logs that the game object got enabled.
     **/
	private void OnEnable(){
		// Runs on every activation, so each re-enable logs again.
		Debug.Log("Enabling");
	}

}
