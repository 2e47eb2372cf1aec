/*
 * Calls methods by name on the current Android activity, through a lazily created singleton that
 * caches the UnityPlayer Java class. Each call fetches currentActivity fresh. The using
 * declaration disposes it when the method returns. One overload ignores results. The generic
 * overload converts the Java result to T, or returns default(T) when there is no activity.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ToAndroidJavaClass
{
    private static ToAndroidJavaClass m_Instance;
    /// <summary>
    /// 创建UnityPlayer的静态引用
    /// </summary>
    AndroidJavaClass m_AndroidJavaClass;
    public static ToAndroidJavaClass Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ToAndroidJavaClass();
            }

            return m_Instance;
        }
    }

    public void CallJavaFunction(string funcName,params object[] parms)
    {
        if (m_AndroidJavaClass == null)
        {
            m_AndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        using AndroidJavaObject currentActivity = m_AndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        // A null activity skips the call without error.
        if (currentActivity != null)
        {
            currentActivity.Call(funcName,parms);
        }
    }

    public T CallJavaFunction<T>(string funcName, params object[] parms)
    {
        if (m_AndroidJavaClass == null)
        {
            m_AndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        using AndroidJavaObject currentActivity = m_AndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        // The result is converted before the using declaration disposes the activity handle.
        if (currentActivity != null)
        {
            return currentActivity.Call<T>(funcName, parms);
        }
        else
        {
            // E.g. false for bool, 0 for int, null for string.
            return default(T);
        }
    }
}
