/*
 * Blocks either skill use or rushing on the target worm, depending on the type passed in, and
 * shows a matching particle effect above it. Type 0 pushes an isSilenceSkill value change and type
 * 1 pushes an isSilenceRush one. Expire pops every recorded change and destroys the effect.
 */
using UnityEngine;

public class SlicenceBuff : Buff
{
    int type;
    GameObject fear;
    public SlicenceBuff(int type) : base()
    {
        this.type = type;
        // Type 0 gets its own sprite and text; every other value gets the second set.
        if (type == 0)
        {
            spriteName = "chenmo";
            buffTitle = "沉默";
            buffDes = "无法使用释放技能";
        }
        else
        {
            spriteName = "jinzhi";
            buffTitle = "禁锢";
            buffDes = "无法使用加速";
        }
    }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        // Only types 0 and 1 load a prefab; the factory creates this buff with exactly those two
        // values.
        if (type == 0)
        {
            fear = GameObject.Instantiate(ResourcesLoader.Load("Effect/slicence"));
        }
        else if (type == 1)
        {
            fear = GameObject.Instantiate(ResourcesLoader.Load("Effect/StopSpeed"));
        }
        Transform effect = fear.transform.GetChild(0);
        ParticleSystem particleSystem = effect.GetComponent<ParticleSystem>();
        ParticleSystem particleSystem1 = effect.GetChild(0).GetComponent<ParticleSystem>();
        // With width 2: start size 6, speed 1.6, child size 4.5 and child radius 1, placed 4 units
        // above.
        particleSystem.startSize = 3 * width;
        particleSystem.startSpeed = 0.8f * width;
        particleSystem1.startSize = 2.25f * width;
        ParticleSystem.ShapeModule shape = particleSystem1.shape;
        shape.radius = 0.5f * width;

        fear.transform.parent = ((BaseObject)ToUnit).GameObject.transform;
        fear.transform.localPosition = new Vector3(0, width * 2, 0);
        fear.transform.localScale = Vector3.one;
        effect.GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";


        // Unlike FearBuff, this class pushes its value change after the visuals are set up.
        if (type == 0)
        {
            ValueChange valueChange = ToUnit.SkillManager.PushValueChange(ValueName.isSilenceSkill, "*", 1);
            valueChanges.Add(valueChange);
        }
        else if (type == 1)
        {
            ValueChange valueChange = ToUnit.SkillManager.PushValueChange(ValueName.isSilenceRush, "*", 1);
            valueChanges.Add(valueChange);
        }
    }

    public override void Expire()
    {
        // Pops the change pushed in Effect, by the object that PushValueChange returned.
        for (int i = 0, len = valueChanges.Count; i < len; i++)
        {
            ToUnit.SkillManager.PopValueChange(valueChanges[i]);
        }
        GameObject.Destroy(fear);
    }
}
