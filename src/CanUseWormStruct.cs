/// <summary>
/// A visible worm type with the player's worm of that type (default if not owned).
/// </summary>
public struct CanUseWormStruct
{
    public Wormtype wormtype;
    public MyWorm worm;
}
