/*
 * Checks that one TrackEvent call leaves exactly one entry in each of three recorders: the
 * reporter, the phone-side Java calls and the analytics plugin.
 */
using SdkTools;
using UnityEngine;
using Xunit;

public class ReporterTests
{
    [Theory]
    [InlineData("", "5", "TrackFaceBookEvent(Game_Time, 5)", "TrackEventWithParameters(Game_Time, , Game_Time=5)")]
    [InlineData("", "", "TrackFaceBookEvent(Game_Time)", "TrackEvent(Game_Time)")]
    [InlineData("3", "", "TrackFaceBookEvent(Game_Time, 3, )", "TrackEvent(Game_Time)")]
    public void TrackEventReachesReporterTalkingDataAndThePhone(string label, string value, string phone, string talkingData)
    {
        World.Fresh();
        ReporterManager.Instance.TrackEvent(ReporterEventDefine.Game_Time, label, value);
        Assert.Equal(new[] { "SendEvent(KnifeBattle, Game_Time, , " + value + ")" }, Reporter.Events);
        Assert.Equal(new[] { phone }, AndroidJavaObject.Calls);
        Assert.Equal(new[] { talkingData }, TalkingDataPlugin.Events);
    }
}
