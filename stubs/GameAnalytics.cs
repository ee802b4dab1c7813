// Stand-in for the GameAnalytics SDK: design events are recorded in a list and printed.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> designEvents = new List<string>();

        // Nothing to set up: events are kept here.
        public static void Initialize()
        {
        }

        public static void NewDesignEvent(string eventName)
        {
            designEvents.Add(eventName);
            Console.WriteLine("analytics: " + eventName);
        }
    }
}
