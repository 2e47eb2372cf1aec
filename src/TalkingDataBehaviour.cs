/*
 * Opens a TalkingData session with a fixed app key and channel "GP" on Awake, and stops it when
 * the app quits.
 */
using SdkTools;
using UnityEngine;

public class TalkingDataBehaviour : MonoBehaviour
{
    private const string appKey = "YOUR_TALKINGDATA_APP_KEY";

    private void Awake()
    {
        TalkingDataPlugin.SessionStarted(appKey, "GP");
    }

    private void OnApplicationQuit()
    {
        TalkingDataPlugin.SessionStoped();
    }
}
