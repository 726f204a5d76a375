// Stand-in for Unity Analytics (part of the engine): each custom event is kept, name and data,
// and printed; nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class AnalyticsEvent
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData)
        {
            sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData));
            return AnalyticsResult.Ok;
        }
    }
}
