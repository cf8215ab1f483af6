/// <summary>
/// Speed item whose slot-0 IncrBuffs get r_length and r_collision before Effect runs. Other buff
/// types are started unchanged. speedR is read from r_speed but not applied here.
/// </summary>
public class IncrSpeedItem : Item {

    private IBaseSkillObject unit;
    private float speedR;
    private float lengthR;
    private float collisionR;

    public IncrSpeedItem(int id) :base(id) {
        InitParam();
        speedR = r_speed;
        lengthR = r_length;
        collisionR = r_collision;
    }

    public override void Effect (IBaseSkillObject unit) {
        this.unit = unit;
    }

    public override void Expire () {

    }

    public override void Buff0Effect(Buff buff) {
        if (buff is IncrBuff) {
            (buff as IncrBuff).lengthR = lengthR;
            (buff as IncrBuff).collisionR = collisionR;
        }
        buff.Effect ();
    }
}
