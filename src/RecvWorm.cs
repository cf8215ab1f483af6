/*
 * Holds a full worm snapshot as received: position, stats, movement, team, identity, body points,
 * and active items and buffs. Several fields are nullable, so null must be handled apart from a
 * zero or false value.
 */
using System.Collections.Generic;
public struct RecvWorm
{
	public ushort id;//服务器端发过来的是4字节的,客户端使用时需要转成short
	public float x;
	public float y;
	public string name;
	public uint hp;
	public uint level;
	public uint star_level;
	public byte colorN;
	public ushort kill;
	public ushort death;
	public float d;//角速度
	public float nodegap;
	public ushort nodes;  //client real used 
	public ushort vision;	
	public float? turnspeed;
	public float collisionWidth;
    public float? targetD;
	public bool? rushing;
	public bool? alive;
	public long t;
	public byte wormtypeId;
	public int skinId;

	//moba相关属性
	public ushort teamId;

	public long birthTime;//该条虫子出生时间，grow的时候需要这个值

	/// <summary>
	/// Nullable, so a worm may carry no identity at all.
	/// </summary>
	public WormIdentity? identity; 

	public List<float[]> body;
	public List<RecvUseItem> effectItems;
    public List<RecvEffectInfo> effectBuffs;
}
//hero虫子为服务器自定义的唯一id
//solder和neutral虫子为客户端自定义的虫子id +  points[0]x * 10000 + points[0]y
