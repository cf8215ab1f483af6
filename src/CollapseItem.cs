/// <summary>
/// Item that copies the r_length and r_collision values read at construction onto its slot-0 buff,
/// then starts it. Buff0Effect expects an IncrBuff. Width is stored but not read here.
/// </summary>
public class CollapseItem :Item {
    private IBaseSkillObject unit;
    private float width;
    private float lengthR;
    private float collisionR;

    public CollapseItem(int id) :base(id) {
        InitParam();
        width = r_width;
        lengthR = r_length;
        collisionR = r_collision;
    }

    public override void Effect (IBaseSkillObject unit) {
        this.unit = unit;
    }

    public override void Expire () {

    }

    public override void Buff0Effect(Buff buff) {
        IncrBuff bf = buff as IncrBuff;
        bf.lengthR = lengthR;
        bf.collisionR = collisionR;
        bf.Effect ();
    }
}
