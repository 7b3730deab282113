using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class UIManager : MonoBehaviour
{
    
}
