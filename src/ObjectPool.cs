/*
 * Reuses instances of one prefab. GetObjectFromPool reactivates and returns the first inactive
 * tracked object, or instantiates and tracks a new one. Recycling only deactivates, so an object
 * is free exactly when activeSelf is false. Deactivating a tracked object from anywhere else frees
 * it too. Objects are renamed to the prefab name so ObjectManager can find their pool again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    /// <summary>
    /// Instance uses the parameterless constructor, so goPrefab and name stay unset until assigned.
    /// </summary>
    public static ObjectPool _instance;

    public string name;
    //存放对象池的列表，使用链表存放，因为链表可以动态的增加删减
    List<GameObject> poolList = new List<GameObject>();
    //要放入对象池的对象，这个是一个预设体，也就是模板
    public GameObject goPrefab;


    public ObjectPool() { }

    public ObjectPool(GameObject _go)
    {
        goPrefab = _go;
        // E.g. prefab "Sword" gives "Swordpool", the key ObjectManager looks up.
        name = _go.name + "pool";
    }

    public static ObjectPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ObjectPool();
            }
            return _instance;
        }
    }

    //从对象池中获取物体
    public GameObject GetObjectFromPool()
    {
        //使用foreach循环判断对象池中有没有闲置状态的物体
        foreach (var oneObject in poolList)
        {
            //active的意思是激活状态，foreach语句中这样的写法如果为真（非激活状态）取反非失活状态
            if (!oneObject.activeSelf)
            {
                //重新激活它
                oneObject.SetActive(true);
                //返回这个物体
                return oneObject;
            }
        }
        //如果对象池中没有多余的对象，又实例化一个
        GameObject _go = UnityEngine.Object.Instantiate(goPrefab);
        // Instantiate appends "(Clone)" to the name. Resetting it keeps go.name + "pool" pointing
        // back to this pool.
        _go.name = goPrefab.name;
        //将实例化的物体放入对象池序列，下次使用时物体池内就有多余的对象
        poolList.Add(_go);
        return _go;
    }

    //把对象回收，实际上是将指定名字的物体找到，并将物体的状态控制为非激活状态
    public void RecyleObjectToPool(GameObject go)
    {
        // Membership is not checked; any object passed in is just deactivated.
        go.SetActive(false);
    }

    public void RecyleAllObject()
    {
        foreach (var oneObject in poolList)
        {
            oneObject.SetActive(false);
        }
    }

    public void DestoryAllObjectToPool()
    {
        foreach(var oneObject in poolList)
        {
            // Destroy takes effect at the end of the frame, but the list is emptied right away.
            UnityEngine.Object.Destroy(oneObject);
        }
        poolList.Clear();
    }
    public void RecyleNoPool(GameObject newGo)
    {
        // Gives an object made outside the pool the prefab name, so it can be recycled by name
        // like pooled ones.
        newGo.name = goPrefab.name;
        poolList.Add(newGo);
    }
}
