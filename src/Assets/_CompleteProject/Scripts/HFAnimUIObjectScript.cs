using System.Collections;
using UnityEngine;

/**
 * This script manages many animations of Game UI objects.
 * Note appearType and disappearType dependent.
 */

public class HFAnimUIObjectScript : MonoBehaviour
{
    // 3 secs as maximum wait time to callback
    const float maxCallbackTime = 3.0f;

    /// <summary>
    /// Appear and disappear types mirror each other. Tab_ScaleDown and None have no case in either
    /// switch, so they play nothing and never call back.
    /// </summary>
    public enum AppearType
    {
        Button_HangingDrop,
        Button_Pop,
        Button_Flip,
        Panel_Pop,
        Side_Slide,
        Dialogue_Slide,
        Tab_Slide,
        Tab_ScaleDown,
        None
    }

    public enum DisappearType
    {
        Button_HangingDrop,
        Button_Pop,
        Button_Flip,
        Panel_Pop,
        Side_Slide,
        Dialogue_Slide,
        Tab_Slide,
        Tab_ScaleDown,
        None
    }

    public delegate void AnimationEventCallback();

    // The game object instance to animate
    GameObject UIComponent = null;

    // The designated animation components to play in the UI
    public Animator currentAnimator;

    // The animation state type
    [SerializeField]
    AppearType currentAppearType = AppearType.None;
    [SerializeField]
    DisappearType currentDisappearType = DisappearType.None;

    // In most cases, current game object instance is stored two levels down the hierarchy,
    // this function will find that nested game object
    void Start()
    {
        // This path needs at least two levels of children under this object, or it throws.
        // GetUIComponent repeats the lookup in case it is called before Start has run.
        UIComponent = transform.GetChild(0).GetChild(0).gameObject;
    }

    // This function plays the animation based on the appearance type of the object
    public void PlayObjectAppearAnim(AnimationEventCallback currentAnimationEventCallback, float callbackTime = maxCallbackTime)
    {
        // The callback only fires if a coroutine is started. An inactive object, Tab_ScaleDown or
        // None plays no coroutine, and its callback is never invoked.
        switch (currentAppearType)
        {
            case AppearType.Button_HangingDrop:
                currentAnimator.Play("Button_HangingDropIn");
                // Error ocurrs if it's set to inactive but Coroutine is called...
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Button_HangingDropInEnd", callbackTime));
                break;

            case AppearType.Button_Flip:
                currentAnimator.Play("Button_FlipIn");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Button_FlipInEnd", callbackTime));
                break;

            case AppearType.Button_Pop:
                currentAnimator.Play("Button_PopIn");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "StandBy", callbackTime));
                break;

