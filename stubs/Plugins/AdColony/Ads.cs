// Stand-in for the AdColony ads SDK (AdColony): no ad network here, so every request answers "no fill" unless a test sets Ads.TestFill.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationLandscape }

    public class AppOptions { public AdOrientationType AdOrientation; }
    public class AdOptions { public bool ShowPrePopup; public bool ShowPostPopup; }
    public class Zone { public string Identifier; }
    public class InterstitialAd { public string ZoneId; internal bool shown; }

    // Events arrive as from the native side: on a later frame (EngineHost.Step), or when Ads.DispatchPending() is called.
    public static class Ads
    {
        // Test hook: true lets requests fill, and showing a filled ad grants its reward.
        public static bool TestFill;

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            List<Zone> zones = (zoneIds ?? new string[0]).Select(id => new Zone { Identifier = id }).ToList();
            Post(() => OnConfigurationCompleted?.Invoke(zones));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (TestFill)
            {
                var ad = new InterstitialAd { ZoneId = zoneId };
                Post(() => OnRequestInterstitial?.Invoke(ad));
            }
            else Post(() => OnRequestInterstitialFailed?.Invoke());
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.shown) return;
            ad.shown = true;
            Post(() => OnRewardGranted?.Invoke(ad.ZoneId, true, "", 0));
        }

        static readonly NativeEvents events = new NativeEvents("AdColony");
        static void Post(Action a) { events.Post(a); }
        // Runs the events queued so far (those they queue wait for the next call).
        public static void DispatchPending() { events.DispatchPending(); }
    }
}
