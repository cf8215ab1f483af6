/*
 * Reward item that gives its slot-0 FieldBuff a width ratio taken from r_width, then starts it.
 */
using System;
using DG.Tweening;
using Object = UnityEngine.Object;

using MyBitConverter = System.BitConverter;

public class RewardItem : Item {
    private IBaseSkillObject unit;
    private float fieldR;

    public RewardItem(int id) :base(id) {
        InitParam();
        fieldR = r_width;
    }

    public override void Effect (IBaseSkillObject unit) {
        this.unit = unit;
    }

    public override void Expire () {

    }

    public override void Buff0Effect(Buff buff) {
        // Expects a FieldBuff. The width ratio is written before Effect runs.
        FieldBuff bf = buff as FieldBuff;
        bf.fieldWidthR = fieldR;
        bf.Effect();
    }
}
