/*
 * Shows a particle effect below the target worm, scaled by its node width, and destroys it on
 * expiry; no value change is pushed here.
 */
using UnityEngine;

public class PoisonBuff : Buff
{
    GameObject slow;
    public PoisonBuff() : base()
    {
        spriteName = "zhongdu";
        buffTitle = "食物中毒";
        buffDes = "吃到糖果时，会收到伤害";
    }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        slow = GameObject.Instantiate(ResourcesLoader.Load("Effect/slow"));
        Transform effect = slow.transform.GetChild(0);
        ParticleSystem particleSystem = effect.GetComponent<ParticleSystem>();
        // With width 1.5 the start size and speed are 4.5, the radius and length are 6, and the
        // offset is 3 units down.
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
