// Stand-in for Unity Analytics: each event is written as one line to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void LevelUp(int newLevel) { Console.WriteLine("Analytics: LevelUp " + newLevel); }

        public static void GameOver() { Console.WriteLine("Analytics: GameOver"); }

        public static void AdComplete(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Write("AdComplete", rewarded, network, placementId);
        }

        public static void AdSkip(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Write("AdSkip", rewarded, network, placementId);
        }

        public static void AdOffer(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Write("AdOffer", rewarded, network, placementId);
        }

        static void Write(string eventName, bool rewarded, string network, string placementId)
        {
            string line = "Analytics: " + eventName + " rewarded=" + (rewarded ? "true" : "false");
            if (network != null) line += " network=" + network;
            if (placementId != null) line += " placement=" + placementId;
            Console.WriteLine(line);
        }
    }
}
