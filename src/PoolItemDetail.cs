/*
 * Pools instances of one prefab, configured in the Inspector and driven by SpawnPool. SpawnPool
 * calls Awake(pool) once and Update every frame, and routes Spawn and PutInPool here by
 * prefabName. Idle instances are kept in m_InPoolList with the time they were returned, and active
 * ones in m_InUseList; both arrays are rebuilt as new copies on every add or removal. Spawn reuses
 * the oldest idle instance or instantiates a new one. Each return from use first trims idle
 * instances by count limits and age, then appends the returned one.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolItemDetail
{
    /// <summary>
    /// 当前缓冲池允许存在的物体最大数目
    /// </summary>
    [Tooltip("当前缓冲池允许存在的物体最大数目")]
    public int maxNum = 10;
    /// <summary>
    /// 当前缓冲物体描述
    /// </summary>
    [Tooltip("当前缓冲物体描述")]
    public string desc;
    /// <summary>
    /// 当前缓冲物体
    /// </summary>
    [Tooltip("当前缓冲物体")]
    public Transform prefab;
    /// <summary>
    /// 预加载数目
    /// </summary>
    [Tooltip("预加载数目")]
    public int preLoadNum;
    /// <summary>
    /// 缓冲物的保留时间
    /// </summary>
    [Tooltip("缓冲物的保留时间")]
    public float existTime = 5;//缓冲物体最大空闲时间，超时就销毁

    /// <summary>
    /// 每帧的加载数目
    /// </summary>
    [Tooltip("每帧的加载数目")]
    public int everyLoadNum;
    /// <summary>
    /// 预加载间隔帧数
    /// </summary>
    [Tooltip("预加载间隔帧数")]
    public int preLoadDelayFrame;
    /// <summary>
    /// 延迟加载帧数间隔
    /// </summary>
    [Tooltip("延迟加载帧数间隔")]
    public int delayLoadFrame;
    /// <summary>
    /// 超过此数量的值的没有在使用的需要清理掉，
    /// 当前值小于最大值时，并不会触发清理操作
    /// 如果当前值小于预设值，则直接使用预设值作为处理
    /// </summary>
    [Tooltip("超过此数量的值的没有在使用的需要清理掉，当前值小于最大值时，并不会触发清理操作。如果当前值小于预设值，则直接使用预设值作为处理")]
    public int destroyLimitNum;
    /// <summary>
    /// 加载的缓冲物体的父节点
    /// </summary>
    [Tooltip("加载的缓冲物体的父节点")]
    public Transform parent;

    /// <summary>
    /// 已经加载的处于休眠状态的缓冲物
    /// </summary>
    private ItemDeital[] m_InPoolList;
    /// <summary>
    /// 已经加载的处于使用状态的缓冲物
    /// </summary>
    private Transform[] m_InUseList;

    /// <summary>
    /// An idle instance paired with the Time.realtimeSinceStartup value at which PutInPool stored
    /// it, later compared against existTime when trimming.
    /// </summary>
    private class ItemDeital
    {
        public Transform item;
        public float inPoolTime;
    }

    #region 预加载变量
    /// <summary>
    /// Counts calls between preload batches and goes back to 0 whenever a batch runs.
    /// </summary>
    private int m_CurrentFrame;
    #endregion

    #region 初始化变量
    /// <summary>
    /// 缓冲池管理者
    /// </summary>
    private SpawnPool m_SpawnPool;
    /// <summary>
    /// 名称
    /// </summary>
    private string m_Name = string.Empty;
    /// <summary>
    /// 是否开启空闲状态缓冲物体移除
    /// </summary>
    private bool m_IsRemove = false;
    /// <summary>
    /// 是否准备好了预加载
    /// </summary>
    private bool m_IsReady;
    /// <summary>
    /// 延迟加载帧数临时变量
    /// </summary>
    private int m_DelayLoadFrame;
    #endregion

    /// <summary>
    /// 缓冲物体的名字（缓冲池唯一标识）
    /// </summary>
    public string prefabName
    {
        // Set from prefab.name in Awake and stays empty when prefab is unset; SpawnPool takes the
        // first entry whose name matches, so entries need distinct prefab names.
        get
        {
            return m_Name;
        }
        set
        {
            m_Name = value;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="pool">缓冲池管理者</param>
    public void Awake(SpawnPool pool)
    {
        if (prefab != null)
        {
            m_Name = prefab.name;
        }
        m_SpawnPool = pool;
        m_InPoolList = new ItemDeital[0];
        m_InUseList = new Transform[0];

        m_IsReady = false;
        m_CurrentFrame = 0;
        m_DelayLoadFrame = delayLoadFrame;

        // Example: maxNum 10, preLoadNum 15 and destroyLimitNum 0 become preLoadNum 10 and
        // destroyLimitNum 10, and m_IsRemove is false because 10 is not below 10. maxNum 10,
        // preLoadNum 3 and destroyLimitNum 6 turn removal on.
        preLoadNum = (preLoadNum > maxNum) ? maxNum : preLoadNum;//每次预加载的数目不能大于当前允许存在的最大数目
        maxNum = (maxNum < preLoadNum) ? preLoadNum : maxNum;//如果预加载的数目大于当前允许存在的最大数目，则让其中的数目=预加载的数目
        destroyLimitNum = (destroyLimitNum < preLoadNum) ? preLoadNum : destroyLimitNum;//如果强制清理数目小于预加载的数目，则令其中的强制清理数目=预加载数目
        m_IsRemove = (maxNum > 1 && destroyLimitNum < maxNum && destroyLimitNum > 0);//清理数目大于0且小于最大数目时开启清理模式
    }

    /// <summary>
    /// 显示缓冲池池中物体
    /// </summary>
    /// <returns></returns>
    public Transform Spawn()
    {
        Transform loadTransform = null;
        if (m_InPoolList.Length <= 0)
        {
            loadTransform = LoadPrefab();
        }
        else
        {
            loadTransform = GetItemFromPool();
        }

        loadTransform.gameObject.SetActive(true);
        PutInUse(loadTransform);

        return loadTransform;
    }
    /// <summary>
    /// 加载缓冲物体要显示的物体
    /// </summary>
    /// <returns></returns>
    private Transform LoadPrefab()
    {
        // Instantiate appends "(Clone)" to the name, so the instance is renamed to m_Name, keeping
        // it equal to the pool key.
        Transform cloneTransform = m_SpawnPool.Create(prefab);

        if (parent)
        {
            cloneTransform.SetParent(parent);
        }
        else
        {
            m_SpawnPool.AddToTempPool(cloneTransform);//没有指定父节点时放到公共的根节点下
        }

        if (m_Name != string.Empty)
            cloneTransform.name = m_Name;

        return cloneTransform;
    }

    /// <summary>
    /// 激活物体
    /// </summary>
    /// <param name="item"></param>
    private void PutInUse(Transform item)
    {
        // Every spawned instance, new or reused, starts at the parent's origin with unit scale;
        // rotation is left as it was.
        item.localScale = Vector3.one;
        item.localPosition = Vector3.zero;

        int count = m_InUseList.Length;
        Transform[] newInUseItems = new Transform[count + 1];
        for (int i = 0; i < count; i++)
        {
            newInUseItems[i] = m_InUseList[i];
        }
        newInUseItems[count] = item;

        m_InUseList = newInUseItems;
        newInUseItems = null;
    }
    /// <summary>
    /// 获取从缓冲池中获取物体（激活物体），这里只获取物体
    /// </summary>
    /// <returns></returns>
    private Transform GetItemFromPool()
    {
        // PutInPool appends at the end, so taking index 0 hands out the instance that has been
        // idle longest.
        int count = m_InPoolList.Length;
        if (count <= 0)
        {
            Debug.LogError("缓冲池是空的");
            return null;
        }

        Transform item = m_InPoolList[0].item;
        ItemDeital[] tempInfo = new ItemDeital[count - 1];
        for (int i = 1; i < count; i++)
        {
            tempInfo[i - 1] = m_InPoolList[i];
        }
        m_InPoolList = tempInfo;
        tempInfo = null;

        return item;
    }

    /// <summary>
    /// 超时检查销毁,池子里面存放的显示的物体数目大于池子中最大数目的时候执行
    /// </summary>
    private void CheckItemRemoveFromPoolByTime()
    {
        // Runs only when idle and in-use instances together exceed maxNum, or exceed
        // destroyLimitNum with removal on, so idle instances never expire on their own. Example:
        // destroyLimitNum 6 with removal on, 5 idle and 3 in use give removeCount 2 and keep at
        // most 3. Every idle instance older than existTime is also destroyed, so if 3 have expired
        // only 2 remain.
        int inPool = m_InPoolList.Length;
        if (inPool <= 0)
            return;
        int count = inPool + m_InUseList.Length;
        if (count > maxNum || (m_IsRemove && count > destroyLimitNum))//池子中，对象存在的总数目大于池子上限，并且开启数组移除功能存在对象数目大于设定值的时候执行
        {
            int index = 0;
            int removeCount = 0;
            if (m_IsRemove)
            {
                removeCount = Mathf.Min(count - destroyLimitNum, inPool);//计算多余的物体数目
            }
            else
            {
                removeCount = Mathf.Min(count - maxNum, inPool);//计算多余的物体数目
            }

            if (removeCount > 0)//存在多余物体
            {
                int newCount = inPool - removeCount;//计算剩余的物体数目
                ItemDeital[] tempItems = new ItemDeital[newCount];//缓冲池保留之内的物体集合
                for (int i = 0; i < inPool; i++)
                {
                    ItemDeital itemDetail = m_InPoolList[i];
                    float timeOut = Time.realtimeSinceStartup - itemDetail.inPoolTime;
                    if (timeOut >= existTime)//该物体的休眠时间大于规定的销毁时间，则销毁
                    {
                        GameObject.Destroy(itemDetail.item.gameObject);
                    }
                    else if (index < newCount)
                    {
                        tempItems[index] = itemDetail;
                        index++;
                    }
                    else
                    {
                        GameObject.Destroy(itemDetail.item.gameObject);
                    }
                }

                // When expired instances were destroyed, fewer than newCount were kept, so the
                // array is shortened to what was filled.
                if (index < newCount)
                {
                    Array.Resize(ref tempItems, index);
                }
                m_InPoolList = tempItems;
            }
        }

    }

    /// <summary>
    /// 将物体放回缓冲池
    /// </summary>
    /// <param name="item">要放回池中的物体</param>
    /// <param name="fromUse">是否来自使用中的物体</param>
    public void PutInPool(Transform item, bool fromUse)
    {
        // fromUse is true for instances returned by SpawnPool and false for fresh ones from
        // PreLoad, which were never in use and skip the trim. Trimming runs before the item is
        // added, so the returned instance itself is never destroyed here.
        int count = 0;
        if (fromUse)//从使用中返回
        {
            CheckItemRemoveFromPoolByTime();
            count = m_InUseList.Length;
            int index = 0;
            // The item must currently be in m_InUseList exactly once, because the new array is
            // exactly one slot shorter.
            Transform[] newInUseItems = new Transform[count - 1];
            for (int i = 0; i < count; i++)
            {
                if (m_InUseList[i] != item)
                {
                    newInUseItems[index] = m_InUseList[i];
                    index++;
                }
            }


            m_InUseList = new Transform[count - 1];
            m_InUseList = newInUseItems;
            newInUseItems = null;
        }

        item.gameObject.SetActive(false);
        ItemDeital itemDetail = new ItemDeital();
        itemDetail.item = item;
        // Unscaled real time, so the idle age compared with existTime keeps growing while the game
        // is paused.
        itemDetail.inPoolTime = Time.realtimeSinceStartup;

        count = m_InPoolList.Length;
        ItemDeital[] newPoolItems = new ItemDeital[count + 1];
        for (int i = 0; i < count; i++)
        {
            newPoolItems[i] = m_InPoolList[i];
        }
        newPoolItems[count] = itemDetail;
        m_InPoolList = newPoolItems;
        newPoolItems = null;
    }
    /// <summary>
    /// 超时处理
    /// </summary>
    /// <param name="itemDetail"></param>
    private void TimeOut(ItemDeital itemDetail)
    {
        int index = -1;
        ItemDeital[] tempItems = new ItemDeital[m_InPoolList.Length - 1];
        for (int i = 0; i < m_InPoolList.Length; i++)
        {
            if (m_InPoolList[i] != itemDetail)
            {
                tempItems[i] = m_InPoolList[i];
            }
            else
            {
                index = i;
                break;
            }
        }

        for (int i = index + 1; i < m_InPoolList.Length; i++)
        {
            tempItems[i - 1] = m_InPoolList[i];
        }
        m_InPoolList = tempItems;
        tempItems = null;
    }
    /// <summary>
    /// 预加载游戏对象
    /// </summary>
    private void PreLoad()
    {
        // Example: preLoadNum 10, everyLoadNum 3 and preLoadDelayFrame 2 load on every second
        // call, in batches of 3, 3, 3 and 1. After that m_IsReady latches and preloading stops for
        // good, even if instances are later destroyed. A preLoadDelayFrame of 0 or 1 loads on
        // every call.
        if (m_IsReady)//如何已经准备好预加载，就直接返回
            return;

        if (preLoadNum <= 0 || maxNum <= 0)
            return;

        // Spawned instances count toward the target, so spawning early reduces what is preloaded.
        int count = m_InPoolList.Length + m_InUseList.Length;//休眠中和管理中的物体的总数目
        if (count >= preLoadNum)
        {
            m_IsReady = true;
            return;
        }

        //延迟预加载（帧）
        m_CurrentFrame++;
        if (m_CurrentFrame >= preLoadDelayFrame)
        {
            m_CurrentFrame = 0;
        }
        else
        {
            return;
        }

        int loadNum = preLoadNum - count;// 能够预加载的物体数目等于预加载数目-已经加载好的物体
        if (everyLoadNum > 0)//如果每一帧预加载的数量大于0
        {
            loadNum = (loadNum > everyLoadNum) ? everyLoadNum : loadNum; //物体数目加载，对比每一帧加载多少是否超过最大数量
        }

        //预加载数值
        for (int index = 0; index < loadNum; index++)
        {
            // New instances go straight to the idle list, deactivated, with fromUse false so no
            // trimming runs.
            PutInPool(LoadPrefab(), false);
        }
    }



    /// <summary>
    /// Example: delayLoadFrame 3 makes the first two calls return and the third reach PreLoad; a
    /// value of 0 reaches it from the first call.
    /// </summary>
    public void Update()
    {
        if (m_DelayLoadFrame > 0)
        {
            m_DelayLoadFrame--;
            if (m_DelayLoadFrame > 0)
            {
                return;
            }
        }
        PreLoad();
    }
}
