/*
 * Turns this object 2 degrees clockwise around z every frame, so its speed follows the frame rate.
 */
using UnityEngine;
public class CenterRotate : MonoBehaviour
{

    void Update()
    {
        transform.Rotate(0, 0, -2);
    }
}
