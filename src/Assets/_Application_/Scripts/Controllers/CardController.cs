/*
 * Drives one tile of the House Rush card board: SetCard sets up its faces as either a board tile
 * or a deck tile, and the other public methods start coroutines that spin, wiggle, float or drop
 * it. Board tiles (inDeck false) show their icon on a blank cover, while deck tiles start
 * invisible and at double scale with only the cover showing until a spin reveals them. Each
 * animation advances a time-driven lerp parameter and sets scale, alpha or rotation at its end.
 * Several animations write the same transform or canvasGroup, so if two run at once the last write
 * wins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
/**
 * @class CardController
 * 	CardController class
 *
 *	function -
 * 
 * */
public class CardController : MonoBehaviour
{
    public Text textObj;
    public Image cardValue;
    public Image cover;
    public Image blankCover;
    public Image icon;
    public GameObject tileFace;
    public GameObject sheenVFX;
    public GameObject shockwaveVFX;
    /// <summary>
    /// Cleared by SetCard and set by PickCard.
    /// </summary>
    public bool isShowing=false;
    public int id;
    public CanvasGroup canvasGroup;
    public Button button;
    /// <summary>
    /// Selects deck or board behaviour in SetCard, ShowHideCover, ResetCard and RotateCover, so it
    /// must be set before SetCard runs.
    /// </summary>
    public bool inDeck=false;
    /// <summary>
    /// Total RotateCover time in seconds, split into two halves of spinSpeed / 2: 0.15 s turning
    /// away and 0.15 s turning back.
    /// </summary>
    float spinSpeed=0.3f;
    /// <summary>
    /// Duration in seconds of FloatUp and FloatDown, whose lerp parameter gains Time.deltaTime /
    /// 0.4 per frame.
    /// </summary>
    float moveOverSpeed=0.4f;
    /// <summary>
    /// True while CardWiggle runs, so WiggleCard ignores calls that arrive mid-wiggle instead of
    /// stacking rotations.
    /// </summary>
    bool wait;
    /// <summary>
    /// Cached so that each RotateCover run reuses one wait object instead of allocating a new one.
    /// </summary>
    WaitForSeconds waitEigth=new WaitForSeconds(0.125f);

    public void SetCard(Sprite image, Sprite iconSprite=null,Sprite coverImage=null )
    {
        if (ManagerScript.S != null && !ManagerScript.S.HouseRushTutorialDone)
        {
            this.textObj.gameObject.SetActive(false);
        }
        else
        {
            this.textObj.text = id.ToString();
            this.textObj.gameObject.SetActive(inDeck);
        }

        isShowing=false;
        // The button is fetched here, so PickCard and ShowHideCover depend on SetCard having run
        // first.
        button= GetComponent<Button>();
        this.textObj.gameObject.SetActive(false);
        if(inDeck && coverImage!=null)
        {
            this.cover.sprite=coverImage;
        }
        if(!inDeck)
        {
            blankCover.gameObject.SetActive(true);
            cardValue.gameObject.SetActive(true);
            cover.gameObject.SetActive(true);
            blankCover.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
        }
        else
        {
            // Deck tiles start transparent, unclickable and at double scale; ResetCard or
            // FloatDown later restore alpha 1 and scale one.
            canvasGroup.alpha = 0;
            cardValue.gameObject.SetActive(false);
            gameObject.name =id.ToString();
            this.button.interactable=false;
            tileFace.transform.localScale = new Vector3(2,2,2);
            this.cover.gameObject.SetActive(true);
            this.blankCover.gameObject.SetActive(false);
            cardValue.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
        }
        // Both sprites are assigned for either kind of tile, so a null iconSprite leaves the icon
        // with no sprite.
        this.icon.sprite=iconSprite;
        this.cardValue.sprite = image;
    }

    public void PickCard()
    {
        // The button is disabled so a second tap cannot pick the same tile again.
        this.button.interactable=false;
        isShowing = true;
    }

    public void SetCover(Sprite image)
    {
        this.cover.sprite = image;
    }

    public void ShowHideCover()
    {
        Debug.Log(DebugInfo.ColorString("ShowHideCover called !! : " + id, Color.green));
        this.button.interactable = false;
        // Board tiles are revealed at once at normal scale and full alpha, with the icon on the
        // blank cover; deck tiles are revealed through the RotateCover spin instead.
        if (!inDeck)
        {
          
            Debug.Log(DebugInfo.ColorString("on board !! : " + id, Color.green));
            tileFace.transform.localScale= new Vector3(1, 1, 1);
            canvasGroup.alpha=1;

            this.cover.gameObject.SetActive(false);
            this.icon.gameObject.SetActive(true);
            this.blankCover.gameObject.SetActive(true);
            cardValue.gameObject.SetActive(false);
            textObj.gameObject.SetActive(false);
        }
        else
        {
             Debug.Log(DebugInfo.ColorString("in deck !! : " + id, Color.green));
            StartCoroutine(RotateCover());
        }
        this.textObj.gameObject.SetActive(false);
        this.icon.gameObject.SetActive(true);
    }

    public void SpinCardCover()
    {
        StartCoroutine(RotateCover()); 
    }

    public void FloatTileUp(Vector3 target)
    {
        StartCoroutine(FloatUp(target));
    }

    public void FloatTileDown(Vector3 target)
    {
        StartCoroutine(FloatDown(target));
    }

    public void TileFallDown()
    {
        StartCoroutine(FallDown());
    }

    public void ResetCard()
    {
        // Undoes the double scale and zero alpha that SetCard gives deck tiles; the cover is
        // hidden only for board tiles.
        tileFace.transform.localScale = Vector3.one;
        canvasGroup.alpha = 1;
        if (!inDeck)
        {
            cover.gameObject.SetActive(false);
        }     
    }

