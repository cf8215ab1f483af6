/// <summary>
/// Every game config, read into ConfigManager by SetByAllConfigs.
/// </summary>
public struct AllConfigs
{
    public Rconfigs rConfigs;
    public WormStarLevel[] wormStarLevels;
    public Mission[] missions;
    public Resourcetypes[] resourcetypes;
    public Commodities[] commodities;
    public WormTexture[] wormTextures;
    public Wormtype[] wormtypes;
    public Skin[] skins;
    public Wormrace[] wormraces;
    public Itemtype[] itemtypes;
    public InAppPurchase[] inAppPurchases;
}
