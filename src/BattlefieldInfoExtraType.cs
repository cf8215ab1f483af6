/// <summary>
/// Extra tags of a battlefield broadcast, one byte each. The client only stores them, so no value
/// is named.
/// </summary>
public enum BattlefieldInfoExtraType : byte
{
}
