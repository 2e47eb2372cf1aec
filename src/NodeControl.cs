/*
 * Hands out random points. This object's own children serve as knife nodes, and the children of
 * the scene objects named LeaderNodes and ObstacleNodes are dealt out without repeats. Awake
 * publishes the static instance and builds the index lists before any Start runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NodeControl : MonoBehaviour
{
    public static NodeControl instance;
    GameObject LeaderNode;
    GameObject ObstacleNode;

    private int next;
    private int num;
    private List<int> LeaderNums=new List<int>();
    private List<int> ObNums = new List<int>();
    private void Awake()
    {
        instance = this;
        Init();
    }
    // Start is called before the first frame update
    void Start()
    {
        num = transform.childCount;
    }

    public Transform RandomOneKinfeNode()
    {
        int i = Random.Range(0, transform.childCount);
        return transform.GetChild(i);
    }
    /// <summary>
    /// Every third call shrinks the range by one from the end. With 10 children, calls 1 and 2 pick
    /// from 0 to 9, call 3 from 0 to 8, and call 6 from 0 to 7.
    /// </summary>
    public Transform RandomContentNode()
    {
        next += 1;
        if (next%3==0)
        {
            num -= 1;
        }
        int i = Random.Range(0, num);
        return transform.GetChild(i);
    }

    /// <summary>
    /// Activates nodeNum inactive children at random and retries whenever it lands on an active
    /// one. nodeNum must not exceed the inactive count, or the loop never ends.
    /// </summary>
    public void RandomKinfeNode(int nodeNum)
    {
        for (int i = 0; i < nodeNum; i++)
        {
            var index = Random.Range(0, transform.childCount);
            if (transform.GetChild(index).gameObject.activeSelf)
            {
                i--;
            }
            else
            {
                transform.GetChild(index).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each drawn index is removed, so no node repeats. Once every index has been used, the list is
    /// empty and indexing it throws.
    /// </summary>
    public Transform RandomOneLeaderNode()
    {
        int index = Random.Range(0, LeaderNums.Count);
        int i = LeaderNums[index];
        LeaderNums.RemoveAt(index);
        return LeaderNode.transform.GetChild(i);
    }
    public Transform RandomOneObstacleNode()
    {
        int index = Random.Range(0, ObNums.Count);
        int i = ObNums[index];
        ObNums.RemoveAt(index);
        return ObstacleNode.transform.GetChild(i);
    }
    void Init()
    {
        LeaderNode = GameObject.Find("LeaderNodes");
        ObstacleNode= GameObject.Find("ObstacleNodes");
        for (int i = 0; i < LeaderNode.transform.childCount; i++)
        {
            LeaderNums.Add(i);
        }
        for (int i = 0; i < ObstacleNode.transform.childCount; i++)
        {
            ObNums.Add(i);
        }
    }
}
