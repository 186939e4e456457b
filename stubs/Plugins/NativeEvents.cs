// Part of the ad SDK stand-ins (AdColony, AudienceNetwork): what their native side sends to Unity: queued, and run on a later frame (EngineHost.Step) by an object the
// queue keeps in the scene (named after the SDK), or at once by DispatchPending.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class NativeEvents
{
    readonly string sdk;
    readonly Queue<Action> pending = new Queue<Action>();
    Pump pump;

    public NativeEvents(string sdk) { this.sdk = sdk; }

    public void Post(Action a)
    {
        pending.Enqueue(a);
        if (pump == null)
        {
            var go = new GameObject(sdk);
            UnityEngine.Object.DontDestroyOnLoad(go);
            pump = go.AddComponent<Pump>();
            pump.events = this;
        }
    }

    // Runs the events queued so far (those they queue wait for the next call).
    public void DispatchPending()
    {
        for (int n = pending.Count; n > 0 && pending.Count > 0; n--) pending.Dequeue()();
    }

    class Pump : MonoBehaviour { internal NativeEvents events; void Update() { events.DispatchPending(); } }
}
