/// <summary>
/// Shrink item that copies r_length and r_collision, read at construction, onto its slot-0 buff and
/// starts it. It expects an IncrBuff, because any other Buff leaves bf null.
/// </summary>
public class ShrinkBallItem :Item {
    private IBaseSkillObject unit;
    private float lengthR;
    private float collisionR;

    public ShrinkBallItem(int id) :base(id) {
        InitParam();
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
