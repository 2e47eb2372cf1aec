/*
 * Bridges to native vibration. On iOS it uses an imported __Internal function. On Android it calls
 * a method named setVibrator on the current Unity activity. The UnityPlayer Java class is looked
 * up once and cached statically. The activity handle is fetched fresh on each call and disposed
 * when the method ends.
 */
using System.Runtime.InteropServices;

namespace GameFramework
{
    public class PluginsUtil
    {
        //振动
        [DllImport("__Internal")]
        public static extern void setVibratorIOS();
        private static UnityEngine.AndroidJavaClass m_AndroidJavaClass = null;

        public PluginsUtil()
        {
        }

        //调用Java插件的Sdk接口
        public static void SetVibrator(long[] shock)
        {
            // Sends the pattern array and -1 as two Java arguments; the Java method decides what
            // they mean.
            CallJavaFunction("setVibrator", shock, -1);
        }

        //通过反射调用SDK Java代码
        /// <summary>
        /// funcName：函数的名称
        /// parms：传递的参数，可以是一到多个参数
        /// </summary>
        static void CallJavaFunction(string funcName, params object[] parms)
        {
            //2018.3以上反射Java代码
            if (m_AndroidJavaClass == null)
            {
                m_AndroidJavaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            using UnityEngine.AndroidJavaObject currentActivity = m_AndroidJavaClass.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
            if (currentActivity != null)
            {
                // If there is no current activity, the call is skipped with no error.
                currentActivity.Call(funcName, parms);
            }

        }
    }
}
