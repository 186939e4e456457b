// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity engine): holds the current state, its clock and the
// parameters, and fires the clips' AnimationEvents as the state's time passes them. No blending, no curves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        internal float normalized, len, spd;
        internal bool looping;

        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
        public bool IsTag(string tag) { return false; }
        public float normalizedTime { get { return normalized; } }
        public float length { get { return len; } }
        public float speed { get { return spd; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return looping; } }
        public int shortNameHash { get { return state == null ? 0 : Animator.StringToHash(state); } }
        public int fullPathHash { get { return state == null ? 0 : Animator.StringToHash("Base Layer." + state); } }
        public int tagHash { get { return 0; } }
    }

    public class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();
        static readonly HashSet<Animator> allSet = new HashSet<Animator>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<int, string> knownNames = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        public bool keepAnimatorControllerStateOnDisable;

        // Runtime state; a copy made by Instantiate sees a token not its own and starts fresh, as Unity's does.
        OwnerToken self;
        string state;
        float stateTime;
        bool startPending, observedActive;
        int version;
        Dictionary<string, object> parameters;

        public Animator() { self = new OwnerToken(this); ResetRuntime(); Sync(); }

        void ResetRuntime()
        {
            state = null; stateTime = 0f; startPending = false; observedActive = false;
            parameters = new Dictionary<string, object>();
        }

        // Registers the animator for TickAll, resets a fresh copy, and enters the default state when it becomes active.
        void Sync()
        {
            if (!ReferenceEquals(self.owner, this)) { self = new OwnerToken(this); ResetRuntime(); }
            if (allSet.Add(this)) all.Add(this);
            bool active = isActiveAndEnabled && gameObject.sceneName != null && !EngineHost.IsPrefab(gameObject);
            if (active && !observedActive && !(keepAnimatorControllerStateOnDisable && state != null))
            {
                parameters.Clear();
                string d = runtimeAnimatorController != null ? runtimeAnimatorController.DefaultState : null;
                if (d != null) Enter(d, 0f); else state = null;
            }
            observedActive = active;
        }

        // Stand-in hook: the current state's name (null before any state).
        public string CurrentState { get { Sync(); return state; } }

        // Advances every live animator; EngineHost.Step calls it between the Update coroutines and LateUpdate, as Unity does.
        internal static void TickAll(float deltaTime)
        {
            all.RemoveAll(a => a.destroyed || a.gameObject == null || a.gameObject.sceneName == null);
            foreach (Animator a in all.ToList()) if (!a.destroyed) a.Update(deltaTime);
        }

        public void Update(float deltaTime)
        {
            Sync();
            if (!observedActive) return;
            string next = runtimeAnimatorController?.Transition?.Invoke(this);
            if (next != null && next != state) Enter(next, 0f);
            if (state == null) return;
            float from = stateTime;
            stateTime += deltaTime * speed;
            int v = version;
            FireEvents(from, stateTime, startPending);
            if (v == version) startPending = false;
        }

        public void Rebind() { observedActive = false; Sync(); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Sync();
            if (!observedActive || stateName == null) return;
            knownNames[StringToHash(stateName)] = stateName;
            // Without a time, a state that is already playing goes on; otherwise it starts at the given time.
            if (float.IsNegativeInfinity(normalizedTime) && stateName == state) return;
            float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            Enter(stateName, t * Length(stateName));
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string n = NameOf(stateNameHash);
            if (n == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            Play(n, layer, normalizedTime);
        }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / Math.Max(Length(stateName), 1e-6f));
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        void Enter(string stateName, float time)
        {
            state = stateName;
            stateTime = time;
            startPending = true;
            version++;
        }

        AnimationClip ClipOf(string stateName) { return runtimeAnimatorController != null ? runtimeAnimatorController.Clip(stateName) : null; }
        float Length(string stateName) { AnimationClip c = ClipOf(stateName); return c != null ? c.length : 1f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Sync();
            if (state == null) return new AnimatorStateInfo();
            AnimationClip c = ClipOf(state);
            float len = c != null ? c.length : 1f;
            return new AnimatorStateInfo { state = state, len = len, spd = speed, looping = c != null && c.isLooping, normalized = len > 0f ? stateTime / len : 1f };
        }
        public bool IsInTransition(int layerIndex) { return false; }
        public int layerCount { get { return 1; } }

        void FireEvents(float from, float to, bool includeStart)
        {
            AnimationClip clip = ClipOf(state);
            if (clip == null || to < from) return;
            AnimationEvent[] events = clip.EventsRaw;
            if (events.Length == 0) return;
            float len = clip.length;
            bool looping = clip.isLooping && len > 0f;
            int first = looping ? (int)Math.Floor(from / len) : 0, last = looping ? (int)Math.Floor(to / len) : 0;
            int v = version;
            for (int k = first; k <= last; k++)
                foreach (AnimationEvent e in events)
                {
                    float at = k * len + e.time;
                    if ((includeStart ? at >= from : at > from) && at <= to)
                    {
                        Send(e);
                        if (v != version || destroyed || !isActiveAndEnabled) return;
                    }
                }
        }

        // Unity hands the receiver the parameter that matches its signature, or the event itself.
        void Send(AnimationEvent e)
        {
            if (string.IsNullOrEmpty(e.functionName)) return;
            foreach (Component c in gameObject.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                var m = Messages.Find(mb.GetType(), e.functionName);
                if (m == null) continue;
                object arg = null;
                var ps = m.GetParameters();
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (pt == typeof(int)) arg = e.intParameter;
                    else if (pt == typeof(float)) arg = e.floatParameter;
                    else if (pt == typeof(string)) arg = e.stringParameter;
                    else if (pt == typeof(AnimationEvent)) arg = e;
                    else if (typeof(Object).IsAssignableFrom(pt) && pt.IsInstanceOfType(e.objectReferenceParameter)) arg = e.objectReferenceParameter;
                }
                Messages.Call(mb, e.functionName, arg);
            }
        }

        // Parameters. Unity drops them while the animator is inactive and resets them when it starts again.
        void Set(string name, object value) { Sync(); if (observedActive && name != null) parameters[name] = value; }
        T Get<T>(string name) { Sync(); return name != null && parameters.TryGetValue(name, out object v) && v is T t ? t : default(T); }
        public void SetTrigger(string name) { Set(name, true); }
        public void ResetTrigger(string name) { Set(name, false); }
        public void SetBool(string name, bool value) { Set(name, value); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public float GetFloat(string name) { return Get<float>(name); }

        string NameOf(int hash)
        {
            if (knownNames.TryGetValue(hash, out string n)) return n;
            var names = new List<string> { state, runtimeAnimatorController?.DefaultState };
            if (runtimeAnimatorController != null) names.AddRange(runtimeAnimatorController.animationClips.Where(c => c != null).Select(c => c.name));
            return names.FirstOrDefault(x => x != null && (StringToHash(x) == hash || StringToHash("Base Layer." + x) == hash));
        }

        // Unity's hash of a state or parameter name (a CRC-32 of the UTF-8 bytes).
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            int h = unchecked((int)~crc);
            if (name != null) knownNames[h] = name;
            return h;
        }
    }
}
