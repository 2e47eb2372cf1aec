/*
 * Moves this object toward a target every frame at a capped speed, keeping z at 0. On Awake it
 * also sets up the reporting SDK.
 */
using SdkTools;
using UnityEngine;

public class CameraFlower : MonoBehaviour
{
    //摄像机要跟随的对象

    public Transform targetPos;

    private Vector3 Offset;

    public float cameraSpeed = 5;

    void Awake()
    {
        ReporterManager.Instance.InitReporter();
    }

    private void LateUpdate()
    {
        //移动摄像机要有目标，不为空的时候实现跟随
        if (targetPos != null)
        {
            // The Vector2 overload works in x and y only. Each frame moves at most cameraSpeed ×
            // deltaTime units, e.g. 5 × 0.02 = 0.1.
            transform.position = Vector2.MoveTowards(transform.position, targetPos.position, Time.deltaTime * cameraSpeed);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }
}
