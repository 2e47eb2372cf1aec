/*
 * Measures how long the app ran, from this component's Awake until the app quits. It then sorts
 * that time into one of five minute bands and reports the band's label as a play-time event.
 */
using SdkTools;
using UnityEngine;

public class CalcGameTime : MonoBehaviour
{
    private float m_StartTimer;
    string label = string.Empty;
    private void Awake()
    {
        m_StartTimer = Time.realtimeSinceStartup;
    }

    private void OnApplicationQuit()
    {
        float dValue = Time.realtimeSinceStartup - m_StartTimer;

        // Rounding up turns 90 s into 2 minutes and 150 s into 3, both giving label "2". The bands
        // are: under 2 gives "1", 2–4 gives "2", 5–9 gives "3", 10–29 gives "4", and 30 or more
        // gives "5".
        int minute = Mathf.CeilToInt(dValue / 60f);
        if (minute < 2)
        {
            label = "1";
        }
        else if (minute >= 2 && minute < 5)
        {
            label = "2";
        }
        else if (minute >= 5 && minute < 10)
        {
            label = "3";
        }
        else if (minute >= 10 && minute < 30)
        {
            label = "4";
        }
        else if (minute >= 30)
        {
            label = "5";
        }
        ReporterManager.Instance.TrackEvent(ReporterEventDefine.Play_Time, label: label);
    }
}
