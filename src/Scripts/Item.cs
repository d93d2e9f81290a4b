/*
 * Pickup that pops up with a random velocity, falls under a fixed downward acceleration and chases
 * the main player. The constructor sets motion and starts InitItem, which takes a display object
 * from the "Item" pool, sets its sorting layer, starts its particle effect, hooks trigger events
 * and sets a follow target. Touching the player or a character applies the item effect and marks
 * it dead. Entering an absorb area sets a flag that UpdateFollowState later turns into always-on
 * following with faster acceleration.
 */
using UnityEngine;
using System.Collections;

using System;
using PathologicalGames;
//摘要：
//     产生道具
public class Item : FlyingObject
{
    protected bool m_IsOpenAbsorbNow = false;

    protected RItemData m_CurData;

    private ParticleSystem m_EffectSystem;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so x speed is -100 to 90 and y speed 320 to
    /// 450.
    /// </summary>
    public Item(ushort id)
    {
        m_ID = id;
        m_Type = SpriteType.Item;
        m_BelongLayer = LayerType.CHARACTER_BULLET_LAYER;

        float randomX = 10.0f * UnityEngine.Random.Range(-10, 10);  //颤抖
        float randomY = 400f + 10.0f * UnityEngine.Random.Range(-8, 6);  //颤抖

        MoveSpeed = new Point(randomX, randomY);
        // The sideways push has the same sign as the initial x speed, and a zero x speed gets -30.
        AcceSpeed = new Point(randomX > 0f ? 30 : -30, -600f);
        IsLive = true;
        Main.Instance.StartCoroutine(InitItem());
    }

    private IEnumerator InitItem()
    {
        m_CurData = Global.DataMgr.GetItemDataById(m_ID);
        if (m_CurData == null)
            yield break;

        // The prefab name comes from the picture ID, for example 12 gives "Item0012".
        m_Name = string.Format("Item{0:D4}", m_CurData._PicID);

        Transform trans = Resources.Load("Prefabs/Item/" + m_Name, typeof(Transform)) as Transform;

        m_DisplayObject = PoolManager.Pools["Item"].Spawn(trans).gameObject;
        // Waits one frame before the rest of the setup runs.
        yield return m_DisplayObject;
        m_DisplayObject.tag = m_Type.ToString();

        SpriteRenderer render =  m_DisplayObject.GetComponentInChildren<SpriteRenderer>();
        if (render != null)
        {
            string layer = LayerType.CHARACTER_BULLET_LAYER.ToString();
            render.sortingLayerName = layer;
        }

        Transform LineEffect = m_DisplayObject.transform.FindChild("LineEffect");
        if (LineEffect != null)
        {
            m_EffectSystem = LineEffect.GetComponent<ParticleSystem>();
        }

        if (m_EffectSystem != null)
        {
            m_EffectSystem.gameObject.SetActive(true);
            m_EffectSystem.Play();
        }

        // Trigger handlers are attached only when the prefab carries an EventDispatcher.
        dispatcher = m_DisplayObject.GetComponent<EventDispatcher>();
        if (dispatcher != null)
        {
            dispatcher.TriggerEnter += new EventDispatcher.Trigger2DHandler(TriggerEnter);
            dispatcher.TriggerExit += new EventDispatcher.Trigger2DHandler(TriggerExit);
        }
        // Always targets the main player.
        FollowingTarget(Global.MainPlayerMgr.CurMainPlayerObj);
        m_RotateSelf = true;
        m_RotateSelfSpeed = UnityEngine.Random.Range(-10f, 10f);
        base.InitObj();
    }

    protected override void TriggerEnter(Collider2D c)
    {
        if (c != null && IsLive)
        {
            if (c.gameObject.tag == ConstString.TAG_TYPE_MainPlayer || c.gameObject.tag == ConstString.TAG_TYPE_Character)
            {
                Global.EffectMgr.AddItemEffectByID(m_ID);
                IsLive = false;
            }
            else if (c.gameObject.tag == ConstString.TAG_TYPE_Absorb)
            {
                // This only marks the item; following starts later in UpdateFollowState.
                m_IsOpenAbsorbNow = true;
            }
        }
    }

    public override void DestoryObject()
    {
        DestoryThisOnly();
    }

    public override void DestoryThisOnly()
    {
        base.DestoryThisOnly();
        if (m_EffectSystem != null)
        {
            m_EffectSystem.Clear();
        }
        // Returns the object to the "Item" pool and re-parents it under the pool so it leaves its
        // layer.
        PoolManager.Pools["Item"].Despawn(this.DisplayObject.transform);
        DisplayObject.transform.parent = PoolManager.Pools["Item"].transform;
    }

    public void UpdateFollowState()
    {
        // Once following is on, the flag and the tripled acceleration stay as they are.
        if (m_IsAlwaysFollowing == true)
        {
            return;
        }
        if (m_IsOpenAbsorbNow)
        {
            float mTimeNow = Time.time;
            // Compares against m_LastTime from the base class: once more than 1 second has passed,
            // the item follows for good.
            if (mTimeNow - m_LastTime > 1.0f)
            {
                m_IsAlwaysFollowing = true;
                m_AcceSpeed.point *= 3;
            }
        }
    }

    public override void Update()
    {
        UpdateFollowState();
        base.Update();
    }

}
