/*
 * A small value snapshot of a worm, copied field by field from a Worm by CreateByWorm, including
 * its team id and worm-type id.
 */
using UnityEngine;

public struct SimpleWorm
{
    public uint id;
    public double x;
    public double y;
    public string name;
    public uint hp;
    public byte colorN;
    public byte wormtypeId;
    public ushort kill;
    public ushort teamId;

    public static SimpleWorm CreateByWorm(Worm worm)
    {
        return new SimpleWorm()
        {
            id = worm.Id,
            x = worm.X,
            y = worm.Y,
            name = worm.name,
            hp = worm.Hp,
            colorN = worm.colorN,
            wormtypeId = worm.GetWormTypeId(),
            kill = worm.kill,
            teamId = worm.TeamManager.teamId
        };
    }
}
