// Stand-in for HedgehogTeam EasyTouch (third-party touch-gesture plugin): no touch screen here; it raises the gestures the host or a test feeds it.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public Vector2 startPosition;
        public Vector2 deltaPosition;
        public float deltaPinch;
        public float deltaTime;
        public float twistAngle;
        public int touchCount;
        public bool isOverGui;
    }

    public static class EasyTouch
    {
        public delegate void GestureHandler(Gesture gesture);

        public enum EvtType
        {
            On_TouchStart, On_TouchUp, On_SimpleTap, On_DoubleTap, On_LongTapStart, On_LongTap, On_LongTapEnd,
            On_Drag, On_DragEnd, On_Swipe, On_SwipeEnd,
            On_TouchStart2Fingers, On_TouchUp2Fingers, On_Drag2Fingers, On_DragEnd2Fingers, On_Swipe2Fingers, On_SwipeEnd2Fingers,
            On_Pinch, On_PinchEnd, On_Twist, On_TwistEnd
        }

        public static event GestureHandler On_TouchStart, On_TouchUp, On_SimpleTap, On_DoubleTap, On_LongTapStart, On_LongTap, On_LongTapEnd;
        public static event GestureHandler On_Drag, On_DragEnd, On_Swipe, On_SwipeEnd;
        public static event GestureHandler On_TouchStart2Fingers, On_TouchUp2Fingers, On_Drag2Fingers, On_DragEnd2Fingers, On_Swipe2Fingers, On_SwipeEnd2Fingers;
        public static event GestureHandler On_Pinch, On_PinchEnd, On_Twist, On_TwistEnd;

        static float longTapTime = 1f;
        public static void SetLongTapTime(float seconds) { longTapTime = seconds; }
        public static float GetLongTapTime() { return longTapTime; }

        // Test/host hook: raises one gesture event to its subscribers.
        public static void Feed(EvtType type, Gesture gesture)
        {
            GestureHandler h;
            switch (type)
            {
                case EvtType.On_TouchStart: h = On_TouchStart; break;
                case EvtType.On_TouchUp: h = On_TouchUp; break;
                case EvtType.On_SimpleTap: h = On_SimpleTap; break;
                case EvtType.On_DoubleTap: h = On_DoubleTap; break;
                case EvtType.On_LongTapStart: h = On_LongTapStart; break;
                case EvtType.On_LongTap: h = On_LongTap; break;
                case EvtType.On_LongTapEnd: h = On_LongTapEnd; break;
                case EvtType.On_Drag: h = On_Drag; break;
                case EvtType.On_DragEnd: h = On_DragEnd; break;
                case EvtType.On_Swipe: h = On_Swipe; break;
                case EvtType.On_SwipeEnd: h = On_SwipeEnd; break;
                case EvtType.On_TouchStart2Fingers: h = On_TouchStart2Fingers; break;
                case EvtType.On_TouchUp2Fingers: h = On_TouchUp2Fingers; break;
                case EvtType.On_Drag2Fingers: h = On_Drag2Fingers; break;
                case EvtType.On_DragEnd2Fingers: h = On_DragEnd2Fingers; break;
                case EvtType.On_Swipe2Fingers: h = On_Swipe2Fingers; break;
                case EvtType.On_SwipeEnd2Fingers: h = On_SwipeEnd2Fingers; break;
                case EvtType.On_Pinch: h = On_Pinch; break;
                case EvtType.On_PinchEnd: h = On_PinchEnd; break;
                case EvtType.On_Twist: h = On_Twist; break;
                case EvtType.On_TwistEnd: h = On_TwistEnd; break;
                default: throw new ArgumentOutOfRangeException(nameof(type));
            }
            h?.Invoke(gesture);
        }
    }
}
