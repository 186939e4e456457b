/*
 * Shows a circular indicator at the touch point while a long tap is held, sized at 1.25 times the
 * screen DPI. ShowIndicator starts a coroutine that scales the indicator in during the first
 * quarter of 0.4 seconds and fills it during the remaining three quarters. HideIndicator clears
 * holding, which makes that coroutine stop at its next check, and resets the visuals at the end of
 * the frame. The static S keeps the first instance.
 */
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using System.Collections;

public class LongTapIndicatorUIScript : MonoBehaviour
{
    public static LongTapIndicatorUIScript S = null;

    private RectTransform indicatorBase;
    private Image indicator;

    [HideInInspector]
    public bool holding;

    private float longTapTime;

    private void Awake()
    {
        if(S == null)
        {
            S = this;
        } else
        {
            // Destroy(this) removes only this component, not its GameObject, and the setup below
            // still runs for this call.
            Destroy(this);
        }

        indicatorBase = transform.GetChild(0).GetComponent<RectTransform>();
        // The size is 1.25 times the reported DPI, for example 407.5 at 326 dpi; a DPI of 0 gives
        // a zero size.
        indicatorBase.sizeDelta = new Vector2(Screen.dpi * 1.25f, Screen.dpi * 1.25f);
        indicator = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        indicator.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.dpi * 1.25f, Screen.dpi * 1.25f);
        indicator.fillAmount = 0;
        indicatorBase.localScale = Vector3.zero;

        longTapTime = 0.4f;
    }

    public void ShowIndicator(Gesture gesture)
    {
        // The indicator only appears outside the four room states.
        if(GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room_Eye && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room_Inner && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room_Person)
            StartCoroutine(ShowIndicatorProgress(gesture));
    }

    private IEnumerator ShowIndicatorProgress(Gesture gesture)
    {
        indicator.fillAmount = 0;
        indicatorBase.anchoredPosition = gesture.position;
        holding = true;
        float startTime = Time.time;
        // This zoom in animation lasts 25% of the whole timeframe
        while(Time.time - startTime < longTapTime * 0.25f)
        {
            if (!holding) { yield break; }
            indicatorBase.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, (Time.time - startTime) / (longTapTime * 0.25f));
            yield return new WaitForEndOfFrame();
        }
        indicatorBase.localScale = Vector3.one;
        // final loading process lasts 75% of the whole time frame
        startTime = Time.time;
        while (Time.time - startTime < longTapTime * 0.75f)
        {
            if (!holding) { yield break; }
            indicator.fillAmount = (Time.time - startTime) / (longTapTime * 0.75f);
            yield return new WaitForEndOfFrame();
        }
        // The full ring stays for one frame, then the indicator is hidden and reset for the next
        // tap.
        indicator.fillAmount = 1;
        yield return new WaitForEndOfFrame();
        indicator.fillAmount = 0;
        indicatorBase.localScale = Vector3.zero;
        yield return null;
    }

    public void HideIndicator()
    {
        holding = false;
        StartCoroutine(HideIndicatorProgress());
    }

    private IEnumerator HideIndicatorProgress()
    {
        yield return new WaitForEndOfFrame();
        indicator.fillAmount = 0;
        indicatorBase.localScale = Vector3.zero;
    }
}
