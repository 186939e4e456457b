// A player for the tutorials (the first-run tutorial, the in-game milestones), one move a frame: what the host's first
// run and the tutorial tests do in place of a person's taps.
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class TutorialPlayer
{
    // One move of the player: while the block panel is up, only tap the hidden button over it that a hand points at;
    // else tap the speech on (the first tap completes the rolling text), tap the button a hand points at or the finished
    // renovation timer, or press and hold where the holding hand points.
    public static void Move()
    {
        TutorialBlockPanel block = Object.FindObjectOfType<TutorialBlockPanel>();
        TutorialTapEvent speech = Object.FindObjectOfType<TutorialTapEvent>();
        if (block == null && speech != null)
        {
            GameObject skip = Object.FindObjectOfType<TutorialDialogueSystem>().skipPanel;
            EventSystem.Click(skip.activeInHierarchy ? skip : speech.gameObject);
            return;
        }
        TutorialButtonEvent[] buttons = Object.FindObjectsOfType<TutorialButtonEvent>().Where(b => b.GetComponent<Button>().interactable
            && (block == null || b.GetComponent<TutorialHiddenButtonIcon>() != null && Above(b.transform, block.transform))).ToArray();
        TutorialHandTapIcon[] hands = Object.FindObjectsOfType<TutorialHandTapIcon>();
        TutorialButtonEvent target = hands.SelectMany(hand => buttons.Where(b => Vector2.Distance(b.transform.position, hand.transform.position) < 1f)).FirstOrDefault()
            ?? hands.SelectMany(hand => buttons.Where(b => b.GetComponent<TutorialHiddenButtonIcon>() != null && Overlap(hand.transform, b.transform))).FirstOrDefault();
        if (block != null)
        {
            if (target != null) EventSystem.Click(target.gameObject);
            return;
        }
        TutorialTimeHover timer = Object.FindObjectOfType<TutorialTimeHover>();
        if (target == null && timer != null) target = buttons.FirstOrDefault(b => b.transform.IsChildOf(timer.transform));
        if (target != null) { EventSystem.Click(target.gameObject); return; }
        TutorialHandHoldIcon hold = Object.FindObjectOfType<TutorialHandHoldIcon>();
        if (hold != null)
        {
            var press = new Gesture { position = Camera.main.WorldToScreenPoint(hold.GetComponent<TutorialIconUIScript>().GetPos()), touchCount = 1 };
            press.startPosition = press.position;
            EasyTouch.Feed(EasyTouch.EvtType.On_TouchStart, press);
            EasyTouch.Feed(EasyTouch.EvtType.On_LongTap, press);
        }
    }

    // The hidden button is drawn over the block panel: after it, under the same canvas.
    static bool Above(Transform button, Transform block)
    {
        Transform[] drawn = block.root.GetComponentsInChildren<Transform>(true);
        return System.Array.IndexOf(drawn, button) > System.Array.IndexOf(drawn, block);
    }

    // A hand offset from what it points at (the in-game milestones' hands follow the map) still covers part of it.
    static bool Overlap(Transform hand, Transform button)
    {
        Rect Screen(Transform t)
        {
            RectTransform r = (RectTransform)t;
            Vector2 size = Vector2.Scale(r.sizeDelta, r.lossyScale);
            return new Rect(r.position.x - r.pivot.x * size.x, r.position.y - r.pivot.y * size.y, size.x, size.y);
        }
        Rect a = Screen(hand), b = Screen(button);
        return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax;
    }
}
