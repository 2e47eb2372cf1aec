/*
 * Spins a weapon ring each frame and keeps related state in step. It recounts the children and
 * rotates randomly when isCenterRig is set, otherwise by turnSpeed degrees per frame. It shows
 * DefenseBg only in the defense state. The latest instance is exposed through a static field set
 * in Awake. The first child's name is captured once, when a GameManager object exists. The
 * vibration fields are static, so every instance shares them.
 */
using UnityEngine;

public class CenterPos : MonoBehaviour
{
    public static CenterPos instance = null;
    public int KinfeNum;
    public KinfeState state = KinfeState.defense;
    public float turnSpeed = -3f;
    public string Name;
    public bool isCenterRig;
    public string kinfeName;
    public int KillNum;
    private bool isSprites = false;
    PlayerControl Player;
    Leader leader;
    public GameObject DefenseBg;//格挡背景
    [HideInInspector]
    public static float vibrateFrames;//frames since the last vibration; the next is sent at 0
    [HideInInspector]
    public static bool isVibrate = false;
    private void Awake()
    {
        // Each Awake overwrites instance, so with several in a scene the last one awakened is the
        // one exposed.
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    private void Init()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed from childCount every frame, so added or removed children show up on the next
        // frame.
        KinfeNum = transform.childCount;
        if (isCenterRig == true)
        {
            // A random tilt between -1.5 and 1.5 degrees per frame, so the speed depends on frame
            // rate.
            float r = UnityEngine.Random.Range(-1.5f, 1.5f);
            transform.Rotate(new Vector3(0, 0, r));
        }
        else
        {
            // Both branches rotate by turnSpeed, so state does not change the spin. With -3 the
            // ring turns 3 degrees clockwise per frame.
            if (state == KinfeState.defense)
            {
                transform.Rotate(new Vector3(0, 0, turnSpeed));
            }
            else
            {
                transform.Rotate(new Vector3(0, 0, turnSpeed));
            }
        }

        if (state == KinfeState.defense)
        {
            // DefenseBg is dereferenced every frame, so it must be assigned.
            this.DefenseBg.SetActive(true);
        }
        else
        {
            this.DefenseBg.SetActive(false);
        }

        // isSprites latches, so kinfeName is read only once. At that moment GetChild(0) needs at
        // least one child.
        if (isSprites == false && GameObject.Find("GameManager") != null)
        {
            kinfeName = transform.GetChild(0).name;
            isSprites = true;
        }
    }
    public void ChildSetingPos()
    {

    }
}
