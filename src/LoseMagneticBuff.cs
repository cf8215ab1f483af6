/*
 * Shows a particle effect below the target worm, scaled by its node width, and destroys it on
 * expiry; this class pushes no value change.
 */
using UnityEngine;

public class LoseMagneticBuff : Buff
{
    GameObject slow;
    public LoseMagneticBuff() : base()
    {
        spriteName = "zuzhou";
        buffTitle = "诅咒";
        buffDes = "无法吃下糖果、萤火虫以及甲虫";
    }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        slow = GameObject.Instantiate(ResourcesLoader.Load("Effect/LoseMagnetic"));
        Transform effect = slow.transform.GetChild(0);
        ParticleSystem particleSystem = effect.GetComponent<ParticleSystem>();
        // Width 2 gives start size and speed 6, shape radius and length 8, and a position 4 units
        // below the worm.
        particleSystem.startSize = 3 * width;
        particleSystem.startSpeed = 3 * width;
        ParticleSystem.ShapeModule shape = particleSystem.shape;
        shape.radius = width * 4;
        shape.length = width * 4;

        slow.transform.parent = ((BaseObject)ToUnit).GameObject.transform;
        slow.transform.localPosition = new Vector3(0, -width * 2, 0);
        slow.transform.localScale = Vector3.one;
        effect.GetComponent<Renderer>().sortingLayerName = "float";
    }

    public override void Expire()
    {
        GameObject.Destroy(slow);
    }
}
