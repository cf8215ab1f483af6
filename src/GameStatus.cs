/// <summary>
/// Where the current match stands for the local player.
/// </summary>
public enum GameStatus
{
    GameBegin,
    GameCharacteDead,
    GameOver
}
