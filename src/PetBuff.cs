/*
 * Attaches an ornament to the target worm, or adds this item type to the ornament it already has,
 * and leaves the ornament in place on expiry.
 */
using UnityEngine;

public class PetBuff : Buff
{
    Ornament o;
    byte itemtypeId;
    public PetBuff(byte itemtypeId) : base()
    {
        this.itemtypeId = itemtypeId;
    }

    public override void Effect(object obj = null)
    {
        if (!((Worm)ToUnit).IsOrnament)
        {
            o = new Ornament();
            o.worm = ((Worm)ToUnit);
            ((Worm)ToUnit).ornament = o;
            ((Worm)ToUnit).IsOrnament = true;
            o.itemtypeIds.Add(itemtypeId);
            GameObject.Find("OrnamentManager").GetComponent<OrnamentManager>().NearGameObject(o);
            // Keeps the new ornament hidden if a MoultBuff is already active, just as MoultBuff
            // hides an existing ornament.
            if (o.worm.SkillManager.HasBuff<MoultBuff>())
            {
                o.GameObject.SetActive(false);
            }
        }
        else
        {
            ((Worm)ToUnit).ornament.itemtypeIds.Add(itemtypeId);
        }
    }

    public override void Expire()
    {
    }
    
}
