/*
 * Describes a building's position, team, range, health and buffs; hp is nullable, so null must be
 * told apart from zero.
 */
using System.Collections.Generic;
public struct RecvBuilding
{
	public uint id;
	public float x;
	public float y;
	public ushort width;
	public ushort teamId;
    public ushort attackDistance;
	public uint maxHp;
	public uint? hp;
    public List<RecvEffectInfo> effectBuffs;//增益buff，防御暂时没有增益buff
	public BuildingType buildingType;
	public bool beAttacked;
}
