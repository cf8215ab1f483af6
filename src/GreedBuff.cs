/*
 * Shows a four-part particle effect above the target worm, sized by its node width, and removes it
 * when the buff expires.
 */
using UnityEngine;

public class GreedBuff : Buff
{
    GameObject greed;
    public GreedBuff() : base()
    { }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        greed = GameObject.Instantiate(ResourcesLoader.Load("Effect/greed"));
        Transform effect = greed.transform.GetChild(0);
        ParticleSystem p1 = effect.GetComponent<ParticleSystem>();
        ParticleSystem p2 = effect.GetChild(0).GetComponent<ParticleSystem>();
        ParticleSystem p3 = effect.GetChild(1).GetComponent<ParticleSystem>();
        ParticleSystem p4 = effect.GetChild(2).GetComponent<ParticleSystem>();

        // With width 1.5 the start sizes are 7.5, 15, 5 and 0.5.
        p1.startSize = 5 * width;
        p2.startSize = 10 * width;
        p3.startSize = 10 * width / 3;
        p4.startSize = width / 3;

        greed.transform.parent = ((BaseObject)ToUnit).GameObject.transform;
        greed.transform.localPosition = new Vector3(0, width * 2, 0);
        greed.transform.localScale = Vector3.one;
        // Each of the four renderers is set to the "float" layer on its own; a parent's sorting
        // layer does not reach its children.
        effect.GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(1).GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(2).GetComponent<Renderer>().sortingLayerName = "float";
    }

    public override void Expire()
    {
        GameObject.Destroy(greed);
    }
}
