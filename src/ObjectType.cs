/// <summary>
/// Kind of a game object, sent by the server as one byte (eat, dead and battlefield packets).
/// </summary>
public enum ObjectType : byte
{
    star,
    firefly,
    worm,
    building,
    mobaSoldier,
    border
}
