// Stand-in for the Adjust attribution SDK (com.adjust.sdk): records the events it is given and sends nothing.
using System.Collections.Generic;
using System.Globalization;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal string eventToken;
        internal double? revenue;
        internal string currency;

        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
        public void setRevenue(double amount, string currency) { revenue = amount; this.currency = currency; }
    }

    public static class Adjust
    {
        // Test hook: one line per call, e.g. "trackEvent(TOKEN, 0.99 USD)".
        public static readonly List<string> Recorded = new List<string>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            string revenue = adjustEvent.revenue.HasValue ? ", " + adjustEvent.revenue.Value.ToString(CultureInfo.InvariantCulture) + " " + adjustEvent.currency : "";
            Recorded.Add("trackEvent(" + adjustEvent.eventToken + revenue + ")");
        }
    }
}
