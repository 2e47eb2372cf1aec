/*
 * The analytics entry point, reached through a lazily created singleton. InitReporter sets up the
 * Reporter SDK with fixed settings and sends an activation event; CameraFlower's Awake calls it.
 * TrackEvent fans each event out to three sinks: Reporter, a Java activity method for Facebook
 * events, and TalkingData. Each sink handles label and value by its own rules, so one call can
 * carry different data to each.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SdkTools
{
    public class ReporterManager
    {
        //数据采集上报url
        private const string reporterUrl = "http://stt.reporting.example";

        private const string appFlyerKey = "YOUR_APPSFLYER_DEV_KEY";

        private readonly string trafficId = string.Empty;

        private const string channel = "gp";

        private readonly string buglyId = string.Empty;

        //游戏包名
        public readonly string Category = string.Empty;

        //appId小程序专用
        private const string appId = "YOUR_APP_ID";

        //加密key
        private const string encodeKey = "YOUR_ENCODE_KEY";

        //解密key
        private const string decodeKey = "YOUR_DECODE_KEY";

        private static ReporterManager m_Instance;

        public ReporterManager()
        {
            // Every Reporter event is grouped under the Unity product name.
            Category = Application.productName;
            trafficId = "YOUR_TRAFFIC_ID";
            buglyId = "YOUR_BUGLY_APP_ID";
        }
        public static ReporterManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new ReporterManager();
                }
                return m_Instance;
            }
        }

        public void InitReporter()
        {
            Reporter.Init(reporterUrl, appFlyerKey, trafficId, channel, buglyId, appId, encodeKey, decodeKey, string.Empty);
            Reporter.SetDebug(false);
            Reporter.SendRealActiveEvent();
        }

        public void TrackEvent(string eventId, string label = "", string value = "")
        {
            // The label is not passed to Reporter. Only Category, eventId and value reach it, and
            // the other slots are empty.
            Reporter.SendEvent(Category, eventId, string.Empty, value, string.Empty, string.Empty);
            //thirdSDK
            TrackFaceBookEvent(eventId, label, value);
            TrackThirdPartyEvent(eventId, label, value);

            Log("track-->" + eventId);
        }

        private void TrackFaceBookEvent(string eventId, string label = "", string value = "")
        {
            // Picks the Java argument list. Value alone gives (eventId, value), neither gives
            // (eventId), and a set label gives (eventId, label, value), with value possibly empty.
            // E.g. label "3" with no value calls TrackFaceBookEvent(Play_Time, "3", "").
            if (!string.IsNullOrEmpty(value) && string.IsNullOrEmpty(label))
            {
                ToAndroidJavaClass.Instance.CallJavaFunction("TrackFaceBookEvent",eventId, value);

            }
            else if ((string.IsNullOrEmpty(label) && string.IsNullOrEmpty(value)))
            {
                ToAndroidJavaClass.Instance.CallJavaFunction("TrackFaceBookEvent", eventId);
            }
            else if (!string.IsNullOrEmpty(label))
            {
                ToAndroidJavaClass.Instance.CallJavaFunction("TrackFaceBookEvent", eventId,label,value);
            }
        }

        private void TrackThirdPartyEvent(string eventId, string label = "", string value = "")
        {
            // TalkingData gets parameters only when value is set, as a one-entry map keyed by the
            // event id. A label without a value is dropped here, so the play-time band arrives as
            // a bare event.
            if (!string.IsNullOrEmpty(value))
            {
                Dictionary<string, object> kv = new Dictionary<string, object> { { eventId, value } };
                TalkingDataPlugin.TrackEventWithParameters(eventId, label, kv);
            }
            else
            {
                TalkingDataPlugin.TrackEvent(eventId);
            }
        }

        /// <summary>
        /// The body is empty, so the track messages built in TrackEvent are discarded.
        /// </summary>
        private void Log(string msg)
        {
        }
    }
}
