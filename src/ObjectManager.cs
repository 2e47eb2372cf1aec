/*
 * Keeps one ObjectPool per prefab, keyed by the prefab name plus "pool". On first request it
 * creates a pool by loading the prefab from Resources under WeaPrefabs. Callers take instances
 * from GetOneObjectName and return them through RecyleOneObject, which only deactivates them. The
 * key is rebuilt from the object's name, so returned objects must still carry the prefab name the
 * pool gave them. Clearing the dictionary drops the pools but leaves their objects alive.
 */
using System.Collections.Generic;
using UnityEngine;



public class ObjectManager
{
    public static ObjectManager _instance;
    //key是对象的名字，value是对象池
    private Dictionary<string, ObjectPool> poolDic = new Dictionary<string, ObjectPool>();

    public static ObjectManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ObjectManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The private constructor leaves Instance as the only way to get a manager.
    /// </summary>
    private ObjectManager() { }

    //给传入的是预设体物体名字（string）创建一个个对象池（ObjectPool）
    private void CreatePool(string name)
    {
        //通过名字加载指定预设体物体
        GameObject go = Resources.Load<GameObject>("WeaPrefabs/" + name);
        //通过游戏物体对象，创建一个新的对象池（实例化）
        ObjectPool Op = new ObjectPool(go);
        //将这个对象池放入字典中（用指定的预设体名字当做对象池的key）
        poolDic.Add(Op.name, Op);

    }
    //给一个名字从对象池中取游戏对象
    public GameObject GetOneObjectName(string name)
    {
        // Must match ObjectPool's name, e.g. "Sword" gives "Swordpool".
        string poolName = name + "pool";
        if (!poolDic.ContainsKey(poolName))
        {
            // The pool is stored under the loaded prefab's own name, so the lookup below finds it
            // only if that name equals the requested one. If nothing loads, the ObjectPool
            // constructor dereferences a null prefab and throws.
            CreatePool(name);
        }
        ObjectPool Op = poolDic[poolName];
        return Op.GetObjectFromPool();
    }

    //给一个游戏对象回收
    public void RecyleOneObject(GameObject go)
    {
        //每次回收时使用go的name获取到poolX的name
        string poolName = go.name + "pool";
        //只要这个字典中包含回收对象的对象池poolName，那么就将这个回收对象回收到这个对象池中
        if (poolDic.ContainsKey(poolName))
        {
            ObjectPool Op = poolDic[poolName];
            Op.RecyleObjectToPool(go);
        }
        else
        {
            //如果该游戏物体创建之前不是通过对象池创建的，只是通过手动instantiate创建出来的，那么这个游戏物体在回收时创建一个对象池去存放
            ObjectPool Op = new ObjectPool(go);
            // The returned object itself becomes this new pool's template. RecyleNoPool renames it
            // and adds it to the list, and the next call deactivates it so it is free for reuse.
            poolDic.Add(Op.name, Op);
            Op.RecyleNoPool(go);
            Op.RecyleObjectToPool(go);
        }

    }

    public void RecyleAllObjectByName(string name)
    {
        string poolName = name + "pool";
        if (poolDic.ContainsKey(poolName))
        {
            // Only deactivates; the objects stay tracked and are handed out again later.
            poolDic[poolName].RecyleAllObject();
        }
    }
    public void DestoryDic()
    {
        // Later requests rebuild pools and instantiate new objects; objects from the old pools are
        // no longer tracked here.
        poolDic.Clear();
    }
    public int PoolDicNum()
    {
        // Counts pools, not pooled objects.
        return poolDic.Count;
    }
}
