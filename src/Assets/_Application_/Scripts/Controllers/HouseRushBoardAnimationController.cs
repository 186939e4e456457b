/*
 * Lets an animation event move the House Rush board into its card-flip stage by setting the stage
 * on a HouseRushController.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * @class HouseRushBoardAnimationController
 * 	HouseRushBoardAnimationController class
 *
 *	function -
 * 
 * */
public class HouseRushBoardAnimationController : MonoBehaviour {
	public HouseRushController houseRushController;

	void Start(){
		// When none is assigned, the controller is looked up on the object named HouseRush.
		if (houseRushController == null) {
			houseRushController =  GameObject.Find ("HouseRush").GetComponent<HouseRushController> ();
		}
	}
	
	public void StartBoardCardsFlip(){
		Debug.Log(DebugInfo.ColorString("StartBoardCardsFlip !!! ", Color.green));
		houseRushController.CurrentAnimationStage = HouseRushController.AnimationStage.CARDSFLIP;
	}
}
