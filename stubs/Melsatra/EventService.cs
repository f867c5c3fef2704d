// Stand-in for Melsatra.EventService (the event server): the events come from a JSON file that a setting
// names (ZALNOLOR_EVENT_FILE, server_events.json in the data folder by default); the active ones are those
// whose time span holds the machine's time, which is the server time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Melsatra.EventService
{
    public class ServerEventInfo
    {
        public int EventId { get; set; }
        public long StartTime { get; set; }
        public long EndTime { get; set; }
    }

    public class EventService
    {
        private static readonly EventService _instance = new EventService();

        public static EventService Instance
        {
            get { return _instance; }
        }

        private static string EventFile
        {
            get { return LocalStore.GetPath("ZALNOLOR_EVENT_FILE", "server_events.json"); }
        }

        public void Init(string appName, Action<bool> cb)
        {
        }

        public void GetActiveEventInfo(Action<List<ServerEventInfo>> cb, bool forceUpdate)
        {
            var events = File.Exists(EventFile) ? JsonSerializer.Deserialize<List<ServerEventInfo>>(File.ReadAllText(EventFile)) : new List<ServerEventInfo>();
            long now = GetNowServerTime();
            cb(events.Where(x => x.StartTime <= now && now < x.EndTime).ToList());
        }

        // Unix seconds.
        public long GetNowServerTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
