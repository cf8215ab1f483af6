/// <summary>
/// Magnet item with two buff slots. Slot 0 gets a FieldBuff whose width ratio is r_width. Slot 1
/// gets a BeAbsorbedBuff whose emission speed and ratio come from damage and damage_rate. Each
/// handler sets these fields before calling Effect and expects exactly that buff type.
/// </summary>
public class IncrMagnetItem :Item {
    private IBaseSkillObject unit;
    private float magnetR;
    private float emissionSpeed;
    private float emissionSpeedR;
    private StarManager starManager;
    private Field magnetField;
    private GameController gameController;

    public IncrMagnetItem(int id) :base(id) {
        InitParam();
        magnetR = r_width;
        emissionSpeed = damage;
        emissionSpeedR = damage_rate;
    }

    public override void Effect (IBaseSkillObject unit) {
        this.unit = unit;
    }

    public override void Expire () {

    }

    public override void Buff0Effect(Buff buff) {
        FieldBuff bf = buff as FieldBuff;
        bf.fieldWidthR = magnetR;
        bf.Effect();
    }

    public override void Buff1Effect(Buff buff) {
        BeAbsorbedBuff bf = buff as BeAbsorbedBuff;
        bf.emissionSpeed = emissionSpeed;
        bf.emissionSpeedR = emissionSpeedR;
        bf.Effect ();
    }
}
