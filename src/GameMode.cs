/// <summary>
/// Match mode. Normal, Timing, Moba and TA carry the server's numbers: they are sent as a byte to
/// the gate and the game server, and come back as ints in Status, RecvQueueKey and roomInfo. The
/// other members are client-only and sit above the server's range.
/// </summary>
public enum GameMode
{
    Normal = 1,
    Timing = 2,
    Moba = 3,
    TA = 4,

    Standalone = 100,//训练场
    SinglePlayer = 101,
    Tutorial = 102,
    Normal_ = 103,
    Online = 104
}
