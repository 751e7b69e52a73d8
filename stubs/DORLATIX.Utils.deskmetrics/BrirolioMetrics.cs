// Stand-in for the usage-metrics sender: messages go to the trace output instead of a metrics server.
using System.Diagnostics;

namespace DORLATIX.Utils.deskmetrics
{
    public static class BrirolioMetrics
    {
        public static void SendMessage(string name, string value, string category)
        {
            Trace.WriteLine(string.Format("[metrics] {0}: {1} = {2}", category, name, value));
        }

        public static void SendObject(string name, object data)
        {
            Trace.WriteLine(string.Format("[metrics] {0}: {1}", name, data));
        }
    }
}
