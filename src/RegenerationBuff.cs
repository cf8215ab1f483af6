/*
 * Shows a four-part particle effect above the target worm, scaled by its node width, and destroys
 * it when the buff expires.
 */
using UnityEngine;

public class RegenerationBuff : Buff
{
    GameObject baofa;
    public RegenerationBuff() : base()
    { }

    public override void Effect(object obj = null)
    {
        float width = ((Worm)ToUnit).NodeWidth;
        baofa = GameObject.Instantiate(ResourcesLoader.Load("Effect/SafeBuff"));
        Transform effect = baofa.transform.GetChild(0);
        ParticleSystem p1 = effect.GetComponent<ParticleSystem>();
        ParticleSystem p2 = effect.GetChild(0).GetComponent<ParticleSystem>();
        ParticleSystem p3 = effect.GetChild(1).GetComponent<ParticleSystem>();
        ParticleSystem p4 = effect.GetChild(2).GetComponent<ParticleSystem>();

        // With width 2 the start sizes are 8, 20, about 6.67 and about 0.67.
        p1.startSize = 4 * width;
        p2.startSize = 10 * width;
        p3.startSize = 10 * width / 3;
        p4.startSize = width / 3;

        // Parenting keeps the effect on the moving worm; at width 2 it sits 4 units above.
        baofa.transform.parent = ((BaseObject)ToUnit).GameObject.transform;
        baofa.transform.localPosition = new Vector3(0, width * 2, 0);
        baofa.transform.localScale = Vector3.one;
        // Each renderer receives the "float" layer individually, because a sorting layer set on a
        // parent does not reach its children.
        effect.GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(1).GetComponent<Renderer>().sortingLayerName = "float";
        effect.GetChild(2).GetComponent<Renderer>().sortingLayerName = "float";
    }

    public override void Expire()
    {
        GameObject.Destroy(baofa);
    }
}
