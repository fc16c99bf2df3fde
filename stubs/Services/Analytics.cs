// Stand-in for Unity Analytics: each custom event is written to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Returns void here; Unity's CustomEvent returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName)
        {
            Console.WriteLine("Analytics: " + customEventName);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string values = "";
            foreach (KeyValuePair<string, object> entry in eventData)
                values += " " + entry.Key + "=" + entry.Value;
            Console.WriteLine("Analytics: " + customEventName + values);
        }
    }
}
