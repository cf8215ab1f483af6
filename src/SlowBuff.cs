/*
 * Shows a particle effect under the target worm while the buff lasts and destroys it on expiry; no
 * value change is pushed here.
 */
using UnityEngine;

public class SlowBuff : Buff
{
    GameObject slow;
    public SlowBuff() : base()
    {
        spriteName = "jianshu";
        buffTitle = "减速";
        buffDes = "移动速度被降低";
    }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        slow = GameObject.Instantiate(ResourcesLoader.Load("Effect/jiansuBuff"));
        Transform effect = slow.transform.GetChild(0);
        ParticleSystem particleSystem = effect.GetComponent<ParticleSystem>();
        // Width 1.5 gives start size and speed 4.5, shape radius and length 6, and a position 3
        // units below the worm.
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
