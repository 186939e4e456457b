// Stand-in for the Helpshift support SDK (Helpshift): records the calls it is given and shows nothing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        // Test hook: one line per call, e.g. "login(PLAYER, , )" or "showFAQs(key=value, ...)".
        public static readonly List<string> Recorded = new List<string>();

        static readonly HelpshiftSdk instance = new HelpshiftSdk();
        HelpshiftSdk() { }
        public static HelpshiftSdk getInstance() { return instance; }

        static string Map(Dictionary<string, object> map)
        {
            return map == null ? "" : string.Join(", ", map.Select(kv => kv.Key + "=" + System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public void install(string apiKey, string domainName, string appId) { Recorded.Add("install(" + apiKey + ", " + domainName + ", " + appId + ")"); }
        public void login(string identifier, string name, string email) { Recorded.Add("login(" + identifier + ", " + name + ", " + email + ")"); }
        public void updateMetaData(Dictionary<string, object> metaData) { Recorded.Add("updateMetaData(" + Map(metaData) + ")"); }
        public void showFAQs(Dictionary<string, object> configMap) { Recorded.Add("showFAQs(" + Map(configMap) + ")"); }
        public void showConversation(Dictionary<string, object> configMap) { Recorded.Add("showConversation(" + Map(configMap) + ")"); }
    }
}
