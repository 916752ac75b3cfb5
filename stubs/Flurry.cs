// Stand-in for the Flurry analytics SDK (FlurrySDK): no service is reached. A built session records
// each event by writing it to the log; before Build an event is refused.
using System.Collections.Generic;
using UnityEngine;

namespace FlurrySDK
{
    public class Flurry
    {
        public enum LogLevel { VERBOSE }

        public enum EventRecordStatus { FlurryEventFailed, FlurryEventRecorded }

        static string session;
        static readonly HashSet<string> timedEvents = new HashSet<string>();

        public class Builder
        {
            public Builder WithCrashReporting(bool enabled) { return this; }

            public Builder WithLogEnabled(bool enabled) { return this; }

            public Builder WithLogLevel(LogLevel level) { return this; }

            public void Build(string apiKey)
            {
                session = apiKey;
                Debug.Log("Flurry: session started");
            }
        }

        /// <summary>
        /// This always returns 1, unlike the SDK, which returns its real agent version.
        /// </summary>
        public static int GetAgentVersion() { return 1; }

        public static string GetReleaseVersion() { return "stand-in 1.0"; }

        public static void SetReportLocation(bool reportLocation) { }

        public static EventRecordStatus LogEvent(string eventId) { return LogEvent(eventId, null, false); }

        public static EventRecordStatus LogEvent(string eventId, IDictionary<string, string> parameters, bool timed)
        {
            if (session == null) return EventRecordStatus.FlurryEventFailed;
            var text = new List<string>();
            if (parameters != null)
                foreach (var pair in parameters) text.Add(pair.Key + "=" + pair.Value);
            if (timed) timedEvents.Add(eventId);
            Debug.Log("Flurry: " + eventId + " {" + string.Join(", ", text) + "}");
            return EventRecordStatus.FlurryEventRecorded;
        }

        public static void EndTimedEvent(string eventId)
        {
            timedEvents.Remove(eventId);
        }
    }
}
