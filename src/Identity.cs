/// <summary>
/// Role names for Worm.identity, which is the WormIdentity the server sends. A Bazaar worm is a
/// player's hero and is drawn with its team's shadow.
/// </summary>
public static class Identity
{
    public const WormIdentity Bazaar = WormIdentity.hero;
}
