// Stand-in for UnityEngine.MonoBehaviour and the yield instructions (Unity engine): coroutines and Invoke, run by EngineHost's frame step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : progressField; } }
        internal float progressField;
        public bool allowSceneActivation = true;
        public int priority;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        internal object waiting;
        internal float resumeAt;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; stack.Push(routine); }

        // Advances the coroutine while nothing holds it; phase is "frame" or "endOfFrame".
        internal void Step(bool endOfFrame)
        {
            while (!done)
            {
                if (!Ready(endOfFrame)) return;
                waiting = null;
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); if (stack.Count == 0) done = true; continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waiting = y ?? NextFrame;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static readonly object NextFrame = new object();
        internal int yieldedFrame = -1;

        bool Ready(bool endOfFrame)
        {
            object w = waiting;
            if (w == null) return true;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w == NextFrame || w is WaitForFixedUpdate) return Time.frameCount > yieldedFrame;
            if (w is WaitForSeconds) return Time.time >= resumeAt - 1e-5f;
            if (w is CustomYieldInstruction c) return !c.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine co) return co.done;
            return Time.frameCount > yieldedFrame;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<(string name, float at, float rate)> invokes = new List<(string, float, float)>();
        internal void ResetRuntimeState() { coroutines = new List<Coroutine>(); invokes = new List<(string, float, float)>(); }
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return new Coroutine(this, routine) { done = true };
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step(false);
            co.yieldedFrame = Time.frameCount;
            if (co.done) coroutines.Remove(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.routine == routine).ToList()) StopCoroutine(c);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.Where(c => c.routine.GetType().Name.Contains("<" + methodName + ">")).ToList()) StopCoroutine(c);
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToList()) StopCoroutine(c); }

        public void Invoke(string methodName, float time) { invokes.Add((methodName, Time.time + time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add((methodName, Time.time + time, repeatRate)); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.name == methodName); }
        public bool IsInvoking() { return invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return invokes.Any(i => i.name == methodName); }

        public static void print(object message) { Debug.Log(message); }

        internal void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (destroyed || !gameObject.activeInHierarchy) return;
                if (c.done) continue;
                if (c.yieldedFrame == Time.frameCount && !endOfFrame) continue;
                c.Step(endOfFrame);
                c.yieldedFrame = Time.frameCount;
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (Time.time < inv.at - 1e-5f) continue;
                if (inv.rate > 0f) invokes[i] = (inv.name, inv.at + inv.rate, inv.rate);
                else { invokes.RemoveAt(i); i--; }
                if (isActiveAndEnabled || inv.rate <= 0f) Messages.Call(this, inv.name);
                if (destroyed) return;
            }
        }
    }
}
