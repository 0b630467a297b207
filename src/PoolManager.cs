/*
 * Pools GameObjects in three groups: model, effect and UI. PoolManager.Init finds the scene object
 * named PoolManager and builds one GameObjectPoolCtrl per group beneath it. Each controller
 * creates a child node and hands out named GameObjectPool instances on demand, and each pool gets
 * a node of its own. A pool holds only objects passed to Recycle, up to Size of them, and Get
 * returns them in the order they were stored. Get returns null when the pool is empty, so creating
 * new objects is left to the caller. Release tears the whole tree down, destroying pooled objects
 * and nodes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对象池管理
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    /// <summary>
    /// This is the default capacity of each named pool; Size can change it for a single pool.
    /// </summary>
    public const int GameObjectPoolSize = 10;   //对象池一个类型的物体缓存10个
    private Transform m_root;

    public GameObjectPoolCtrl ModelControler; //模型对象池
    public GameObjectPoolCtrl EffectControler;     //特效对象池
    public GameObjectPoolCtrl UIControler;     //UI 对象池

    public PoolManager()
    { }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        GameObject obj = GameObject.Find("PoolManager");      //查找
        // Without that scene object nothing is built and the three controllers are left as they
        // were.
        if (obj == null)
        {
            Debug.LogError("没有找到对象池GameObject");
            return;
        }
        m_root = obj.transform;
        // Controllers that already exist are kept, so calling Init again does not replace pools
        // that already hold objects.
        if (ModelControler == null)
        {
            ModelControler = new GameObjectPoolCtrl("Model", m_root);    
        }
        if (EffectControler == null)
        {
            EffectControler = new GameObjectPoolCtrl("Effect", m_root);     
        }
        if (UIControler == null)
        {
            UIControler = new GameObjectPoolCtrl("UI", m_root);           
        }
    }
    /// <summary>
    /// 释放
    /// </summary>
    public void Release()
    {
        // Each controller destroys its pools and its node before its reference is cleared, so a
        // later Init can build fresh controllers.
        if (ModelControler != null)
        {
            ModelControler.Destroy();
            ModelControler = null;
        }
        if (EffectControler != null)
        {
            EffectControler.Destroy();
            EffectControler = null;
        }
        if (UIControler != null)
        {
            UIControler.Destroy();
            UIControler = null;
        }
    }
}

/// <summary>
/// 单种物体的对象池
/// </summary>
public partial class GameObjectPool
{
    private string m_name;
    private List<GameObject> m_GameObjectList;
    /// <summary>
    /// The capacity is copied from the manager's constant when the pool is constructed.
    /// </summary>
    private int m_size = PoolManager.GameObjectPoolSize;

    //控制器
    private GameObjectPoolCtrl m_poolCtrl;

    //节点
    private Transform m_root;
    private Transform m_rootParent;

    /// <summary>
    /// 构造函数
    /// </summary>
    public GameObjectPool(string name, GameObjectPoolCtrl ctrl, Transform parent)
    {
        m_GameObjectList = new List<GameObject>();

        // With an empty name the pool gets no name, controller or parent, but the list already
        // exists, so Recycle and Get still work.
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        m_name = name;
        m_poolCtrl = ctrl;
        m_rootParent = parent;
    }

    public string Name
    {
        get { return m_name; }
    }

    public int Size
    {
        get { return m_size; }
        set { m_size = value; }
    }

    //对象池节点
    private Transform Root
    {
        get
        {
            // The node is built lazily on first use, named after the pool and placed at local zero
            // under the parent given to the constructor.
            if (null == m_root)
            {
                m_root = new GameObject().GetComponent<Transform>();
                m_root.SetParent(m_rootParent);
                m_root.localPosition = Vector3.zero;
                m_root.name = m_name;
            }
            return m_root;
        }
        set { m_root = value; }
    }

    /// <summary>
    /// 回收对象
    /// </summary>
    public void Recycle(GameObject gameObject)
    {
        if (null == gameObject)
        {
            return;
        }

        // Once Size objects are stored, further returned objects are destroyed instead of kept.
        if (m_GameObjectList.Count >= Size)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        gameObject.SetActive(false);
        // Passing false keeps the object's local position, rotation and scale instead of its world
        // ones.
        gameObject.transform.SetParent(Root, false);
        m_GameObjectList.Add(gameObject);
    }

    /// <summary>
    /// 获取对象
    /// </summary>
    public GameObject Get()
    {
        if (m_GameObjectList.Count > 0)
        {
            // Taking index 0 makes the pool first-in, first-out; RemoveAt(0) shifts the remaining
            // entries down.
            GameObject gameObject = m_GameObjectList[0];
            m_GameObjectList.RemoveAt(0);
            // An entry destroyed elsewhere compares equal to null under Unity's rules, so it is
            // returned as is, without being activated.
            if (null != gameObject)
            {
                gameObject.SetActive(true);
            }
            return gameObject;
        }
        return null;
    }

    /// <summary>
    ///清理
    /// </summary>
    public void Release()
    {
        if (null != m_GameObjectList)
        {
            int nCount = m_GameObjectList.Count;
            for (int i = 0; i < nCount; i++)
            {
                GameObject.Destroy(m_GameObjectList[i]);
            }
            m_GameObjectList.Clear();

            // Reading Root builds the node if none existed yet, so in either case the node is
            // destroyed here.
            if (null != Root)
            {
                if (null != Root.gameObject)
                {
                    GameObject.Destroy(Root.gameObject);
                }
                // Clearing the reference lets a later Recycle build a new node through the Root
                // getter.
                Root = null;
            }
        }
    }
}

/// <summary>
/// 物体池子管理
/// </summary>
public class GameObjectPoolCtrl
{
    private Dictionary<string, GameObjectPool> m_poolDic;
    private string m_name;
    private Transform m_root;

    public GameObjectPoolCtrl(string name, Transform parent)
    {
        m_poolDic = new Dictionary<string, GameObjectPool>();
        m_name = name;
        // A new instance always starts with m_root null, so a node is always created here, placed
        // under the given parent and named after the controller.
        if (null == m_root)
        {
            m_root = new GameObject().GetComponent<Transform>();
            m_root.SetParent(parent);
            m_root.localPosition = Vector3.zero;
        }
        m_root.name = m_name;
    }

    public void Destroy()
    {
        ReleaseAll();
        if (m_root != null)
        {
            // The controller's node is destroyed only after ReleaseAll has emptied the pools kept
            // beneath it.
            GameObject.DestroyObject(m_root.gameObject);
            m_root = null;
        }
    }

    /// <summary>
    /// 获得对象池
    /// </summary>
    public GameObjectPool GetPool(string name)
    {
        // Pools are keyed by name, and an empty or null name gets no pool.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        if (m_poolDic.ContainsKey(name))
        {
            if (m_poolDic[name] != null)
            {
                return m_poolDic[name];
            }

            GameObjectPool newPool = new GameObjectPool(name, this, m_root);
            m_poolDic.Add(name, newPool);
            m_poolDic[name] = newPool;
            return newPool;
        }

        // A new name gets a pool under this controller's node, and storing it means later calls
        // with that name return the same instance.
        GameObjectPool pool = new GameObjectPool(name, this, m_root);
        m_poolDic.Add(name, pool);
        return pool;
    }

    /// <summary>
    /// 释放池
    /// </summary>
    public void ReleasePool(GameObjectPool pool)
    {
        if (pool == null)
        {
            return;
        }
        // This overload empties the pool but leaves it registered, unlike the string overload,
        // which also removes the entry.
        pool.Release();
    }

    /// <summary>
    /// 释放池
    /// </summary>
    public void ReleasePool(string resource)
    {
        if (string.IsNullOrEmpty(resource))
        {
            return;
        }

        if (m_poolDic.ContainsKey(resource))
        {
            if (m_poolDic[resource] == null)
            {
                return;
            }
            m_poolDic[resource].Release();
            m_poolDic.Remove(resource);
        }
    }

    /// <summary>
    /// 释放池子
    /// </summary>
    public void ReleaseAll()
    {
        // Each pool destroys its stored objects and its node, and then the dictionary is emptied
        // so later GetPool calls start fresh pools.
        foreach (var item in m_poolDic)
        {
            if (item.Value != null)
            {
                item.Value.Release();
            }
        }
        m_poolDic.Clear();
    }
}
