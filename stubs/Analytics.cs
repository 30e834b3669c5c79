// Stand-in for Unity Analytics: each event is written as one line to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void LevelUp(int newLevel) { Console.WriteLine("Analytics: LevelUp " + newLevel); }

        public static void GameOver() { Console.WriteLine("Analytics: GameOver"); }

        /// <summary>
        /// This stub ignores network, placementId and eventData, which Unity Analytics sends with
        /// the ad event.
        /// </summary>
        public static void AdComplete(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Write("AdComplete", rewarded);
        }

        public static void AdSkip(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Write("AdSkip", rewarded);
        }

        public static void AdOffer(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Write("AdOffer", rewarded);
        }

        static void Write(string eventName, bool rewarded)
        {
            Console.WriteLine("Analytics: " + eventName + " rewarded=" + (rewarded ? "true" : "false"));
        }
    }
}
