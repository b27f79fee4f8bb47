/// <summary>
/// A player's state, InGame or Dead; the show command prints it after the score.
/// </summary>
public enum PlayerState
{
    InGame,
    Dead
}
