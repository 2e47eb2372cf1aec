using System.Collections;
using System.Reflection;
using SdkTools;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helper: a clean process state, the host's scenes and its commands.</summary>
static class World
{
    /// <summary>No scene objects, saved preferences, ad slots, singletons or message listeners.</summary>
    public static void Fresh()
    {
        Scenes.Setup();
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        VXAds.Reset();
        Reporter.Events.Clear();
        TalkingDataPlugin.Events.Clear();
        AndroidJavaObject.Calls.Clear();
        CenterPos.isVibrate = false;
        CenterPos.vibrateFrames = 0;
        typeof(AdsManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ((IDictionary)typeof(MsgDispatcher).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    /// <summary>Scene 1 built and one frame stepped; the reward slots load 3 s after it.</summary>
    public static void Menu(bool adsLoaded = false)
    {
        Engine.LoadScene(1);
        Engine.Run(adsLoaded ? 3.1f : 1f / 60f);
    }

    public static string Click(string name) { return Program.Click(name); }
    public static GameObject Find(string name) { return Engine.FindAny(name); }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static bool Active(string name) { return Find(name).activeInHierarchy; }
    public static bool Reported(string eventId) { return Reporter.Events.Exists(e => e.Contains(", " + eventId + ",")); }
}
