/// <summary>
/// Links a food id to the worm that ate it, along with the food type.
/// </summary>
public struct RecvEat
{
	public ushort foodId;
	public ushort wormId;
	public ObjectType foodType;
}
