/*
 * Moves obstacles in the Move state back and forth between their start and a node drawn from
 * NodeControl, turning them 1 degree each frame. Normal obstacles stay still. Hitting another
 * obstacle or a wall reverses the direction.
 */
using UnityEngine;

public class ObstacleControl : MonoBehaviour
{
    public ObstacleState state;

    private Rigidbody2D rigidbody;
    private Vector3 startPos;
    private Vector3 targetPos;
    private float speedMove=0.3f;
    void Start()
    {
        Init();
    }
    void Update()
    {
        switch (state)
        {
            case ObstacleState.Normal:
                NormalState();
                break;
            case ObstacleState.Move:
                MoveState();
                break;
        }
    }

    void Init()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        // Normal obstacles skip the draw, so they do not use up obstacle nodes.
        if (state!=ObstacleState.Normal)
        {
            startPos = transform.position;
            targetPos = NodeControl.instance.RandomOneObstacleNode().position;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag.Contains("Obstacle")&&state!=ObstacleState.Normal)
        {
            MoveSwop();
        }
        if (other.transform.tag.Contains("Wall")&&state!=ObstacleState.Normal)
        {
            MoveSwop();
            rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.transform.tag.Contains("Wall")&&state!=ObstacleState.Normal)
        {
            // The complement of FreezePositionX sets every other flag. After leaving the wall, X
            // is free while Y and rotation stay frozen. MoveState writes transform.position
            // directly.
            rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionX;
        }
    }

    void NormalState()
    {

    }
    void MoveState()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speedMove * Time.deltaTime);
        transform.Rotate(0, 0, 1f);
        // MoveTowards lands exactly on the target, so this equality is reached and the leg
        // reverses.
        if (transform.position == targetPos)
        {
            MoveSwop();
        }
    }
    void MoveSwop()
    {
        var pos = startPos;
        startPos = targetPos;
        targetPos = pos;
    }
}
