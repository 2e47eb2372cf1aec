using System;
using System.Collections.Generic;

/// <summary>
/// Passes named messages with an object array to the listeners registered under that name. A
/// listener already registered under a name is not added again, and sending works over a copy of
/// the list, so a listener may remove itself.
/// </summary>
public static class MsgDispatcher
{
    private static readonly Dictionary<string, List<Action<object[]>>> listeners = new Dictionary<string, List<Action<object[]>>>();

    public static void AddEventListener(string name, Action<object[]> listener)
    {
        if (!listeners.TryGetValue(name, out List<Action<object[]>> list))
        {
            list = new List<Action<object[]>>();
            listeners[name] = list;
        }
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public static void RemoveEventListener(string name, Action<object[]> listener)
    {
        if (listeners.TryGetValue(name, out List<Action<object[]>> list))
        {
            list.Remove(listener);
        }
    }

    public static void SendMessage(string name, object[] parms)
    {
        if (listeners.TryGetValue(name, out List<Action<object[]>> list))
        {
            foreach (Action<object[]> listener in list.ToArray())
            {
                listener(parms);
            }
        }
    }
}
