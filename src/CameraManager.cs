/*
 * Sets up the cameras from the canvas scaler and drives the follow camera, the player close-up
 * camera and screen shake. OnStart must run after the UI manager's OnStart, since it reads the
 * canvas scaler to compute the container (the design resolution stretched to the device's aspect)
 * and the main camera's orthographic size; other managers then read containerSize. Each
 * ProCamera2D gets its target once and is re-centred on demand, and Shake can briefly halve
 * Time.timeScale, restoring it from a coroutine.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using UnityEngine.UI;

public class CameraManager : MonoBehaviour,IManager
{
    [SerializeField]private ProCamera2D m_ProCamera2D;
    [SerializeField]private ProCamera2DShake m_CameraShake;
    [SerializeField]private Camera m_Camera;
    [SerializeField]private Camera m_FarCamera;
    [SerializeField]private Camera m_MiddleCamera;
    [SerializeField]private ProCamera2D m_PlayerCamera;
    public Camera camera2D
    {
        get
        {
            return m_Camera;
        }
    }
    /// <summary>
    /// 远景摄像机
    /// </summary>
    public Camera farCamera2D
    {
        get
        {
            return m_FarCamera;
        }
    }
    /// <summary>
    /// 背景装饰点的摄像机
    /// </summary>
    public Camera middleCamera2D
    {
        get
        {
            return m_MiddleCamera;
        }
    }
    /// <summary>
    /// 切换窗口的一个容器
    /// </summary>
    private Vector2 m_ContainerSize;
    public Vector2 containerSize
    {
        get
        {
            return this.m_ContainerSize;
        }
    }
    /// <summary>
    /// 设计分辨率
    /// </summary>
    private Vector2 m_DesignSize;
    public Vector2 designSize
    {
        get
        {
            return m_DesignSize;
        }
    }
    /// <summary>
    /// 当前机器的分辨率
    /// </summary>
    private Vector2 m_MobileSize;
    public Vector2 mobileSize
    {
        get
        {
            return m_MobileSize;
        }
    }
    /// <summary>
    /// 容器等比缩放后当前机器屏幕和容器的比例
    /// </summary>
    private float m_ContainerScale;
    public float containerScale
    {
        get
        {
            return m_ContainerScale;
        }
    }
    public ProCamera2D playerCamera
    {
        get
        {
            return m_PlayerCamera;
        }
    }
    public void OnAwake()
    {
        
    }

    public void OnStart()
    {
        CanvasScaler scaler = GameManager.UIManager.UI;
        m_ContainerSize = GetContainerSize(scaler);
        m_DesignSize = GameManager.UIManager.UI.referenceResolution;
        m_MobileSize = new Vector2(Screen.width,Screen.height);

        // Container pixels per device pixel along x, e.g. a 720-wide container on a 1080-pixel
        // screen gives 0.667.
        m_ContainerScale = m_ContainerSize.x/m_MobileSize.x;

        FixCamera(m_Camera,scaler);

        // The player camera shows 45% of the main camera's view height, so it frames a closer
        // view; it starts disabled.
        m_PlayerCamera.GetComponent<Camera>().orthographicSize = m_Camera.orthographicSize*0.45f;
        m_PlayerCamera.gameObject.SetActive(false);
    }
    #region 玩家摄像机
    //更新跟踪到的目标
    public void UpdatePlayerTarget(Transform target)
    {
        // A target is added only when the list is empty, so a later call with a different
        // transform keeps the first target and only re-centres on it.
        if(m_PlayerCamera.CameraTargets.Count<=0)
        {
            CameraTarget tt = new CameraTarget();
            tt.TargetTransform = target;
            m_PlayerCamera.CameraTargets.Add(tt);
        }
        m_PlayerCamera.CenterOnTargets();
    }
    #endregion

    #region 普通摄像机
    public void UpdateCameraTarget(Transform target)
    {
        // Same rule as the player camera: the first target added stays.
        if(m_ProCamera2D.CameraTargets.Count<=0)
        {
            CameraTarget tt = new CameraTarget();
            tt.TargetTransform = target;
            m_ProCamera2D.CameraTargets.Add(tt);
        }
        m_ProCamera2D.CenterOnTargets();
    }
    #endregion

    public void Init()
    {
        // Returns to the starting layout: player camera off, following off with zero offset, main
        // camera back at the origin at z -10, and ProCamera2D movement reset.
        m_PlayerCamera.gameObject.SetActive(false);
        Follow(false);
        m_Camera.transform.localPosition = new Vector3(0,0,-10);
        m_ProCamera2D.ResetMovement();
    }

    /// <summary>
    /// 是否跟随游戏目标
    /// </summary>
    /// <param name="isFollow"></param>
    public void Follow(bool isFollow)
    {
        // Following also shifts the view by an x offset of 0.7; turning it off disables the
        // ProCamera2D component.
        m_ProCamera2D.OffsetX  = isFollow?0.7f:0;
        m_ProCamera2D.enabled = isFollow;
    }

    #region 切换窗口配置
    /// <summary>
    /// 对齐方式
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="canvasScaler"></param>
    private void FixCamera(Camera camera,CanvasScaler canvasScaler)
    {
        CanvasScaler.ScreenMatchMode matchMode = canvasScaler.screenMatchMode;
        switch (matchMode)
        {
            case CanvasScaler.ScreenMatchMode.MatchWidthOrHeight :
                // Width match: size is half the world height that fits the full design width at
                // the device aspect, e.g. 720 wide at 100 pixels per unit on a 1080x2340 screen
                // gives 720/(100*0.4615) = 15.6 and size 7.8; any other match value uses half the
                // design height in units.
                if(canvasScaler.matchWidthOrHeight == 0)
                {
                    float ratio = Screen.width*1.0f/Screen.height;
                    float worldWidth = canvasScaler.referenceResolution.x/(canvasScaler.referencePixelsPerUnit * ratio);
                    camera.orthographicSize = worldWidth*0.5f;
                }
                else
                {
                    camera.orthographicSize = canvasScaler.referenceResolution.y/canvasScaler.referencePixelsPerUnit *0.5f;
                }
                break;
            default:
                // Only MatchWidthOrHeight is handled; other modes leave the camera size unchanged.
                Debug.LogError("对齐格式没有FIX");
                break;
        }
    }
    /// <summary>
    /// 讲设计分辨率转换到容器
    /// </summary>
    /// <param name="uiScaler"></param>
    /// <returns></returns>
    private Vector2 GetContainerSize(CanvasScaler uiScaler)
    {
        Vector2 designSize = uiScaler.referenceResolution;
        Vector2 reSize = Vector2.zero;
        CanvasScaler.ScreenMatchMode matchMode = uiScaler.screenMatchMode;
        switch (matchMode)
        {
            case CanvasScaler.ScreenMatchMode.MatchWidthOrHeight :
                // Only exact 0 or 1 produce a size; a match value in between, or another match
                // mode, returns Vector2.zero.
                if(uiScaler.matchWidthOrHeight == 0)
                {
                    reSize = MathScreen(true,designSize);
                }
                else if(uiScaler.matchWidthOrHeight == 1)
                {
                    reSize = MathScreen(false,designSize);
                }
                break;
            default:
                    break;
        }
        return reSize;
    }
    /// <summary>
    /// 根据比例计算容器大小
    /// </summary>
    /// <param name="mathWidth"></param>
    /// <param name="designSize"></param>
    private Vector2 MathScreen(bool  mathWidth,Vector2 designSize)
    {
        Vector2 design = Vector2.zero ;
        if(mathWidth)
        {
            // Scales the screen so the matched axis equals the design, e.g. design width 720 on a
            // 1080x2340 screen gives rate 1.5 and height 2340/1.5 = 1560.
            float rate = Screen.width/designSize.x;
            design.x = designSize.x;
            design.y = Screen.height/rate;
        }
        else
        {
            float rate = Screen.height/designSize.y;
            design.y = designSize.y;
            design.x = Screen.width/rate;
        }
        return design;
    }
    #endregion
    #region 摄像机震动
    /// <summary>
    /// 时间倒数
    /// </summary>
    private float m_TimerScaleCore = 0;
    /// <summary>
    /// 摄像机震动
    /// </summary>
    /// <param name="isBigShake"></param>
    /// <param name="slowTime"></param>
    public void Shake(bool slowTime,bool isBigShake)
    {
        // Without a shake component nothing happens, including the slow-down.
        if(m_CameraShake == null)
        {
            return;
        }
        if(slowTime)
        {
            // An overlapping slow-time call finds 0.5 already set (a stage never runs below 0.8)
            // and keeps the speed saved by the first one.
            if (Time.timeScale != 0.5f)
            {
                m_TimerScaleCore = Time.timeScale;
            }
            Time.timeScale = 0.5f;
            // Each slow-time call starts its own one-second coroutine, and each one restores the
            // saved speed when it ends.
            StartCoroutine(WaitToContinue());
        }
        int a = 0;
        if(isBigShake)
        {
            // Index 1 is passed for a big shake, 0 otherwise.
            a =1;
        }
        m_CameraShake.Shake(a);
    }
    /// <summary>
    /// 持续1秒(真实时间)
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitToContinue()
    {
        // A real-time wait, so the 0.5 time scale does not stretch it to two game seconds.
        yield return new WaitForSecondsRealtime(1f);
        Time.timeScale = m_TimerScaleCore;
    }
    #endregion
}
