/*
 * Reports rank, stage index and rank point twice: as Unity Analytics custom events and as Tapjoy
 * tracked events. Each pair uses the same event name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public static class CustomEventManager
{
	public static void SendRank(int rank)
	{
        AnalyticsEvent.Custom("rank", new Dictionary<string, object> {
            { "rank", rank }
        });

        TapjoyUnity.Tapjoy.TrackEvent("rank", rank);
	}

    public static void SendStageIndex(string mapSet, int stageIndex)
    {
        // The map set name goes with the stage index, both as dictionary entries here and as
        // arguments to the Tapjoy call.
        AnalyticsEvent.Custom("stageIndex", new Dictionary<string, object> {
            { "mapSet", mapSet },
            { "stageIndex", stageIndex }
        });

        TapjoyUnity.Tapjoy.TrackEvent("stageIndex", mapSet, stageIndex);
    }

    public static void SendRankPoint(int rankPoint)
    {
        AnalyticsEvent.Custom("rankPoint", new Dictionary<string, object> {
            { "rankPoint", rankPoint }
        });

        TapjoyUnity.Tapjoy.TrackEvent("rankPoint", rankPoint);
    }
}
