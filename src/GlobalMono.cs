/*
 * Lazily supplies a single GlobalMono component, attached to an object found or created under a
 * fixed name.
 */
using UnityEngine;
public class GlobalMono : MonoBehaviour
{
    private static GlobalMono m_Instance;
    private const string monoObjName = "GlobalMono";

    public static GlobalMono Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // An existing object named GlobalMono is reused and receives the component. Only a
                // newly created object is marked DontDestroyOnLoad.
                GameObject obj = GameObject.Find(monoObjName);
                if (null == obj)
                {
                    obj = new GameObject(monoObjName);
                    DontDestroyOnLoad(obj);
                }
                m_Instance = obj.GetOrAddComponent<GlobalMono>();
            }

            return m_Instance;
        }
    }
}
