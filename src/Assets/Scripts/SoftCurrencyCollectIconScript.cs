/*
 * Keeps a collect icon over a world point or a screen point and, when the icon is collected,
 * spawns a currency particle and later refreshes the sweat or blood display. Each frame, Update
 * converts the anchor to viewport coordinates and shows the icon only when it lies inside the view
 * and is not hidden. Collect hides the icon, starts a 1.5 second timer for the chosen currency and
 * spawns the particle; Reset shows the icon again. SetObj must be called first, because a zero
 * anchorPosition turns positioning off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoftCurrencyCollectIconScript : MonoBehaviour
{
	private GameObject icon;
    private bool hideIcon;
	
    private bool collectingSweat;
    private bool collectingBlood;

    private RectTransform iconRect;

    private float sweatTimer;
    private float bloodTimer;

    /// <summary>
    /// Zero means no anchor has been set, so an anchor lying exactly at the world origin is never
    /// tracked.
    /// </summary>
    private Vector3 anchorPosition = new Vector3(0, 0, 0);
    private Vector3 offset = new Vector3(0,0,0);

    private GameObject obj;

    /// <summary>
    /// These convert screen pixels into canvas reference units. Example: a reference width of 1920
    /// on a 960-pixel screen gives xScale 2.
    /// </summary>
    private float xScale = 1;
    private float yScale = 1;
    private float sweatTime = 1.5f;
    private float bloodTime = 1.5f;

    private bool isScreenSpace;

    private void Start()
    {
        this.icon = this.transform.GetChild(0).gameObject;
        this.iconRect = this.transform.GetChild(0).GetComponent<RectTransform>();
        this.icon.SetActive(false);

        CanvasScaler canvasScaler = this.GetComponent<CanvasScaler>();

        if (canvasScaler != null && canvasScaler.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize)
        {
            this.xScale = canvasScaler.referenceResolution.x / Screen.width;
            this.yScale = canvasScaler.referenceResolution.y / Screen.height;
        }
    }

    private void Update()
    {
        // Update icon position
        if(this.anchorPosition != Vector3.zero && Camera.main)
        {
            // Viewport coordinates run from 0 to 1 across the main camera's rect; a point on or
            // beyond an edge hides the icon.
            Vector3 screenPos = Camera.main.WorldToViewportPoint(this.anchorPosition + this.offset);

            if (screenPos.x > 0 && screenPos.x < 1 && screenPos.y > 0 && screenPos.y < 1)
            {
                // x is shifted back by half the icon's width to centre it and moved by the camera
                // rect's left edge for cameras that don't start at x = 0; z keeps the depth from
                // the camera.
                this.iconRect.anchoredPosition3D = new Vector3
                    (
                        screenPos.x * Screen.width * this.xScale * (1 - Camera.main.rect.xMin) - this.iconRect.rect.width / 2 + Screen.width * Camera.main.rect.xMin,
                        screenPos.y * Screen.height * this.yScale,
                        screenPos.z
                    );
                this.icon.gameObject.SetActive(!this.hideIcon);
            }
            else
            {
                this.icon.gameObject.SetActive(false);
            }
        }

        // Deal with collecting
        if (this.collectingSweat)
        {
            this.sweatTimer += Time.deltaTime;

            // When this timer runs out, both displays are refreshed, so a sweat collection also
            // updates blood.
            if (this.sweatTimer > this.sweatTime)
            {
                ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
				ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);

				this.sweatTimer = 0;
                this.collectingSweat = false;
				
			    if(AudioManager.S != null) {
				    AudioManager.S.PlayUISound(AudioManager.UISoundType.SWEAT_FILL);
			    }
			}
        }

		if(this.collectingBlood)
        {
            this.bloodTimer += Time.deltaTime;

            if(this.bloodTimer > this.bloodTime)
            {
                ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);

                this.bloodTimer = 0;
                this.collectingBlood = false;
			
			    if(AudioManager.S != null)
                {
				    AudioManager.S.PlayUISound(AudioManager.UISoundType.SWEAT_FILL);
			    }

            }
        }
	}

	public void Collect(UIParticleManager.PARTICLE_TYPE type = UIParticleManager.PARTICLE_TYPE.SWEAT)
    {
        if(AudioManager.S != null)
        {
            AudioManager.S.PlayUISound(AudioManager.UISoundType.SWEAT_TOUCH);
		}

        this.hideIcon = true;

        // CAPITAL and STAR only hide the icon and spawn the particle; no display refresh is
        // scheduled for them.
        switch(type)
        {
            case UIParticleManager.PARTICLE_TYPE.BLOOD:

                this.collectingBlood = true;
                break;

            case UIParticleManager.PARTICLE_TYPE.SWEAT:

                this.collectingSweat = true;
                break;

            case UIParticleManager.PARTICLE_TYPE.CAPITAL:

                break;

            case UIParticleManager.PARTICLE_TYPE.STAR:

                break;

        }

        UIParticleManager.PARTICLE_TYPE firstType = type;
        Vector3 screenPosition;
        if(!isScreenSpace)
        {
            Debug.Log(DebugInfo.ColorString("anchorPosition is: " + this.anchorPosition + " and anchorPosition + offset is: " + (this.anchorPosition + this.offset), Color.cyan));
            // A world anchor is projected to screen pixels and divided by the particle canvas's
            // scale factor to get canvas units; a screen-space anchor is used as given.
            screenPosition = (Vector3)RectTransformUtility.WorldToScreenPoint(Camera.main, this.anchorPosition + this.offset) / UIParticleManager.S.canvas.scaleFactor;
        }
        else
        {
            screenPosition = this.anchorPosition;
            Debug.Log(DebugInfo.ColorString("screenPosition is: " + screenPosition, Color.cyan));
        }
        UIParticleManager.S.SpawnParticle(firstType, screenPosition, 5f);
    }

	public void Reset()
    {
		this.hideIcon = false;
	}

    public void SetObj(GameObject anchor)
    {
        if (anchor == null)
        {
            return;
        }

        this.obj = anchor;
        // The position is read once; later movement of the anchor object is not followed.
        this.anchorPosition = anchor.transform.position;
    }

    public void SetObj(GameObject anchor, Vector3 offset)
    {
        if (anchor == null)
        {
            return;
        }

        // Unlike the one-argument overload, this replaces the offset; neither overload changes
        // isScreenSpace.
        this.offset = offset;
        this.obj = anchor;
        this.anchorPosition = anchor.transform.position;
    }

    /// <summary>
    /// Leaves obj and offset untouched, so GetObj still returns any earlier anchor object.
    /// </summary>
    public void SetObj(Vector3 position, bool inScreenSpace = false)
    {
        isScreenSpace = inScreenSpace;
        anchorPosition = position;
        Debug.Log(DebugInfo.ColorString("isScreenSpace is: " + isScreenSpace + " and anchorPosition : " + anchorPosition, Color.cyan));
    }

    public GameObject GetObj()
    {
        return this.obj;
    }
}
