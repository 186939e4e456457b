// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): records the events it is given and sends nothing.
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source = 1, Sink = 2 }

    public static class GameAnalytics
    {
        // Test hook: one line per call, e.g. "NewDesignEvent(rush:offer:Austin, 5)".
        public static readonly List<string> Recorded = new List<string>();

        static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }

        public static void NewDesignEvent(string eventName) { Recorded.Add("NewDesignEvent(" + eventName + ")"); }
        public static void NewDesignEvent(string eventName, float eventValue) { Recorded.Add("NewDesignEvent(" + eventName + ", " + F(eventValue) + ")"); }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Recorded.Add("NewResourceEvent(" + flowType + ", " + currency + ", " + F(amount) + ", " + itemType + ", " + itemId + ")");
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Recorded.Add("NewBusinessEventGooglePlay(" + currency + ", " + amount + ", " + itemType + ", " + itemId + ", " + cartType + ", " + receipt + ", " + signature + ")");
        }
    }
}
