/*
 * Puts the target worm out of control while the buff is active and shows a particle effect above
 * it. Effect pushes an isOutOfControl value change into valueChanges. Expire pops each change it
 * recorded and then destroys the effect.
 */
using UnityEngine;

public class SneerBuff : Buff
{
    GameObject fear;
    public SneerBuff() : base()
    {
        spriteName = "chaofeng";
        buffTitle = "嘲讽";
        buffDes = "方向失控，英雄会朝向技能的释放者移动，失控期间，英雄 不会被撞击";
    }

    public override void Effect(object obj = null)
    {
        // The change is stored so that Expire can undo this exact change.
        ValueChange valueChange = ToUnit.SkillManager.PushValueChange(ValueName.isOutOfControl, "*", 1);
        valueChanges.Add(valueChange);
        float width = ((Worm)ToUnit).NodeWidth;
        fear = GameObject.Instantiate(ResourcesLoader.Load("Effect/Sneer"));
        Transform effect = fear.transform.GetChild(0);
        ParticleSystem particleSystem = effect.GetComponent<ParticleSystem>();
        ParticleSystem particleSystem1 = effect.GetChild(0).GetComponent<ParticleSystem>();
        // With width 1: start size 3, speed 0.8, child size 2.25 and child radius 0.5, placed 2
        // units above the worm.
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
    }

    public override void Expire()
    {
        // Pops the changes pushed in Effect, passing back the same objects that PushValueChange
        // returned.
        for (int i = 0, len = valueChanges.Count; i < len; i++)
        {
            ToUnit.SkillManager.PopValueChange(valueChanges[i]);
        }
        GameObject.Destroy(fear);
    }
}
