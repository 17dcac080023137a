// Stand-in for the product's usage telemetry (customer experience improvement program) client,
// an outside service: it keeps the calls' order and traces the events, and sends nothing.
using System.Diagnostics;

namespace Talrono.Eazfuscator.NET.Ceip
{
    static class CeipService
    {
        static bool m_Started;

        public static void Start() => m_Started = true;

        public static void Stop() => m_Started = false;

        public static void TrackInstall() => Track("install");

        public static void TrackUninstall() => Track("uninstall");

        static void Track(string eventName)
        {
            if (m_Started)
                Trace.TraceInformation("Usage event (not sent): {0}", eventName);
        }
    }
}
