// Stand-in for the Umeng analytics SDK: a desktop has no analytics service, so each event is only written to the
// console.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>
        /// The app key is ignored here, while the Umeng SDK uses it to tell which app the reports
        /// belong to.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng (no analytics service): start, channel " + channelId);
        }

        public static void PageBegin(string pageName)
        {
            Debug.Log("Umeng (no analytics service): page begin " + pageName);
        }

        public static void PageEnd(string pageName)
        {
            Debug.Log("Umeng (no analytics service): page end " + pageName);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng (no analytics service): start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng (no analytics service): finish level " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("Umeng (no analytics service): fail level " + level);
        }
    }
}
