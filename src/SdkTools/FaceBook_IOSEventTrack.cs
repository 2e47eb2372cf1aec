/*
 * Forwards a tracking event to native iOS functions linked into the app, attaching at most one
 * parameter.
 */
using System.Runtime.InteropServices;

namespace SdkTools
{
    public class FaceBook_IOSEventTrack
    {
        #region IOSToCSharp

        [DllImport("__Internal")]
        static extern void FaceBookTrackEvent(string eventId);

        [DllImport("__Internal")]
        static extern void FaceBookTrackEvent_Parameter(string eventId, string key, string value);

        #endregion

        private const string EventKey_Label = "label";

        private const string EventKey_Value = "value";

        public static void TrackEvent(string eventId, string label, string value)
        {
            // Label takes precedence. If both are set, only the label is sent, under key "label".
            // The value is sent under "value" only when the label is null or empty. With neither
            // set, the bare event goes out.
            if (!string.IsNullOrEmpty(label))
            {
                FaceBookTrackEvent_Parameter(eventId, EventKey_Label, label);
            }
            else if (!string.IsNullOrEmpty(value))
            {
                FaceBookTrackEvent_Parameter(eventId, EventKey_Value, value);
            }
            else
            {
                FaceBookTrackEvent(eventId);
            }
        }
    }
}
