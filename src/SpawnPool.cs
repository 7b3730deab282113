/*
 * Owns an Inspector-configured array of PoolItemDetail entries, initializing each in Awake and
 * ticking each in Update so they can preload over frames. Callers spawn and return objects by pool
 * name through a linear scan that stops at the first entry whose prefabName matches. Instances are
 * created here, and those without a parent are gathered under one shared object made on demand.
 */
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
    /// <summary>
    /// 缓冲池列表
    /// </summary>
    [Tooltip("缓冲池列表")]
    public PoolItemDetail[] poolList;
    /// <summary>
    /// 公用的根节点
    /// </summary>
    [HideInInspector]
    public Transform poolTemp;

    /// <summary>
    /// 缓冲池列表的数目
    /// </summary>
    private int poolNum;

    private void Awake()
    {
        if (poolList != null)
            OnAwake();
    }

    /// <summary>
    /// 缓冲池初始化
    /// </summary>
    public void OnAwake()
    {
        // poolNum is fixed here, so entries added to poolList later are ignored until OnAwake runs
        // again.
        poolNum = poolList.Length;

        for (int i = 0; i < poolNum; i++)
        {
            poolList[i].Awake(this);
        }
    }

    private void Update()
    {
        if (poolNum > 0)
        {
            for (int i = 0; i < poolNum; i++)
            {
                poolList[i].Update();
            }
        }
    }
    /// <summary>
    /// 加载在公共部分（Hierarchy视图中灰色物体）
    /// </summary>
    /// <param name="item"></param>
    public void AddToTempPool(Transform item)
    {
        if (poolTemp == null)
        {
            poolTemp = new GameObject().transform;
            poolTemp.name = "pool_temp_layer";
        }
        item.SetParent(poolTemp);
    }
    /// <summary>
    /// 创建缓冲池实例
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public Transform Create(Transform prefab)
    {
        Transform cloneTransform = Instantiate(prefab);
        return cloneTransform;
    }
    /// <summary>
    /// 缓冲池显示物体
    /// </summary>
    /// <param name="prefabName">显示物体的标识符</param>
    /// <returns></returns>
    public Transform Spawn(string prefabName)
    {
        for (int i = 0; i < poolNum; i++)
        {
            PoolItemDetail pool = poolList[i];
            if (pool.prefabName == prefabName)
            {
                return pool.Spawn();
            }
        }

        // Returns null when no pool has that name, so callers must check the result.
        return null;
    }
    /// <summary>
    /// 休眠反激活物体
    /// </summary>
    /// <param name="item"></param>
    /// <param name="poolName"></param>
    public void PutInPool(Transform item, string poolName)
    {
        // With an unknown name nothing happens: the item is neither deactivated nor stored.
        for (int i = 0; i < poolNum; i++)
        {
            PoolItemDetail pool = poolList[i];
            if (pool.prefabName == poolName)
            {
                pool.PutInPool(item, true);
                return;
            }
        }
    }
}
