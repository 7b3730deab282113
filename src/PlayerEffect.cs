/*
 * Builds a SpawnPool on this GameObject from the serialized particle groups, with one pool entry
 * per follow transform, and forwards spawn requests to it by name. OnAwake fills the pool list
 * before calling the pool's own OnAwake.
 */
using UnityEngine;

[System.Serializable]
public class PlayerParticle
{
    public string       type;
    public Transform[]  followTransforms;
}

public class PlayerEffect : MonoBehaviour
{
    [SerializeField]
    private Transform       m_EffectLayer;
    [SerializeField]
    private PlayerParticle[]  m_Particles;

    private SpawnPool       m_Pool;

    public void OnAwake()
    {
        int i, j, num = 0,
            len = m_Particles.Length;

        if(m_Pool == null)
        {
            m_Pool = gameObject.AddComponent<SpawnPool>();
        }
        // Room for six entries per group; slots beyond the total number of follow transforms stay
        // null.
        m_Pool.poolList = new PoolItemDetail[len * 6];


        PlayerParticle tmpdata;
        Particle particle;
        string desc;
        for(i = 0; i < len; i++)
        {
            tmpdata = m_Particles[i];
            for(j = 0; j < tmpdata.followTransforms.Length; j++)
            {
                particle = tmpdata.followTransforms[j].GetComponent<Particle>();
                // Each entry's desc is the Particle's type and color joined with a hyphen.
                desc = particle.type + "-" + particle.color;

                // The delay grows by two frames per group: group 0 loads at once and group 2 after
                // 4 frames.
                m_Pool.poolList[num] = CreatePoolItem(i * 2, desc, particle.transform, true);
                num++;
            }
        }

        m_Pool.OnAwake();

        particle = null;
        tmpdata = null;
        desc = null;
    }

    private PoolItemDetail CreatePoolItem(int delayFrams,string desc, Transform item, bool isFollow)
    {
        return new PoolItemDetail
        {
            desc = desc,
            prefab = item,
            preLoadNum = 1,
            maxNum = (isFollow) ? 2 : 3,
            delayLoadFrame = delayFrams,
            destroyLimitNum = 1,
            existTime = 5,
            parent = (isFollow) ? m_EffectLayer : null,
        };
    }

    public Transform Spawn(string PrefabName)
    {
        return m_Pool.Spawn(PrefabName);
    }
}
