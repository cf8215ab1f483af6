/// <summary>
/// Carries one kill event: the dead and the killer, each with type, name, worm type and team, plus
/// extras and integer position.
/// </summary>
public struct RecvBattlefieldInfoBroadcast
{
	public ObjectType deadType;
	public string deadName;
	public byte deadWormtypeId;
	public byte deadTeamId;

	public ObjectType killerType;//destination type
	public string killerName;
	public byte killerWormtypeId;
	public byte killerTeamId;

	//额外信息
	public BattlefieldInfoExtraType[] battlefieldInfoExtraTypes;
	
	public int x;
	public int y;
}
