using System.Collections.Generic;

/// <summary>
/// The player's worms from /users/{uid}/worms. myWormID is not sent: the client builds it after
/// parsing, mapping a wormtype id to its index in worms.
/// </summary>
public struct MyWormStruct
{
    public int code;
    public MyWorm[] worms;
    public Dictionary<int, int> myWormID;
}
