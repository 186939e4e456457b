// Stand-in for Fabric Crashlytics (Fabric.Crashlytics crash reporting): records the reports it is given and sends nothing.
using System.Collections.Generic;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        // Test hook: one line per call, "RecordCustomException(name, reason)" (the stack trace is left out).
        public static readonly List<string> Recorded = new List<string>();

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Recorded.Add("RecordCustomException(" + name + ", " + reason + ")");
        }
    }
}
