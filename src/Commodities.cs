/// <summary>
/// A shop offer: type is "diamond_to_candy" or "shard_wormtype"; pay_attachments is the price and
/// attachments what is bought.
/// </summary>
public struct Commodities
{
    public int id;
    public string type;
    public int param;
    public From[] pay_attachments;
    public From[] attachments;
}