    public void SheenToggle()
    {
        sheenVFX.SetActive(true);
    }

    public void WiggleCard(int direction)
    {
        if (!wait)
        {
            StartCoroutine(CardWiggle(direction));
        }
    }

    IEnumerator CardWiggle(int direction)
    {
        wait = true;
        Quaternion fromAngle = transform.rotation;
        // direction sets the sign: 1 tilts +45 degrees about z and -1 tilts -45 degrees.
        Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + Vector3.forward * 45 * direction);

        // tt reaches 1 after 0.051 s and 1.5 after about 0.077 s. Quaternion.Lerp clamps t at 1,
        // so the tile holds the full tilt for those last frames before it swings back.
        for (float tt = 0; tt < 1.5f; tt += Time.deltaTime / 0.051f)
        {
            transform.rotation = Quaternion.Lerp(fromAngle, toAngle, tt);
            yield return null;
        }

        for (float tt = 0; tt < 1.5f; tt += Time.deltaTime / 0.05f)
        {
            transform.rotation = Quaternion.Lerp(toAngle, fromAngle, tt);
            yield return null;
        }
        yield return null;
        // Snaps exactly to the starting angle so that repeated wiggles do not build up drift.
        transform.rotation = fromAngle;

        wait = false;
    }

    public IEnumerator RotateCover()
    {
        Quaternion fromAngle = transform.rotation;
        // Turns 90 degrees about y, so the tile is edge-on at the halfway point and the face swap
        // is not visible.
        Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + Vector3.up * 90);

        for (float tt = 0; tt < 1; tt += Time.deltaTime / (spinSpeed / 2))
        {
            transform.rotation = Quaternion.Lerp(fromAngle, toAngle, tt);
            yield return null;
        }

        for (float tt = 0; tt < 1; tt += Time.deltaTime / (spinSpeed / 2))
        {
            transform.rotation = Quaternion.Lerp(toAngle, fromAngle, tt);
            // do this switch-over at the halfway mark
            if (inDeck)
            {
                // Deck tiles come back showing their icon and fire the shockwave, while board
                // tiles come back covered. The same state is reapplied on every frame of this
                // half.
                shockwaveVFX.SetActive(true);
                this.cover.gameObject.SetActive(false);
                this.blankCover.gameObject.SetActive(true);
                this.textObj.gameObject.SetActive(false);
                this.icon.gameObject.SetActive(true);
            }
            else
            {
                this.blankCover.gameObject.SetActive(false);
                this.cover.gameObject.SetActive(true);
                this.icon.gameObject.SetActive(false);
            }

            yield return null;
        }
        // The extra 0.125 s means a caller that yields on this coroutine resumes only after the
        // spin has settled.
        yield return waitEigth;
    }

    IEnumerator FloatUp(Vector3 target)
    {
        Vector3 startposition = tileFace.transform.position;
        Vector3 fromsScale = tileFace.transform.localScale;
        // Example: a tile at scale 1 shrinks to 0.5 while its alpha falls from 1 to 0.5 over 0.4
        // s.
        Vector3 toScale = tileFace.transform.localScale * 0.5f;
        tileFace.SetActive(true);
        for (float tt = 0; tt < 1; tt += Time.deltaTime / moveOverSpeed)
        {
            tileFace.transform.position = Vector3.Lerp(startposition, target, tt);
            tileFace.transform.localScale = Vector3.Lerp(fromsScale, toScale, tt);
            canvasGroup.alpha = Mathf.Lerp(1, 0.5f, tt);
            yield return null;
        }
        // The tileFace jumps back to its start position but with alpha 0, so the tile appears to
        // have moved to target and vanished from here.
        tileFace.transform.position = startposition;
        canvasGroup.alpha = 0;
        tileFace.transform.localScale = Vector3.one;
        yield return null;
    }

    IEnumerator FloatDown(Vector3 target)
    {
        Vector3 startposition = tileFace.transform.position;
        // Mirrors FloatUp: the tile starts at target with half the current scale and alpha 0.5,
        // and ends at its original position with scale one and alpha 1.
        Vector3 fromsScale = tileFace.transform.localScale * 0.5f;
        Vector3 toScale = Vector3.one;
        tileFace.SetActive(true);
        for (float tt = 0; tt < 1; tt += Time.deltaTime / moveOverSpeed)
        {
            tileFace.transform.position = Vector3.Lerp(target, startposition, tt);
            tileFace.transform.localScale = Vector3.Lerp(fromsScale, toScale, tt);
            canvasGroup.alpha = Mathf.Lerp(0.5f,1,tt);
            yield return null;
        }
        tileFace.transform.position = startposition;
        canvasGroup.alpha = 1;
        tileFace.transform.localScale = Vector3.one;
        yield return null;
    }

    IEnumerator FallDown()
    {        
        StopCoroutine(RotateCover());
        Vector3 startposition = tileFace.transform.parent.position;
        // Only y changes: the parent drops to -1300 over 1.5 s while the tile turns -90 degrees
        // about y.
        Vector3 target = new Vector3(startposition.x,-1300,startposition.z);
        Quaternion fromAngle = transform.rotation;
        Quaternion toAngle = Quaternion.Euler(transform.eulerAngles + Vector3.down * 90);
        tileFace.SetActive(true);
        for (float tt = 0; tt < 1; tt += Time.deltaTime / 1.5f)
        {
            tileFace.transform.parent.position = Vector3.Lerp(startposition, target, tt);
            transform.rotation = Quaternion.Lerp(fromAngle, toAngle, tt);
            yield return null;
        }
        yield return null;
    }

}
