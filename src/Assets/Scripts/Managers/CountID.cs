/// <summary>
/// 暂停界面倒计时数字
/// </summary>
public enum CountID
{
    CountID_1 = 1,
    CountID_3 = 3
}
