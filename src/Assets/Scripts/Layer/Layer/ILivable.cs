/// <summary>
/// 层容器中可存活、可更新的对象
/// </summary>
public interface ILivable
{
    bool IsLive { get; set; }
    void Update();
    void DestoryObject();
}
