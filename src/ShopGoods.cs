public struct ShopGoods
{
    /// <summary>
    /// Use commodities only when code is 1000.
    /// </summary>
    public int code; //1000正常返回，过期得到玩家可查看的item列表 1001未登录 1002玩家不存在 1003是个空的富二代

    public Commodities[] commodities;
    public int[] purchasedIds;//wormtype id
    public int expireTimeLeft;//过期剩余时间
}
