/// <summary>
/// Server clock, resource version and world size, plus timed-match start, end and winning score.
/// </summary>
public struct RecvConfig
{
	public long serverNow;
	public string resVersion;
	public uint worldWidth;
	public uint worldHeight;

	public long mapEndTime;//只有计时赛才更新。地图结束时间(ms)
	public long mapBeginTime;//只有计时赛才更新。地图开始时间(ms)
	public uint taWinScore;//计时赛胜利条件的分数   
}
