// Stand-in for UnityEngine.AnimationClip, AnimationEvent, RuntimeAnimatorController and WrapMode (Unity engine): clip data the Animator reads (length, loop, events).
using System;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public int intParameter;
        public float floatParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
        public float time;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
        internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
    }

    public class AnimationClip : Object
    {
        AnimationEvent[] eventList = new AnimationEvent[0];
        public AnimationClip() { }
        // Stand-in hook: a clip of the given name and length in seconds.
        public AnimationClip(string name, float length, bool loop = false)
        {
            objName = name;
            this.length = length;
            if (loop) wrapMode = WrapMode.Loop;
        }

        public float length { get; private set; }
        public float frameRate = 60f;
        public bool legacy;
        public WrapMode wrapMode;
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

        // Unity keeps its own copy of each event, sorted by time.
        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null) throw new ArgumentNullException(nameof(evt));
            eventList = eventList.Append(evt.Copy()).OrderBy(e => e.time).ToArray();
        }
        public AnimationEvent[] events
        {
            get { return eventList.Select(e => e.Copy()).ToArray(); }
            set { eventList = (value ?? new AnimationEvent[0]).Where(e => e != null).Select(e => e.Copy()).OrderBy(e => e.time).ToArray(); }
        }
        internal AnimationEvent[] EventsRaw { get { return eventList; } }
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] clips;
        public RuntimeAnimatorController() : this(new AnimationClip[0]) { }
        // Stand-in hook: a controller whose states are named after its clips.
        public RuntimeAnimatorController(params AnimationClip[] clips) { this.clips = clips ?? new AnimationClip[0]; }

        public AnimationClip[] animationClips { get { return (AnimationClip[])clips.Clone(); } }

        // Stand-in hooks: the state entered when the Animator starts or is re-enabled (none if null), and the
        // controller's transitions: called every Animator update, returns the state to go to (null: stay).
        public string DefaultState;
        public Func<Animator, string> Transition;

        internal AnimationClip Clip(string state) { return state == null ? null : clips.FirstOrDefault(c => c != null && c.name == state); }
    }
}
