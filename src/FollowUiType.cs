/// <summary>
/// 跟随UI的类型 血条/名字
/// </summary>
public enum FollowUiType
{
    HealthBar,
    Name
}
