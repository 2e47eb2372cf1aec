// Stand-ins for the analytics SDKs (Reporter and TalkingData): each call prints one line and is kept
// in a list that tests may read. Nothing is sent anywhere.
using System;
using System.Collections.Generic;

public static class Reporter
{
    public static readonly List<string> Events = new List<string>();

    static void Record(string line)
    {
        Events.Add(line);
        Console.WriteLine("[Reporter] " + line);
    }

    /// <summary>
    /// Only the channel is recorded. The URL, keys and ids are taken but unused here, while the
    /// real SDK is set up from them.
    /// </summary>
    public static void Init(string url, string appFlyerKey, string trafficId, string channel, string buglyId, string appId, string encodeKey, string decodeKey, string extra)
    {
        Record("Init(" + channel + ")");
    }

    public static void SetDebug(bool debug) { Record("SetDebug(" + debug + ")"); }
    public static void SendRealActiveEvent() { Record("SendRealActiveEvent()"); }

    public static void SendEvent(string category, string eventId, string label, string value, string a, string b)
    {
        Record("SendEvent(" + category + ", " + eventId + ", " + label + ", " + value + ")");
    }
}

public static class TalkingDataPlugin
{
    public static readonly List<string> Events = new List<string>();

    static void Record(string line)
    {
        Events.Add(line);
        Console.WriteLine("[TalkingData] " + line);
    }

    public static void SessionStarted(string appKey, string channel) { Record("SessionStarted(" + channel + ")"); }
    public static void SessionStoped() { Record("SessionStoped()"); }
    public static void TrackEvent(string eventId) { Record("TrackEvent(" + eventId + ")"); }

    public static void TrackEventWithParameters(string eventId, string label, Dictionary<string, object> parameters)
    {
        var pairs = new List<string>();
        foreach (KeyValuePair<string, object> kv in parameters)
        {
            pairs.Add(kv.Key + "=" + kv.Value);
        }
        Record("TrackEventWithParameters(" + eventId + ", " + label + ", " + string.Join(" ", pairs) + ")");
    }
}
