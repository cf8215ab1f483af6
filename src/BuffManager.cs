/*
 * Maps an item type id, plus an optional sub id, to a new Buff object for that item's effect. The
 * sub id only matters for the item types whose case tests it; elsewhere it is ignored. Item types
 * with no case of their own, and several that do have one, get a plain Buff. Each call builds a
 * fresh instance, so the buffs it returns share no state through this class.
 */
using UnityEngine;

/// <summary>
/// 道具效果管理器
/// </summary>
static class BuffManager
{
    /// <summary>
    /// Returns a new Buff chosen by a switch on itemtypeId; itemtypeBuffId picks between variants
    /// inside one item type and defaults to 0, the first variant. For example, Create(3) gives a
    /// SneerBuff, while Create(3, 1) or any other nonzero sub id gives a VirtualBuff.
    /// </summary>
    public static Buff Create(byte itemtypeId, byte itemtypeBuffId = 0)
    {
        Buff buff = null;

        switch (itemtypeId)
        {
            case 1: buff = new BaofaBuff(); break;
            case 2: buff = new Buff(); break;
            // Item types 3, 8, 12 and 16 share one pattern: sub id 0 gives the type's own effect
            // class and any other sub id gives a VirtualBuff.
            case 3:
                if (itemtypeBuffId == 0)
                {
                    buff = new SneerBuff();
                }
                else
                {
                    buff = new VirtualBuff();
                }

                break;
            case 4: buff = new Buff(); break;
            case 5: buff = new DoubleFoodBuff(); break;
            case 6: buff = new SlowBuff(); break;
            case 7:
                if (itemtypeBuffId == 0)
                    buff = new FieldBuff();
                else
                {
                    buff = new BeAbsorbedBuff();
                }
                break;
            case 8:
                if (itemtypeBuffId == 0)
                {
                    buff = new SpinBuff();
                }
                else
                {
                    buff = new VirtualBuff();
                }
                break;
            case 9: buff = new SlowBuff(); break;
            case 10: buff = new BKBBuff(); break;
            case 11: buff = new Buff(); break;
            case 12:
                if (itemtypeBuffId == 0)
                    buff = new FearBuff();
                else
                {
                    buff = new VirtualBuff();
                }
                break;
            case 13: buff = new VirtualBuff(); break;
            case 14: buff = new Buff(); break;
            case 15: buff = new MoultBuff(); break;
            case 16:
                if (itemtypeBuffId == 0)
                {
                    buff = new ReverseBuff();
                }
                else
                {
                    buff = new VirtualBuff();
                }
                break;
            case 17: buff = new Buff(); break;
            case 18: buff = new RegenerationBuff(); break;
            case 19:
                if (itemtypeBuffId == 0)
                {
                    buff = new Buff();
                }
                else
                {
                    buff = new SpeedUpBuff();
                }
                break;
            case 20: buff = new SpeedUpBuff(); break;
            case 21:
                if (itemtypeBuffId == 0)
                {
                    buff = new Buff();
                }
                else
                {
                    buff = new AddHPBuff();
                }
                break;
            case 22: buff = new Buff(); break;
            case 23: buff = new TollageBuff(); break;
            // Item types 24 and 32 share SlicenceBuff; the constructor argument 0 or 1 selects its
            // text, its prefab and the flag it pushes.
            case 24: buff = new SlicenceBuff(0); break;
            // Only sub ids 0, 1 and 2 have a branch; a higher sub id takes none of them and leaves
            // buff null, so Create(25, 3) returns null.
            case 25:
                if (itemtypeBuffId == 0)
                {
                    buff = new FieldBuff();
                }
                else if (itemtypeBuffId == 1)
                {
                    buff = new SpeedUpBuff();
                }
                else if (itemtypeBuffId == 2)
                {
                    buff = new SlowBuff();
                }
                break;
            case 26: buff = new BeAbsorbedBuff(); break;
            case 27: buff = new PoisonBuff(); break;
            case 28: buff = new GreedBuff(); break;
            case 29:
                if (itemtypeBuffId == 0)
                {
                    buff = new Buff();
                }
                else
                {
                    buff = new Buff();
                }
                break;
            case 30: buff = new LoseMagneticBuff(); break;
            case 31:
                if (itemtypeBuffId == 0)
                {
                    buff = new Buff();
                }
                else
                {
                    buff = new SlowBuff();
                }
                break;
            case 32:
                buff = new SlicenceBuff(1); break;
            case 33: buff = new AvoidFlyerBuff(); break;
            //////最后虚拟道具
            case 200: buff = new VirtualBuff(); break;
            // Like item type 25, only sub ids 0 to 2 are handled: 0 and 2 give a plain Buff, 1
            // gives a BuildingSlowBuff, and any other sub id returns null.
            case 204: 
                if (itemtypeBuffId == 0)
                {
                    buff = new Buff();
                }
                else if (itemtypeBuffId == 1)
                {
                    buff = new BuildingSlowBuff();
                }
                else if (itemtypeBuffId == 2)
                {
                    buff = new Buff();
                }
                break;
            // Pet item types pass their own id to PetBuff, which records it on the worm's
            // ornament; only 205, 207 and 208 come here, so 206 falls to the default.
            case 205:
                buff = new PetBuff(itemtypeId);
                break;
            case 207:
                buff = new PetBuff(itemtypeId);
                break;
            case 208:
                buff = new PetBuff(itemtypeId);
                break;
            // Any id without a case, such as 34 or 201, yields a plain Buff rather than null.
            default: buff = new Buff(); break;
        }

        return buff;
    }
}
