/*
 * Keeps a monster's health bar under its display object each frame. The slider is shown only once
 * health is between 0 and 1, and the bar destroys itself when the monster is no longer alive.
 */
using UnityEngine;

public class HPBarFollow : MonoBehaviour
{
    public Monster targetMonster;
    public GameObject SliderObj;
    public UISlider HpSlider;
    Transform m_Trans;

    void Start()
    {
        m_Trans = transform;
    }
    void OnEnable()
    {
        // Hidden on each enabling, so a monster at full health shows no bar.
        SliderObj.SetActive(false);
    }

    void FollowTarget()
    {
        if (targetMonster.DisplayObject == null)
        {
            return;
        }

        Vector3 pos = targetMonster.DisplayObject.transform.localPosition;
        // The bar sits half the collider height plus 20 below the centre, e.g. a height of 100
        // puts it 70 below.
        pos.y -= targetMonster.ColliderWH.y * 0.5f + 20;
        pos.z = 0;
        m_Trans.localPosition = pos;
    }
    void DestorySelf()
    {
        if (!targetMonster.IsLive)
        {
            Destroy(this.gameObject);
            targetMonster = null;
        }
    }

    void UpdateHPShow()
    {
        if (SliderObj.activeInHierarchy)
        {
            if (HpSlider != null)
            {
                HpSlider.value = targetMonster.HPpercent;
            }

        }
        else
        {
            if (targetMonster.HPpercent < 1 && targetMonster.HPpercent > 0)
            {
                SliderObj.SetActive(true);
            }
        }
    }

    void Update()
    {
        FollowTarget();
        UpdateHPShow();
        // Runs last because it clears targetMonster. Unity destroys the object at the end of the
        // frame, so Update is not called again.
        DestorySelf();
    }



}
