/// <summary>
/// Item for any type id without its own class; it only stores the skill object.
/// </summary>
public class EmptyItem : Item {
    private IBaseSkillObject skillObject;
    public EmptyItem(int id) : base(id) {
        InitParam();

    }

    public override void Effect (IBaseSkillObject skillObject) {
        this.skillObject = skillObject;
    }

    public override void Expire () {

    }
}
