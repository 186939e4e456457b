using UnityEngine;

// Spawns the currency particle bursts of the HUD on its canvas.
public class UIParticleManager : MonoBehaviour {

	public enum PARTICLE_TYPE { SWEAT, BLOOD, STAR, CAPITAL }

	private static UIParticleManager instance;
	public static UIParticleManager S
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(UIParticleManager)) as UIParticleManager;
			}
			return instance;
		}
	}

	public Canvas canvas;
	// One burst prefab a PARTICLE_TYPE, in the enum's order.
	public GameObject[] particlePrefabs = new GameObject[4];

	void Awake(){
		instance = this;
		if(canvas == null){
			canvas = GetComponentInParent<Canvas>();
		}
	}

	// position is in canvas units from the bottom-left corner (screen point / canvas.scaleFactor);
	// the burst is removed after lifeTime seconds.
	public void SpawnParticle(PARTICLE_TYPE type, Vector3 position, float lifeTime){
		GameObject prefab = (int)type < particlePrefabs.Length ? particlePrefabs[(int)type] : null;
		if(prefab == null){
			Debug.LogWarning("no particle prefab for " + type);
			return;
		}
		GameObject burst = Instantiate(prefab, canvas.transform, false);
		RectTransform rect = burst.GetComponent<RectTransform>();
		if(rect != null){
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.zero;
			rect.anchoredPosition = position;
		}else{
			burst.transform.localPosition = position;
		}
		Destroy(burst, lifeTime);
	}
}
