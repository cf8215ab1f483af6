/*
 * Item that sets only an IncrBuff's length ratio from r_length, then starts whatever buff it
 * receives.
 */
using DG.Tweening;

public class PetLengthItem :Item {
    private IBaseSkillObject unit;
    private float lengthR;

    public PetLengthItem(int id) :base(id) {
        InitParam();
        lengthR = r_length;
    }

    public override void Effect (IBaseSkillObject unit) {
        this.unit = unit;
    }
    public override void Expire () {

    }

    public override void Buff0Effect(Buff buff) {
        // Collision and vision ratios keep the values they already had.
        if (buff is IncrBuff) {
            (buff as IncrBuff).lengthR = lengthR;
        }
        buff.Effect ();
    }
}
