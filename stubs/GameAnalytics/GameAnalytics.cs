// GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics, GAErrorSeverity): plain stand-in that prints the events.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Debug = 1,
        Error = 4,
        Critical = 5
    }

    public static class GameAnalytics
    {
        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            EngineHost.Print("GameAnalytics: error event " + severity + ": " + message);
        }
    }
}
