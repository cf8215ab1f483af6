/// <summary>
/// Building kind, sent as one byte; 0 means the packet did not carry it.
/// </summary>
public enum BuildingType : byte
{
    defenseTower = 1,
    soulTower = 2,
    fireflyHome = 3
}
