/*
 * About panel that slides in sideways on enable; closing slides it out and closes the panel from
 * the tween's finish callback.
 */
using UnityEngine;

public class Tips_AboutForm : MonoBehaviour 
{
    void Awake()
    {
        
    }

    void Start()
    {

    }

    void OnEnable()
    {
        Global.GUIMgr.UIAddLROutEffect(this.gameObject, 80*10, 0.3f, 0.1f, null);
    }

    void OnDisable()
    {
        // Resets x to -800 so the next enable starts its effect from the same place.
        transform.localPosition = new Vector3(-80*10, transform.localPosition.y, 0);
    }

    public void OnCloseClick()
    {
        Global.GUIMgr.UIAddLROutEffect(this.gameObject, -80*10, 0.3f, 0.1f, new EventDelegate(OnCloseFinished));
    }

    void OnCloseFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_AboutForm");
    }
}
