/*
 * Copies the parent Image's sprite onto this object's Image so the sheen matches its shape. Start
 * also insets the first child's rect, keeping the left and bottom edges at zero and moving the
 * right edge in by the parent's sizeDelta width. Update copies the sprite again whenever the
 * parent's sprite name differs from this Image's name.
 */
using UnityEngine;
using UnityEngine.UI;
public class SheenVFXAdjustment : MonoBehaviour
{
    Sprite targetSprit;
    Image sheenSprit;
    RectTransform targetRect;
    RectTransform sheenRect;
    // Start is called before the first frame update
    void Start()
    {
        targetSprit = transform.parent.GetComponent<Image>().sprite;
        sheenSprit =  this.transform.GetComponent<Image>();
        sheenSprit.sprite = targetSprit;
        targetRect = transform.parent.GetComponent<RectTransform>();
        sheenRect = transform.GetChild(0).GetComponent<RectTransform>();
        Debug.Log("targetRect.sizeDelta= "+ targetRect.sizeDelta);
        sheenRect.offsetMin = new Vector2(0f, 0f);
        sheenRect.offsetMax = new Vector2(-targetRect.sizeDelta.x, 0f);

    }

    // Update is called once per frame
    void Update()
    {
        if (sheenSprit.name != transform.parent.GetComponent<Image>().sprite.name)
        {
            sheenSprit.sprite = transform.parent.GetComponent<Image>().sprite;
        }
    }
}
