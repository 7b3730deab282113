using UnityEngine;

/// <summary>
/// 调用IOS,苹果支持页面
/// </summary>
public class UnityToIOSManager : MonoBehaviour
{

    /// <summary>
    /// Unity creates MonoBehaviour instances itself through AddComponent or Instantiate, not
    /// through this constructor.
    /// </summary>
    public UnityToIOSManager()
    {
    }
}
