// Stand-in for the Umeng analytics SDK, not the real one: appends each call (name and arguments)
// as one line to a local log file, Analytics.LogPath.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Umeng
{
    public static class Analytics
    {
        // Setting: the log file the calls are appended to.
        public static string LogPath = "umeng.log";

        internal static void Log(string call, params object[] args)
        {
            File.AppendAllText(LogPath, call + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")" + Environment.NewLine);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Log("StartWithAppKeyAndChannelId", appKey, channelId); }

        public static void SetLogEnabled(bool value) { Log("SetLogEnabled", value); }

        public static void Event(string eventId) { Log("Event", eventId); }
    }

    public static class GA
    {
        public enum PaySource { Source10 = 10 }

        public static void StartLevel(string level) { Analytics.Log("StartLevel", level); }

        public static void FinishLevel(string level) { Analytics.Log("FinishLevel", level); }

        public static void FailLevel(string level) { Analytics.Log("FailLevel", level); }

        public static void Pay(double cash, PaySource source, double coin) { Analytics.Log("Pay", cash, source, coin); }
    }
}
