using UnityEngine;

// An invisible hit area laid over a target; the TutorialButtonEvent beside it takes the click.
public class TutorialHiddenButtonIcon : MonoBehaviour {

	public void Mimic(RectTransform target){
		RectTransform rect = GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(target.rect.width, target.rect.height);
		rect.localScale = target.localScale;
		rect.pivot = target.pivot;
		rect.position = target.position;
	}

	public void ShowHandTapIcon(){
		gameObject.SetActive(true);
	}

	public void HideHiddenIcon(){
		gameObject.SetActive(false);
	}
}
