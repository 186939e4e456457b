// A player for the first-run tutorial, one move a frame: what the host's first run and the tutorial test do in place of
// a person's taps.
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class TutorialPlayer
{
    // One move of the player: nothing while the block panel is up; else tap the speech on (the first tap completes the
    // rolling text), tap the button a hand points at or the finished renovation timer, or press and hold where the
    // holding hand points.
    public static void Move()
    {
        if (Object.FindObjectOfType<TutorialBlockPanel>() != null) return;
        TutorialTapEvent speech = Object.FindObjectOfType<TutorialTapEvent>();
        if (speech != null)
        {
            GameObject skip = Object.FindObjectOfType<TutorialDialogueSystem>().skipPanel;
            EventSystem.Click(skip.activeInHierarchy ? skip : speech.gameObject);
            return;
        }
        TutorialButtonEvent[] buttons = Object.FindObjectsOfType<TutorialButtonEvent>().Where(b => b.GetComponent<Button>().interactable).ToArray();
        TutorialButtonEvent target = Object.FindObjectsOfType<TutorialHandTapIcon>()
            .SelectMany(hand => buttons.Where(b => Vector2.Distance(b.transform.position, hand.transform.position) < 1f)).FirstOrDefault();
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
}
