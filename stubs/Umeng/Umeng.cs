// Stand-in for the Umeng analytics service: events are recorded in a list and printed once logging is on.
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();
        private static bool _logEnabled;

        /// <summary>
        /// The body is empty, whereas the Umeng SDK starts its session with the app key and
        /// channel. Record stores events whether or not this was called.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void SetLogEnabled(bool enabled)
        {
            _logEnabled = enabled;
        }

        public static void Event(string eventId)
        {
            Record(eventId);
        }

        public static void Event(string eventId, string label)
        {
            Record(eventId + ":" + label);
        }

        internal static void Record(string entry)
        {
            Events.Add(entry);
            if (_logEnabled)
                System.Console.WriteLine("[analytics] " + entry);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Analytics.Record("start_level:" + level);
        }

        public static void FinishLevel(string level)
        {
            Analytics.Record("finish_level:" + level);
        }

        public static void Buy(string item, int amount, double price)
        {
            Analytics.Record("buy:" + item + " x" + amount + " for " + price);
        }
    }
}
