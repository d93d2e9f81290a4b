/// <summary>
/// 场景管理：战斗结束时清除子弹、道具、特效与镜头震动
/// </summary>
public class SceneManager
{
    /// <summary>
    /// Clears both bullet layers, scene and fight-form effects, and any running camera shake.
    /// </summary>
    public void CleanScene()
    {
        Global.LayerMgr.GetLayer(LayerType.NPC_BULLET_LAYER).RemoveAll();
        Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).RemoveAll();
        Global.EffectMgr.CleanEffectLayer();
        Global.GUIMgr.CleanEffectsInFightForm();
        Global.CameraEffectMgr.StopShakeEffect();
    }
}
