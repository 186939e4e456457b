using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// Fades the graphics under it from opaque to clear, then hides itself and advances the milestone.
public class TutorialFadeScript : MonoBehaviour {

	public TutorialMilestone currentMilestone;
	public float speed = 1f;

	public void StartFadeOut(){
		gameObject.SetActive(true);
		StartCoroutine(FadeOut());
	}

	IEnumerator FadeOut(){
		Graphic[] graphics = GetComponentsInChildren<Graphic>();
		for(float alpha = 1f; alpha > 0f; alpha -= Time.deltaTime * speed){
			SetAlpha(graphics, alpha);
			yield return null;
		}
		SetAlpha(graphics, 0f);
		if(currentMilestone != null){
			currentMilestone.IncreaseStep();
		}else{
			Debug.LogError("no milestone attached");
		}
		gameObject.SetActive(false);
	}

	void SetAlpha(Graphic[] graphics, float alpha){
		foreach(Graphic g in graphics){
			Color c = g.color;
			c.a = alpha;
			g.color = c;
		}
	}
}
