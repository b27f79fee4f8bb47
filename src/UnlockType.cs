/// <summary>
/// The statistic a skin waits for; Defualt skins are open from the start.
/// </summary>
public enum UnlockType
{
    Defualt,
    GameCount,
    KillNumber,
    Level,
    ReviveCount,
    WinCount
}
