// Stand-in for Tapjoy, an ad and analytics service that is not rebuilt: each tracked event is kept
// as text and printed; nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static readonly List<string> trackedEvents = new List<string>();

        public static void TrackEvent(string name, long value)
        {
            Track(name + " " + value);
        }

        public static void TrackEvent(string category, string name, long value)
        {
            Track(category + " " + name + " " + value);
        }

        private static void Track(string trackedEvent)
        {
            trackedEvents.Add(trackedEvent);
            Console.WriteLine("Tapjoy: " + trackedEvent);
        }
    }
}