            case AppearType.Panel_Pop:
                currentAnimator.Play("Panel_PopIn");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "StandBy", callbackTime));
                break;

            case AppearType.Side_Slide:
                // Only a screen exactly 2436 pixels wide uses the wide clip and its wide end
                // state. Disappear always uses Side_SlideOut whatever the width.
                if (Screen.width == 2436)
                {
                    currentAnimator.Play("Side_SlideInWide");
                    if (gameObject.activeInHierarchy)
                        StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Side_SlideInEndWide", callbackTime));
                }
                else
                {
                    currentAnimator.Play("Side_SlideIn");
                    if (gameObject.activeInHierarchy)
                        StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Side_SlideInEnd", callbackTime));
                }
                break;

            case AppearType.Dialogue_Slide:
                currentAnimator.Play("Dialogue_SlideIn");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Dialogue_SlideInEnd", callbackTime));
                break;

            case AppearType.Tab_Slide:
                currentAnimator.Play("Tab_SlideIn");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Tab_SlideInEnd", callbackTime));
                break;
            default:
                break;
        }
    }

    // This function plays the animation based on the disappearance type of the object
    public void PlayObjectDisappearAnim(AnimationEventCallback currentAnimationEventCallback, float callbackTime = maxCallbackTime)
    {
        switch (currentDisappearType)
        {
            case DisappearType.Button_HangingDrop:
                currentAnimator.Play("Button_HangingDropOut");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Button_HangingDropOutEnd", callbackTime));
                break;

            case DisappearType.Button_Flip:
                currentAnimator.Play("Button_FlipOut");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Button_FlipOutEnd", callbackTime));
                break;

            case DisappearType.Button_Pop:
                currentAnimator.Play("Button_PopOut");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Hide", callbackTime));
                break;

            case DisappearType.Panel_Pop:
                currentAnimator.Play("Panel_PopOut");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Hide", callbackTime));
                break;

            case DisappearType.Side_Slide:
                currentAnimator.Play("Side_SlideOut");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Side_SlideOutEnd", callbackTime));
                break;

            case DisappearType.Dialogue_Slide:
                currentAnimator.Play("Dialogue_SlideOut");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Dialogue_SlideOutEnd", callbackTime));
                break;

            case DisappearType.Tab_Slide:
                currentAnimator.Play("Tab_SlideOut");
                if (gameObject.activeInHierarchy)
                    StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Tab_SlideOutEnd", callbackTime));
                break;
            default:
                break;
        }
    }

    // This function will callback a method as a routine when the method ends
    IEnumerator AnimationEndCallback(AnimationEventCallback currentAnimationEventCallback, string nextAnimationStateName, float callbackTime = maxCallbackTime)
    {
        float totalTime = 0.0f;
        // The callback is always invoked exactly once: when layer 0 reaches the named state, or
        // when the timeout runs out. With callbackTime at 0 or below, the loop is skipped and it
        // fires at once.
        while (totalTime < callbackTime)
        {
            // Only the base layer is checked. A matching state on any other layer is ignored.
            if (currentAnimator.GetCurrentAnimatorStateInfo(0).IsName(nextAnimationStateName))
            {
                currentAnimationEventCallback();
                yield break;
            }
            // One frame's deltaTime is added per check, and each wait lasts at least that long. So
            // the real time before the timeout is at least callbackTime. At 60 fps with the
            // default 3 s, that is about 180 checks.
            totalTime += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        currentAnimationEventCallback();
        yield return null;
    }

    // This function plays the tapped animation and calls back when it ends
    public void PlayTappedAnimation(AnimationEventCallback currentAnimationEventCallback, float callbackTime = maxCallbackTime)
    {
        currentAnimator.Play("Button_Tapped");
        if (gameObject.activeInHierarchy)
            StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "StandBy", callbackTime));
    }

    // This function plays the scale-up animation and calls back when it ends
    public void PlayScaleUpAnimation(AnimationEventCallback currentAnimationEventCallback, float callbackTime = maxCallbackTime)
    {
        currentAnimator.Play("Tab_ScaleUp");
        if (gameObject.activeInHierarchy)
            StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Tab_scaleUpDone", callbackTime));
    }

    // This function plays the scale-down animation and calls back when it ends
    public void PlayScaleDownAnimation(AnimationEventCallback currentAnimationEventCallback, float callbackTime = maxCallbackTime)
    {
        currentAnimator.Play("Tab_ScaleDown");
        if (gameObject.activeInHierarchy)
            StartCoroutine(AnimationEndCallback(currentAnimationEventCallback, "Tab_scaleDownDone", callbackTime));
    }

    // This function returns the game object instance
    public GameObject GetUIComponent()
    {
        CheckUIComponent();
        return UIComponent;
    }

    // This function checks and assigns the game object instance
    void CheckUIComponent()
    {
        // Lazy lookup, so callers get the object even before Start has assigned it.
        if (UIComponent == null)
            UIComponent = transform.GetChild(0).GetChild(0).gameObject;
    }

    // Plays the idle animation
    public void PlayIdleAnimation()
    {
        currentAnimator.Play("StandBy");
    }

    /// <summary>
    /// Plays the hand tapping animation.
    /// </summary>
    public void PlayHandTapAnimation()
    {
        currentAnimator.Play("TutorialHandTap");
    }

    public void PlayHandTapFlippedAnimation()
    {
        currentAnimator.Play("TutorialHandTapFlipped");
    }

    public void PlayHandTapFlippedInversedAnimation()
    {
        currentAnimator.Play("TutorialHandTapFlippedInversed");
    }

    /// <summary>
    /// Plays the hand holding animation.
    /// </summary>
    public void PlayHandHoldAnimation()
    {
        currentAnimator.Play("TutorialHandHold");
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
