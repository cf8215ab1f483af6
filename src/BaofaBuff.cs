/*
 * Shows a layered particle effect on a Worm while the buff lasts. Effect instantiates the prefab,
 * scales four particle systems from the worm's NodeWidth, parents the instance two node widths
 * above the unit and puts every renderer on the "float" layer. Expire destroys the instance.
 */
using System;
using UnityEngine;

public class BaofaBuff : Buff
{
	private GameObject baofa;

    public BaofaBuff() : base()
    {

    }

    public override void Effect(object obj = null)
    {
        //呈现
        var r = (ToUnit as Worm).NodeWidth;
        baofa = UnityEngine.Object.Instantiate(ResourcesLoader.Load("Effect/baofa")) as GameObject;
        // The prefab's first child must have at least three children, each with a ParticleSystem
        // and a Renderer, or GetChild throws.
        var parent = baofa.transform.GetChild(0);
        var pTpar = parent.GetComponent<ParticleSystem>();
        var pTpar1 = parent.GetChild(0).GetComponent<ParticleSystem>();
        var pTpar2 = parent.GetChild(1).GetComponent<ParticleSystem>();
        var pTpar3 = parent.GetChild(2).GetComponent<ParticleSystem>();
        pTpar.startSize = 5 * r;
        pTpar1.startSize = 10 * r;
        pTpar2.startSize = 10 * r / 3;
        pTpar3.startSize = r / 3;
		baofa.transform.parent = (ToUnit as BaseObject).GameObject.transform;
		baofa.transform.localPosition = new Vector3 (0, r * 2,0);
		baofa.transform.localScale = Vector3.one;
        parent.GetComponent<Renderer>().sortingLayerName = "float";
        parent.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
        parent.GetChild(1).GetComponent<Renderer>().sortingLayerName = "float";
        parent.GetChild(2).GetComponent<Renderer>().sortingLayerName = "float";

    }

    public override void Expire()
    {
        UnityEngine.Object.Destroy(baofa);
    }
}
