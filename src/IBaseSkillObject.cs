/// <summary>
/// A unit that carries buffs and items; the stat getters give the base values that SkillManager
/// multiplies by the active value changes.
/// </summary>
public interface IBaseSkillObject
{
    SkillManager SkillManager { get; }
    float X { get; }
    float Y { get; }
    float GetValueByName(ValueName name);
    bool GetBoolValueByName(ValueName name);
}
