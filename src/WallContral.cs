/*
 * Moves a wall toward one of three preset positions, chosen by the stage number that MoveWalls
 * stores, at a speed set by the stage, and stops once it is close enough. While it moves, a
 * repeating invoke flips IsChange every 0.4 seconds; reaching the target cancels it.
 */
using UnityEngine;

public class WallContral : MonoBehaviour {

    public Vector3 oneShrinkPos;  //收缩之后的位置
    public Vector3 twoShrinkPos;
    public Vector3 threeShrinkPos;
    public bool IsMove;
    public int i;
    bool IsChange;
    
	void Update ()
    {
      if (IsMove)
      {
            ShrinkMap();
      } 
    }

    //尺寸缩小
    void ShrinkMap()
    {
        // MoveTowards never overshoots, so the stop distance is always reached. A stage other than
        // 1 to 3 never moves and leaves IsMove set.
        switch (i)
        {
            case 1:
                transform.position = Vector3.MoveTowards(transform.position, oneShrinkPos, 0.5f * Time.deltaTime);
                if(Vector3.Distance(oneShrinkPos,transform.position)<0.1f)
                {
                    CancelInvoke("InvokChange");
                    IsMove = false;
                    // Only stage 1 also resets IsChange on arrival.
                    IsChange = false;
                }
                break;
            case 2:
                transform.position = Vector3.MoveTowards(transform.position, twoShrinkPos, 0.55f * Time.deltaTime);
                if (Vector3.Distance(twoShrinkPos, transform.position) < 0.2f)
                {
                    CancelInvoke("InvokChange");
                    IsMove = false;
                }
                break;
            case 3:
                transform.position = Vector3.MoveTowards(transform.position, threeShrinkPos, 0.6f * Time.deltaTime);
                if (Vector3.Distance(threeShrinkPos, transform.position) < 0.2f)
                {
                    CancelInvoke("InvokChange");
                    IsMove = false;
                }
                break;
        }

    }


    public void MoveWalls(int stage,bool isMove)
    {
        i = stage;
        IsMove = isMove;
        // Each call adds another repeating invoke; CancelInvoke by name removes all of them once a
        // target is reached.
        InvokeRepeating("InvokChange",0.1f,0.4f);


    }

    void InvokChange()
    {
        if (IsMove)
        {
            if (!IsChange)
            {
                IsChange = true;
            }
            else
            {
                IsChange = false;
            }
        }
    }

}
