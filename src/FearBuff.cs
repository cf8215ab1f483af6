/*
 * Puts the target worm out of control while the buff lasts and shows a particle effect above it.
 * Effect pushes an isOutOfControl value change and records it in valueChanges. Expire pops each
 * recorded change and then destroys the effect.
 */
using UnityEngine;

public class FearBuff : Buff
{
    GameObject fear;
    public FearBuff() : base()
    {
        spriteName = "kongju";
        buffTitle = "恐惧";
        buffDes = "方向失控，英雄朝背离技能释放者的方向逃跑。失控期间， 英雄不会被撞击";
    }

    public override void Effect(object obj = null)
    {
        // The returned change is kept so that Expire can remove exactly this change.
        ValueChange valueChange = ToUnit.SkillManager.PushValueChange(ValueName.isOutOfControl, "*", 1);
        valueChanges.Add(valueChange);
        float width = ((Worm)ToUnit).NodeWidth;
        fear = GameObject.Instantiate(ResourcesLoader.Load("Effect/fear"));
        Transform effect = fear.transform.GetChild(0);
        ParticleSystem particleSystem = effect.GetComponent<ParticleSystem>();
        ParticleSystem particleSystem1 = effect.GetChild(0).GetComponent<ParticleSystem>();
        // With width 2: start size 6, speed 1.6, child size 4.5 and child radius 1, placed 4 units
        // above the worm.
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
        // Pops the same ValueChange objects that PushValueChange returned in Effect.
        for (int i = 0, len = valueChanges.Count; i < len; i++)
        {
            ToUnit.SkillManager.PopValueChange(valueChanges[i]);
        }
        GameObject.Destroy(fear);
    }
}
