/*
 * Starts the ad manager from Awake when the scene loads.
 */
using SdkTools;
using UnityEngine;

public class AdsInit : MonoBehaviour
{
    void Awake()
    {
        AdsManager.Instance.Init();
        Debug.Log("初始化成功！");
    }
}
