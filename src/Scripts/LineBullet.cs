/*
 * Beam-shaped bullet: it overrides InitBullet to spawn the shared defaultLineBullet prefab from
 * the "Bullet" pool for every bullet ID, instead of art chosen by ID. It draws a line renderer
 * from the local origin 1200 units straight up and 100 units wide, and sizes the box trigger from
 * the bullet data. It also attaches the data to BulletInfo and sets the particle effect's sorting
 * layer and material. Its own trigger handlers do nothing, and destruction goes through the base
 * DestoryThisOnly.
 */
using UnityEngine;
using PathologicalGames;
//是一种长条状子弹     
public class  LineBullet : Bullet
{
    //LineRenderer用于定义里面东西的长度    
    private LineRenderer m_LineRenderer;
    //长条碰撞盒
    private BoxCollider2D m_BoxCollider;
    private ParticleSystem m_EffectSystem;


    public LineBullet(ushort id, SpriteType sourceType = SpriteType.PlayerLineBullet)
        : base(id,sourceType)
    {

    }

    /// <summary>
    /// Missing bullet data or a failed spawn returns early, before InitObj is reached.
    /// </summary>
    protected override void InitBullet()
    {
        m_CurData = Global.DataMgr.GetBulletDataByID(m_ID);
        if (m_CurData == null)
        {
            return;
        }
        string path = "Prefabs/Bullet/defaultLineBullet";

        Transform trans = Resources.Load(path, typeof(Transform)) as Transform;
        m_DisplayObject = PoolManager.Pools["Bullet"].Spawn(trans).gameObject;
        if (DisplayObject == null)
        {
            return;
        }
        DisplayObject.tag = m_Type.ToString();

        m_Name = "defaultLineBullet";
        m_innerTran = DisplayObject.transform.FindChild("defaultBullet");
        m_EffectTran = DisplayObject.transform.FindChild("defaultEffect");

        m_innerTran.GetComponent<ScrollMaterial>().enabled = true;



        m_LineRenderer = m_innerTran.GetComponent<LineRenderer>();
        if (m_LineRenderer != null)
        {
            // Local-space points make the beam move and rotate with its parent.
            m_LineRenderer.SetPosition(0, Vector3.zero);
            m_LineRenderer.SetPosition(1, new Vector3(0, 1200, 0));
            m_LineRenderer.SetWidth(100f, 100f);
            m_LineRenderer.useWorldSpace = false;
        }

        // The collider size comes from data and is not tied to the drawn 1200 by 100 line.
        m_BoxCollider = DisplayObject.GetComponent<BoxCollider2D>();
        if (m_BoxCollider != null)
        {
            m_BoxCollider.size = new Vector2(m_CurData._ColliderX, m_CurData._ColliderY);
            m_BoxCollider.isTrigger = true;
            m_BoxCollider.enabled = true;
        }

        // Components that look up the bullet's data use BulletInfo, so it is filled with the
        // current record.
        m_BulletInfo = DisplayObject.GetComponent<BulletInfo>();
        if (m_BulletInfo != null)
        {
            m_BulletInfo.Data = m_CurData;
        }


        // The material is picked by the effect ID from the data.
        m_EffectSystem = m_EffectTran.GetComponent<ParticleSystem>();
        m_EffectSystem.renderer.sortingLayerName = LayerType.CHARACTER_BULLET_LAYER.ToString();
        m_EffectSystem.renderer.sharedMaterial = Global.DataMgr.GetBulletEffMatByEFFID(m_CurData._EffID);
   
        InitObj();
    }
    
    #region 事件绑定

   
    /// <summary>
    /// The beam does not react to contacts here.
    /// </summary>
    protected override void TriggerEnter(Collider2D c)
    {
        if (c != null && IsLive)
        {
        }
    }

    protected override void TriggerExit(Collider2D c)
    { }

    protected void TriggerStay(Collider2D c)
    {
    }
    #endregion
    
    #region 生命周期
    //清理子弹内部数据
    public override void DestoryObject()
    {
        DestoryThisOnly();
    }

    public override void DestoryThisOnly()
    {
        base.DestoryThisOnly();
    
    }
    

    #endregion

}
