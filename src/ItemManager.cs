/*
 * Inspector-filled data: ParticlePool pairs a type string with transforms, and ItemManager holds
 * item and sell detail arrays behind empty start-up hooks.
 */
using UnityEngine;

[System.Serializable]
public class ParticlePool
{
    public string type;
    public Transform[] particles;
}
public class ItemManager : MonoBehaviour,IManager
{
    public ItemDetail[] BallDetails;
    public ItemDetail[] RingDetails;
    public ItemDetail[] EffectDetails;
    public SellDetail[] SellDetails;

    #region 游戏控制
    public void OnAwake()
    {
        
    }

    public void OnStart()
    {
       
    }
    #endregion
}
