using UnityEngine;
using UnityEngine.UI;

// The first House Rush game's walkthrough, beside HouseRushController: one hint panel a step.
// StartTutorial comes with the board paused; the controller calls IncreaseStep at the picks the hints explain.
// The button on a panel closes it and lets the board go on.
public class HouseRushTutorialManager : MonoBehaviour {

	public GameObject[] stepPanels;
	public int currentStep = -1;

	private HouseRushController houseRushController;

	void Awake(){
		houseRushController = GetComponent<HouseRushController>();
		foreach(GameObject panel in stepPanels){
			Button button = panel.GetComponentInChildren<Button>(true);
			if(button != null){
				button.onClick.AddListener(ClosePanel);
			}
			panel.SetActive(false);
		}
	}

	public void StartTutorial(){
		currentStep = -1;
		IncreaseStep();
	}

	public void IncreaseStep(){
		currentStep++;
		for(int i = 0; i < stepPanels.Length; i++){
			stepPanels[i].SetActive(i == currentStep);
		}
		if(currentStep >= stepPanels.Length){
			ClosePanel();
		}
	}

	void ClosePanel(){
		if(currentStep >= 0 && currentStep < stepPanels.Length){
			stepPanels[currentStep].SetActive(false);
		}
		if(houseRushController.CurrentAnimationStage == HouseRushController.AnimationStage.PAUSED){
			houseRushController.CurrentAnimationStage = HouseRushController.AnimationStage.NONE;
		}
	}
}
