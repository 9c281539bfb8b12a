// Stands in for the GameAnalytics analytics SDK (namespace GameAnalyticsSDK):
// every call is recorded in GameAnalytics.Events and printed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source, Sink }

    public class GameAnalytics
    {
        public static bool Initialized;
        public static List<string> Events = new List<string>();

        public static void Initialize()
        {
            Initialized = true;
            Record("initialize");
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("design:" + eventName);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("resource:" + flowType + ":" + currency + ":" + amount.ToString(CultureInfo.InvariantCulture) + ":" + itemType + ":" + itemId);
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Record("business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);
        }

        /// <summary>
        /// Events stay in memory and on the console; the real SDK sends them to the GameAnalytics
        /// service.
        /// </summary>
        static void Record(string e)
        {
            Events.Add(e);
            Console.WriteLine("[GameAnalytics] " + e);
        }
    }
}
