/*
 * A character that follows another object and fires pet bullets, with attack taken from the pet's
 * saved data. The constructor loads its prefab with the Following component switched off.
 * SetFollowingParam turns following on and attaches either a fixed bullet emitter or, for pets 3
 * and 8, a line bullet that Update switches on and off on a timer.
 */
using UnityEngine;
/// <summary>
/// 宠物类
/// </summary>
public class Pet : Character
{
    protected Following m_FollowingCom;
    private bool m_IsUseLineBullet;
    private bool m_IsOpenLineBullet;
    private float m_LastswitchTime;
    private float m_EnableTime = 0.5f;
    private float m_DisableTime = 2;
    public Pet(ushort id, float teamAddition = 1)
    {
        // An ID of 0 leaves the pet without a display object, so Update then does nothing.
        if (id <= 0) return;
        m_ID = id;
        //LayerType
        m_BelongLayer = LayerType.CHARACTER_LAYER;
        //Data
        SPetData petData = Global.DataMgr.UserData.GetPetDataByID(id);

        //SpriteType
        m_Type = SpriteType.Pet;

        //attr
        m_AtkAddition = petData._CurAtk / 100.0f;

        // The prefab name pads the ID to three digits, so 5 gives "Pet005"; the attack addition
        // above is _CurAtk / 100, so 42 gives 0.42.
        m_Name = string.Format("Pet{0:D3}", id);
        InitPetObject();
    }

    private void InitPetObject()
    {
        m_DisplayObject = Instantiate(Resources.Load(PER_DIR + "Role/" + m_Name, typeof(GameObject))) as GameObject;
        m_FollowingCom = m_DisplayObject.transform.GetComponent<Following>();
        m_FollowingCom.enabled = false;
    }

    public void SetFollowingParam(GameObject followtarget, Point offset)
    {
        m_FollowingCom.enabled = true;
        m_FollowingCom.followTarget = followtarget.transform;
        m_FollowingCom.offset = new Vector3(offset.x, offset.y, 0f);

        if (m_ID ==3 || m_ID == 8)
        {
            OpenLineBulletSwith();
        }
        else
        {
            // The emitter ID is 3000 + id*10 + 1, so pet 2 gives 3021; the offset's x is passed on
            // as an integer.
            AddBulletEmitter((ushort)(3000 + m_ID * 10 + 1), m_AtkAddition, m_AtkSpeedAddition, 0, SpriteType.PetBullet, (int)offset.x);
        }
    }

    private void OpenLineBulletSwith()
    {
        m_IsUseLineBullet = true;
        m_LastswitchTime = Time.time;
    }

    public void LineBulletSwitchUpdate()
    {
        if (m_IsUseLineBullet)
        {
            float timenow = Time.time;
            // Off phases last m_EnableTime (0.5 s) and on phases last m_DisableTime (2 s); the
            // emitter call receives the state from before the flip.
            if (timenow - m_LastswitchTime > (m_IsOpenLineBullet ? m_DisableTime : m_EnableTime))
            {
                AddLineBulletEmitter((ushort)(3000 + m_ID * 10 + 1), m_IsOpenLineBullet, m_AtkAddition);
                m_IsOpenLineBullet = !m_IsOpenLineBullet;
                m_LastswitchTime = Time.time;
            }
        }
    }

    public override void Update()
    {
        if (m_DisplayObject == null) return;
        LineBulletSwitchUpdate();
        base.Update();
    }
}
