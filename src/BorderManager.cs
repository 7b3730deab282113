/*
 * Builds and places the level's top and bottom walls, the optional right-hand end trigger and the
 * decoration layers, all sized from the camera container. OnStart must run after the camera
 * manager's OnStart, because it converts containerSize into world units to shape the edge
 * colliders and to initialise each decoration layer. ResetBorder then positions and shows the
 * walls for a level, Hide hides them, and WallFollow slides the horizontal walls to a target's x.
 */
using UnityEngine;

public class BorderManager : MonoBehaviour ,IManager
{
    //游戏上下边界
    [SerializeField]private Transform m_Top;
    [SerializeField]private EdgeCollider2D m_TopCollider;
    [SerializeField]private SpriteRenderer m_TopSprite;

    [SerializeField]private Transform m_Land;
    [SerializeField]private EdgeCollider2D m_LandCollider;
    [SerializeField]private SpriteRenderer m_LandSprite;
    //右侧游戏边界
    [SerializeField]private Transform m_Wall_Right;
    [SerializeField]private EdgeCollider2D m_Wall_Right_Trigger;
    [SerializeField]private SpriteRenderer m_Wall_Right_View;
    //背景装饰
    [Header("装饰部分")]
    [SerializeField]private Transform m_LandDecorate;
    [SerializeField]private BG_RunAndHide m_BottomDecorate;
    [SerializeField]private Transform m_TopDecorateLayer;
    [SerializeField]private BG_RunAndHide m_Stab;
    [SerializeField]private BG_RunAndHide m_BG;
    [SerializeField]private BG_RunAndHide m_TopDecorate;

    public void OnAwake()
    {
        
    }

    public void OnStart()
    {
        Vector2 m_WallSize = GameManager.CameraManager.containerSize;
        m_WallSize /= GameManager.UIManager.referencePixelsPerUnit;
        // Half of the container in world units, e.g. a 720x1560 container at 100 pixels per unit
        // gives 7.2x15.6, halved to 3.6x7.8.
        m_WallSize *= 0.5f;
        m_BG.Init(GameManager.CameraManager.farCamera2D,m_WallSize);
        m_Stab.Init(GameManager.CameraManager.middleCamera2D,m_WallSize);
        m_TopDecorate.Init(GameManager.CameraManager.camera2D,m_WallSize);
        m_BottomDecorate.Init(GameManager.CameraManager.camera2D,m_WallSize);
        //上下边界数据
        Vector2[] pts = new Vector2[2];
        // Top and bottom share one horizontal segment spanning the full container width, -3.6 to
        // 3.6 in the example, at local y 0.
        pts[0] = new Vector2((-1)*m_WallSize.x,0);
        pts[1] = new Vector2(m_WallSize.x,0);
        m_TopCollider.points = pts;
        m_TopCollider.tag = "Wall_Top";
        m_LandCollider.points = pts;
        m_LandCollider.tag ="Wall_Bottom";
        //右侧边界数据
        pts[0] = new Vector2(0,-1*m_WallSize.y);
        pts[1] = new Vector2(0,m_WallSize.y);
        m_Wall_Right_Trigger.points = pts;
        m_Wall_Right_Trigger.isTrigger = true;
        m_Wall_Right_Trigger.tag ="Wall_Right";

        Hide(true);
    }
    /// <summary>
    /// 设置墙壁位置
    /// </summary>
    /// <param name="topY"></param>
    /// <param name="bottomY"></param>
    /// <param name="wallHeight"></param>
    /// <param name="end"></param>
    public void ResetBorder(float topY,float bottomY,float wallHeight,float end =-1)
    {
        // Sprites are one unit wider than the container, 8.2 for a 720-pixel width; y is the
        // container's half height, 7.8 in the example.
        float width = GameManager.CameraManager.containerSize.x/GameManager.UIManager.referencePixelsPerUnit +1;
        float y = GameManager.CameraManager.containerSize.y;
        y /=GameManager.UIManager.referencePixelsPerUnit;
        y*=0.5f;

        Vector2 v=new Vector2(width,wallHeight);
        m_TopSprite.size = v;
        m_TopSprite.transform.localPosition = new Vector2(0,0.5f * wallHeight + m_Stab.cellSize.y*0.5f);
        m_LandSprite.size = v;
        m_LandSprite.transform.localPosition = new Vector2(0,-0.5f * wallHeight);
        // topY and bottomY are measured inward from the container's edges: with y = 7.8, topY 2
        // puts the top wall at 5.8 and bottomY 2 puts the land at -5.8.
        m_Top.localPosition = new Vector2(0,y- topY);
        m_Land.localPosition = new Vector2(0,bottomY-y);

        // Only a positive end shows the right wall, so the default -1 keeps it hidden; its x is
        // set either way.
        m_Wall_Right.gameObject.SetActive(end>0);
        m_Wall_Right.localPosition = new Vector3(end,0,m_Wall_Right.localPosition.z);

        // Hide(false) reactivates only top and land, so the right wall keeps the state chosen
        // above; decorations come last because they read the colliders' new positions.
        Hide(false);
        ResetDecorate();
    }
    /// <summary>
    /// 重置装饰点
    /// </summary>
    private void ResetDecorate()
    {
        m_TopDecorateLayer.transform.position = m_TopCollider.transform.position + new Vector3(0,m_Stab.cellSize.y*0.1f,0);
        m_TopDecorate.transform.localPosition = new Vector3(0,m_TopDecorate.cellSize.y,0);
        m_LandDecorate.transform.position = m_LandCollider.transform.position + new Vector3(0,-0.5f*m_BottomDecorate.cellSize.y,0);
    }
    /// <summary>
    /// 隐藏背景边界
    /// </summary>
    /// <param name="isHide"></param>
    public void Hide(bool isHide)
    {
        // Hiding also turns off the right wall, while showing leaves it to ResetBorder.
        m_Top.gameObject.SetActive(!isHide);
        m_Land.gameObject.SetActive(!isHide);

        if(isHide)
        {
            m_Wall_Right.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 墙壁跟随
    /// </summary>
    /// <param name="targetX"></param>
    public void WallFollow(float targetX)
    {
        // Only x changes, so the walls keep the heights from ResetBorder; the right wall does not
        // follow.
        m_Top.position = new Vector3(targetX,m_Top.position.y,m_Top.position.z);
        m_Land.position = new Vector3(targetX,m_Land.position.y,m_Land.position.z);
    }

    public void Init()
    {

    }
}
