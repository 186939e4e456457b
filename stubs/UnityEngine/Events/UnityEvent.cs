// Stand-in for UnityEngine.Events (Unity engine): UnityEvent holds its listeners and invokes them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        public int GetPersistentEventCount() { return 0; }

        // A copy for Instantiate: listeners on copied objects are pointed at the copies.
        internal UnityEventBase CloneRemapped(Func<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            System.Reflection.FieldInfo field = null;   // declared by UnityEvent/UnityEvent<T>, also for their subclasses (Button.ButtonClickedEvent, ...)
            for (Type t = GetType(); field == null && t != null; t = t.BaseType) field = t.GetField("listeners", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var list = (System.Collections.IList)Activator.CreateInstance(field.FieldType);
            foreach (Delegate d in (System.Collections.IList)field.GetValue(this))
            {
                object target = d.Target == null ? null : map(d.Target);
                list.Add(target == null || ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            field.SetValue(copy, list);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToList()) a(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in listeners.ToList()) a(arg0, arg1); }
    }
}
