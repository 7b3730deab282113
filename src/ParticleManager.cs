/*
 * Registers every particle prefab with the SpawnPool at awake, then builds prefab names from a
 * saved or assigned type and color, spawns effects by those names and returns them to the pool.
 * OnAwake must run before any effect is spawned. Init or ShowParticle must run before the Show
 * methods, because those methods read the name fields that these two fill in. The list m_Particles
 * holds every live effect. RemoveAll, RemoveParticle and Spawn all change it, so an effect returns
 * to the pool either when it closes or when everything is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public enum ParticleColor
{
    Green,
    Yellow,
    Red,
    Blue,
    Purple,
    Modular
}

public enum ParticleType
{
    nil,
    PassRingCommon,
    Firework,
    Acid,
    Fire,
    Star,
    Heart,
    Bubble,
    Spark
}

public class ParticleManager : MonoBehaviour, IManager
{
    [SerializeField]
    private Transform m_EffectLayer;
    [SerializeField]
    private ParticlePool[] m_Particls;
    /// <summary>
    /// Effects spawned and not yet returned. Each one keeps its prefabName so that it can be put
    /// back in the matching pool.
    /// </summary>
    private List<Particle> m_Particles;
    private ParticleColor m_Color;
    private ParticleType m_Type;

    private string m_FollowPrefabName;
    private string m_PassRingPrefabName;
    private string m_PassRingCommonPrefabName;
    private Transform m_CurrentFollowEffect;

    private SpawnPool m_Pool;

    #region getter&&setter
    public ParticleColor Color
    {
        set { m_Color = value; }
    }

    public ParticleType Type
    {
        set { m_Type = value; }
    }
    #endregion

    #region public methods
    public void OnAwake()
    {
        m_Pool = GetComponent<SpawnPool>();
        int i, j;
        int num = 0;
        int delayFrams = 0;
        int num3 = m_Particls.Length;
        PoolItemDetail[] poolList = m_Pool.poolList;
        // Room for every existing entry plus one per prefab of every particle group.
        int particleNum = 0;
        for (i = 0; i < num3; i++)
        {
            particleNum += m_Particls[i].particles.Length;
        }
        // Example: 4 existing entries and groups of 3 and 2 prefabs give a new array of 9. The old
        // 4 are copied first, then the new entries follow in group order.
        m_Pool.poolList = new PoolItemDetail[m_Pool.poolList.Length + particleNum];
        for (i = 0; i < poolList.Length; i++)
        {
            m_Pool.poolList[num] = poolList[i];
            num++;
        }
        poolList = null;
        for (i = 0; i < num3; i++)
        {
            // Groups 0 and 1 load with no delay, and later groups are spread out: group 2 waits 4
            // frames and group 3 waits 6.
            delayFrams = i <= 1 ? 0 : i * 2;
            for (j = 0; j < m_Particls[i].particles.Length; j++)
            {
                Particle particle = m_Particls[i].particles[j].GetComponent<Particle>();
                string desc = "Bomb-" + particle.type.ToString() + "-" + particle.color.ToString();
                m_Pool.poolList[num] = CreatePoolItem(delayFrams, desc, particle.transform, i);
                num++;
            }
        }
        // The pool starts only after its list holds both the old and the new entries.
        m_Pool.OnAwake();
    }

    private PoolItemDetail CreatePoolItem(int delayFrams, string desc, Transform item, int index)
    {
        return new PoolItemDetail
        {
            desc = desc,
            prefab = item,
            preLoadNum = index == 0 ? 5 : 1,
            maxNum = index == 0 ? 7 : 3,
            delayLoadFrame = delayFrams,
            destroyLimitNum = 1,
            existTime = 5f,
            parent = m_EffectLayer
        };
    }

    public void OnStart()
    {

    }

    public void Init()
    {
        RemoveAll();
        UpdatePrefabNames();
    }

    public void ShowParticle()
    {
        RemoveAll();
        // Example: type Star and color Red give "Follow_Star_Red", "Bomb_Star_Red" and
        // "PassRingCommon_Red". With type nil, CheckType returns null, so the first two names stay
        // null.
        m_FollowPrefabName = CheckType(m_Type, true);
        if (m_FollowPrefabName != null)
            m_FollowPrefabName = m_FollowPrefabName + m_Type.ToString() + "_" + m_Color.ToString();
        m_PassRingPrefabName = CheckType(m_Type, false);
        if (m_PassRingPrefabName != null)
            m_PassRingPrefabName = m_PassRingPrefabName + m_Type.ToString() + "_" + m_Color.ToString();
        m_PassRingCommonPrefabName = ParticleType.PassRingCommon.ToString() + "_" + m_Color.ToString();
    }

    public void Remove()
    {
        RemoveAll();
    }


    private void UpdatePrefabNames()
    {
        string st = GameManager.SaveManager.particleType;
        // An empty or missing saved value falls back to nil and Modular. Enum.Parse throws if the
        // saved text names no member.
        if (st == string.Empty || st == null)
        {
            m_Type = ParticleType.nil;
        }
        else
        {
            m_Type = (ParticleType)System.Enum.Parse(typeof(ParticleType), st);
        }
        string sf = GameManager.SaveManager.particleColor;
        if (sf == string.Empty || sf == null)
        {
            m_Color = ParticleColor.Modular;
        }
        else
        {
            m_Color = (ParticleColor)System.Enum.Parse(typeof(ParticleColor), sf);
        }
        Debug.Log(m_Type.ToString() + "...." + m_Color.ToString());
        m_FollowPrefabName = CheckType(m_Type, true);
        if (m_FollowPrefabName != null)
            m_FollowPrefabName = m_FollowPrefabName + m_Type.ToString() + "_" + m_Color.ToString();
        m_PassRingPrefabName = CheckType(m_Type, false);
        if (m_PassRingPrefabName != null)
            m_PassRingPrefabName = m_PassRingPrefabName + m_Type.ToString() + "_" + m_Color.ToString();
        m_PassRingCommonPrefabName = ParticleType.PassRingCommon.ToString() + "_" + m_Color.ToString();
    }

    private void RemoveAll()
    {
        if (m_Particles != null)
        {
            int particleCount = m_Particles.Count;
            // Each effect is hidden before it goes back under its recorded prefabName. The list is
            // then replaced with a new, empty one.
            for (int i = 0; i < particleCount; i++)
            {
                m_Particles[i].gameObject.SetActive(false);
                GameManager.pool.PutInPool(m_Particles[i].transform, m_Particles[i].prefabName);
            }
            m_Particles.Clear();
        }

        m_Particles = new List<Particle>();
    }

    //生成粒子
    private Transform Spawn(string prefabName, bool isFollow)
    {
        //获取粒子
        Particle particle = null;
        if (isFollow)
        {
            // Follow effects come from the player through PlayerManager.SpawnParticle. All other
            // effects come from the shared pool.
            particle = GameManager.PlayerManager.SpawnParticle(prefabName).GetComponent<Particle>();
        }
        else
        {
            particle = GameManager.pool.Spawn(prefabName).GetComponent<Particle>();
        }
        particle.prefabName = prefabName;
        //绑定消失
        if (particle.OnClosed == null)
        {
            particle.OnClosed = RemoveParticle;
        }
        m_Particles.Add(particle);
        return particle.transform;
    }

    //移除已经消失不见的效果
    private void RemoveParticle(Particle particle)
    {
        // Runs when a particle reports that it closed. The particle is put back in the pool even
        // when RemoveAll already took it off the list.
        if (m_Particles.Contains(particle))
        {
            m_Particles.Remove(particle);
        }
        Transform m_tr = particle.transform;
        GameManager.pool.PutInPool(particle.transform, particle.prefabName);
    }

    //播放
    private Transform PlayEffect(string prefabName, bool isFollow)
    {
        Transform effect = Spawn(prefabName, isFollow);
        effect.GetComponent<ParticleController>().Play();
        return effect;
    }

    //查看是否存在粒子效果
    private string CheckType(ParticleType type, bool isFollow)
    {
        string result = null;
        // Only nil has no type-specific prefab. Every other type gets a prefix that ShowParticle
        // and UpdatePrefabNames extend with type and color.
        if (type == ParticleType.nil)
        {
            return result;
        }
        if (isFollow)
        {
            result = "Follow_";
        }
        else
        {
            result = "Bomb_";
        }
        return result;
    }
    #endregion

    #region 公用信号
    public void ShowPassRingGoodEffect(int uninterruptedPerfectNum, Vector3 position, bool isUnlimitedMode)
    {
        float scale = 1f;
        string prefabName = m_PassRingPrefabName;
        // The common ring grows with the perfect streak: a streak of 2 gives 0.9 and 3 gives 1.1.
        // With type nil, a streak of 5 gives 1.5, which ShowBombEffect then caps at 1.3. Other
        // cases use the type's own ring at scale 1.
        if ((isUnlimitedMode && uninterruptedPerfectNum <= 3) || (m_Type == ParticleType.nil))
        {
            prefabName = m_PassRingCommonPrefabName;
            scale = 0.5f + uninterruptedPerfectNum * 0.2f;
        }
        else if (m_Type == ParticleType.nil)
        {
            prefabName = m_PassRingCommonPrefabName;
        }
        ShowBombEffect(prefabName, scale, position);
        if (GameManager.SaveManager.isShake)
        {
            Utils.ShakePhone();
        }
    }

    public void ShowDieEffect(Vector3 position)
    {
        string prefabName = m_Type == ParticleType.nil ? m_PassRingCommonPrefabName : m_PassRingPrefabName;
        ShowBombEffect(prefabName, 1f, position);
    }


    private void ShowBombEffect(string prefabName, float scale, Vector3 position)
    {
        Transform bomb = PlayEffect(prefabName, false);
        if (bomb != null)
        {
            // The scale is capped at 1.3. The z value is pinned at -2 while x and y come from the
            // given position.
            float newscale = scale > 1.3f ? 1.3f : scale;
            bomb.localScale = Vector3.one * newscale;
            bomb.localPosition = new Vector3(position.x, position.y, -2f);
        }
    }

    public void ShowFirework(Vector3 position)
    {
        // Spawns from the pool by the bare type name "Firework", without the color suffix that the
        // other names use.
        Transform firework = Spawn(ParticleType.Firework.ToString(), false);
        firework.GetComponent<ParticleController>().Play();
        Vector3 pos = position;
        // The world position is offset at random by up to 1.5 on x and 3 on y.
        pos.x = pos.x + Random.Range(-1.5f, 1.5f);
        pos.y = pos.y + Random.Range(-3f, 3f);
        firework.position = pos;
    }
    #endregion

    #region follow
    public void ShowFollowEffect(bool isUnlimitedMode)
    {
        // No follow effect exists for type nil, so m_CurrentFollowEffect keeps its previous value.
        if (m_Type == ParticleType.nil)
        {
            return;
        }
        m_CurrentFollowEffect = PlayEffect(m_FollowPrefabName, true);
        if (isUnlimitedMode)
        {
            // Unlimited mode starts the effect small, at 0.4, which matches the starting point of
            // UpdateFollowEffcet.
            m_CurrentFollowEffect.localScale = Vector3.one * 0.4f;
        }
        else
        {
            m_CurrentFollowEffect.localScale = Vector3.one;
        }
    }

    public void UpdateFollowEffcet(int passRingNum)
    {
        if (m_CurrentFollowEffect == null)
        {
            return;
        }
        // Example: 8 rings give 0.4 + 0.4 = 0.8. From 12 rings on, the scale is held at 1.
        float newScale = 0.4f + passRingNum * 0.05f;
        newScale = newScale > 1f ? 1f : newScale;
        m_CurrentFollowEffect.localScale = Vector3.one * newScale;
    }

    #endregion


}
