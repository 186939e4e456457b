/*
 * Shows a collectable icon over a world position plus an offset, hiding it whenever that point
 * leaves the camera viewport, and handles collecting it. Collect hides the icon, plays a sound and
 * spawns five particles of the matching type. About 1.5 seconds later, Update refreshes the sweat
 * or blood display, depending on the type passed, and plays the fill sound. Reset makes the icon
 * visible again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSoftCurrencyCollectIconScript : MonoBehaviour 
{
	private GameObject icon;
	private bool hideIcon = false;
	private bool collecting = false;

	private GameObject obj;
	private RectTransform iconRect;

	private Vector3 anchorPosition = new Vector3(0, 0, 0);
	private Vector3 offset = new Vector3(0, 0, 0);

	private float xScale = 1;
	private float yScale = 1;

	private float timer = 0;
	private float time = 1.5f;

	string type = string.Empty;

	private void Start()
	{
		// The first child is the icon; it starts hidden until an anchor inside the viewport is
		// set.
		icon = transform.GetChild (0).gameObject;
		iconRect = transform.GetChild (0).GetComponent<RectTransform> ();
		icon.SetActive(false);
		CanvasScaler scaler = GetComponent<CanvasScaler>();
		if (scaler != null) 
		{
			// If this mode is on, the scale must be calculated
			if (scaler.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize) {
				xScale = scaler.referenceResolution.x / Screen.width;
				yScale = scaler.referenceResolution.y / Screen.height;
			}
		}
	}

	private void Update()
	{
		// While the anchor is the zero vector, the icon is neither moved nor shown or hidden.
		if(anchorPosition != Vector3.zero)
		{
			// Get the UI position based off of the worldspace position with offset
			Vector3 uiPosition = Camera.main.WorldToViewportPoint(anchorPosition + offset);
			
			
			if(uiPosition.x > 0 && uiPosition.x < 1 && uiPosition.y > 0 && uiPosition.y < 1)
			{
				iconRect.anchoredPosition3D = new Vector3(
					(uiPosition.x * Screen.width * xScale * (1 - Camera.main.rect.xMin)) - (iconRect.rect.width / 2) + (Screen.width * Camera.main.rect.xMin)
					, (uiPosition.y * Screen.height * yScale)					
					, uiPosition.z);

				icon.gameObject.SetActive(!hideIcon);
			}
			else
			{
				icon.gameObject.SetActive (false);
			}
		}

		// Calling Collect again during the countdown does not restart the timer.
		if(collecting)
		{
			timer += Time.deltaTime;

			if(timer > time)
			{
				// A "stars" collect refreshes no display but still ends the countdown and plays
				// the sound.
				if(type == "tears")
				{
					ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
				}
				else if(type == "blood")
				{
					ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
				}
				
				timer = 0;
				collecting = false;
				if(AudioManager.S != null)
				{
					AudioManager.S.PlayUISound(AudioManager.UISoundType.SWEAT_FILL);
				}
			}
		}
	}

	public void Collect(string type = "tears")
	{
		if(AudioManager.S != null)
		{
			AudioManager.S.PlayUISound(AudioManager.UISoundType.SWEAT_TOUCH);
		}

		collecting = true;
		hideIcon = true;
		// Any type other than blood or stars, including the default tears, spawns sweat particles.
		UIParticleManager.PARTICLE_TYPE pType = UIParticleManager.PARTICLE_TYPE.SWEAT;
		if(type == "blood") pType = UIParticleManager.PARTICLE_TYPE.BLOOD;
		else if(type == "stars") pType = UIParticleManager.PARTICLE_TYPE.STAR;
		
		this.type = type;

		Vector3 screenPos = (RectTransformUtility.WorldToScreenPoint(Camera.main, anchorPosition + offset) / UIParticleManager.S.canvas.scaleFactor);
		UIParticleManager.S.SpawnParticle(pType, screenPos, 5);
	}

	public void Reset()
	{
		hideIcon = false;
	}
	
	public void SetObj(GameObject anchor)
	{
		if(anchor == null) return;
		
		obj = anchor;
		anchorPosition = anchor.transform.position;
	}

	public void SetObj(GameObject anchor, Vector3 offset)
	{
		if(anchor == null) return;
		
		this.offset = offset;
		obj = anchor;
		anchorPosition = anchor.transform.position;
	}

	/// <summary>
	/// Unlike the GameObject overloads, this keeps the previous obj and offset.
	/// </summary>
	public void SetObj(Vector3 position)
	{		
		anchorPosition = position;
	}

	public GameObject GetObj()
	{
		return obj;
	}
}
