/// <summary>
/// Vision item that sets an IncrBuff's vision ratio to damage_rate plus one, so 0.5 gives 1.5, then
/// starts the buff.
/// </summary>
public class IncrVisionItem:Item {
    private float visionR;

    public IncrVisionItem(int id) :base(id) {
        InitParam();
        visionR = damage_rate + 1;
    }

    public override void Effect (IBaseSkillObject unit) {

    }

    public override void Expire () {

    }

    public override void Buff0Effect (Buff buff) {
        IncrBuff ibf = buff as IncrBuff;
        ibf.visionR = visionR;
        ibf.Effect ();
    }
}
