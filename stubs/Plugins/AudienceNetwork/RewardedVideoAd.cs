// Stand-in for Facebook Audience Network's rewarded video (AudienceNetwork): no ad network here, so loading answers "no fill" unless a test sets RewardedVideoAd.TestFill.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void RewardedVideoAdDelegate();
    public delegate void RewardedVideoAdErrorDelegate(string error);

    // Callbacks arrive as from the native side: on a later frame (EngineHost.Step), or when RewardedVideoAd.DispatchPending() is called.
    public class RewardedVideoAd : IDisposable
    {
        // Test hook: true lets LoadAd fill, and Show then completes and closes the video (the reward).
        public static bool TestFill;

        public RewardedVideoAdDelegate RewardedVideoAdDidLoad;
        public RewardedVideoAdDelegate RewardedVideoAdComplete;
        public RewardedVideoAdDelegate RewardedVideoAdDidClose;
        public RewardedVideoAdErrorDelegate RewardedVideoAdDidFailWithError;

        public string PlacementId { get; }
        bool loaded, disposed;

        public RewardedVideoAd(string placementId) { PlacementId = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            if (TestFill) Post(() => { loaded = true; RewardedVideoAdDidLoad?.Invoke(); });
            else Post(() => RewardedVideoAdDidFailWithError?.Invoke("No fill"));
        }

        public bool Show()
        {
            if (!loaded || disposed) return false;
            loaded = false;
            Post(() => { RewardedVideoAdComplete?.Invoke(); if (!disposed) RewardedVideoAdDidClose?.Invoke(); });
            return true;
        }

        public void Dispose() { disposed = true; loaded = false; }

        static readonly NativeEvents events = new NativeEvents("AudienceNetwork");
        void Post(Action a) { events.Post(() => { if (!disposed) a(); }); }
        // Runs the callbacks queued so far (those they queue wait for the next call).
        public static void DispatchPending() { events.DispatchPending(); }
    }
}
