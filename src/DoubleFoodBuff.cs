/*
 * Shows a four-part particle effect above the target worm, scaled by its node width, and destroys
 * it when the buff expires.
 */
using UnityEngine;

public class DoubleFoodBuff : Buff
{
    GameObject Double;
    public DoubleFoodBuff() : base()
    { }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        Double = GameObject.Instantiate(ResourcesLoader.Load("Effect/doubleFood"));
        Transform effect = Double.transform.GetChild(0);
        ParticleSystem p1 = effect.GetComponent<ParticleSystem>();
        ParticleSystem p2 = effect.GetChild(0).GetComponent<ParticleSystem>();
        ParticleSystem p3 = effect.GetChild(1).GetComponent<ParticleSystem>();
        ParticleSystem p4 = effect.GetChild(2).GetComponent<ParticleSystem>();

        // With width 3 the four start sizes are 15, 30, 10 and 1.
        p1.startSize = 5 * width;
        p2.startSize = 10 * width;
        p3.startSize = 10 * width / 3;
        p4.startSize = width / 3;

        // Parenting to the worm's GameObject makes the effect follow it; at width 3 it sits 6
        // units above.
        Double.transform.parent = ((BaseObject)ToUnit).GameObject.transform;
        Double.transform.localPosition = new Vector3(0, width * 2, 0);
        Double.transform.localScale = Vector3.one;
        // Each of the four renderers gets the "float" sorting layer separately, because a
        // renderer's sorting layer does not pass to its children.
        effect.GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(1).GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(2).GetComponent<Renderer>().sortingLayerName = "float";
    }

    public override void Expire()
    {
        GameObject.Destroy(Double);
    }
}
