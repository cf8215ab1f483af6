/*
 * Shows a two-part particle effect above the target worm, scaled by its node width, and destroys
 * it on expiry; this class pushes no value change.
 */
using UnityEngine;

public class SpeedUpBuff : Buff
{
    GameObject fear;
    public SpeedUpBuff() : base()
    { }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        fear = GameObject.Instantiate(ResourcesLoader.Load("Effect/SpeedUp"));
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
        // The parent and child renderers are each set to "float", since a sorting layer does not
        // pass to children.
        effect.GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
    }

    public override void Expire()
    {
        GameObject.Destroy(fear);
    }
}
