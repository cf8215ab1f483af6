/*
 * Item that sets IncrBuff growth differently for its two buff slots. Slot 0 takes its length and
 * collision ratios from the param entries "enemy_r_length" and "enemy_r_collision". Slot 1 uses
 * the item's own r_length and r_collision. Both handlers then pass the buff to the base
 * Buff0Effect.
 */
using DG.Tweening;

public class AttributeCaptureItem :Item {
    private IBaseSkillObject unit;
    private float buff0_lengthR;
    private float buff0_collisionR;
    private float buff1_lengthR;
    private float buff1_collisionR;

    public AttributeCaptureItem(int id) :base(id) {
        InitParam();
        // InitParam runs first, and these two values are read from param by key and cast to float.
        buff0_lengthR = (float)param["enemy_r_length"];
        buff0_collisionR = (float)param["enemy_r_collision"];
        buff1_lengthR = r_length;
        buff1_collisionR = r_collision;
    }

    public override void Effect (IBaseSkillObject unit) {
        this.unit = unit;
    }

    public override void Expire () {

    }

    public override void Buff0Effect(Buff buff) {
        // Buffs other than IncrBuff skip the overrides and reach the base handler unchanged.
        if (buff is IncrBuff) {
            (buff as IncrBuff).lengthR = buff0_lengthR;
            (buff as IncrBuff).collisionR = buff0_collisionR;
        }
        base.Buff0Effect(buff);
    }

    public override void Buff1Effect(Buff buff) {
        if (buff is IncrBuff) {
            (buff as IncrBuff).lengthR = buff1_lengthR;
            (buff as IncrBuff).collisionR = buff1_collisionR;
        }
        base.Buff0Effect (buff);
    }
}
