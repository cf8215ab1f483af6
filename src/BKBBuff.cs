/*
 * Shows a layered particle effect on a Worm while the buff lasts. Effect instantiates the prefab,
 * scales four particle systems from NodeWidth, parents the instance two node widths above the unit
 * and puts every renderer on the "float" layer. Expire destroys that instance.
 */
using System;
using UnityEngine;

public class BKBBuff : Buff {

	private GameObject BKB;

	public BKBBuff() :base()
	{

	}

	public override void Effect (object obj=null)
	{
		//呈现
		var r = (ToUnit as Worm).NodeWidth;
		BKB = UnityEngine.Object.Instantiate (ResourcesLoader.Load ("Effect/BKB"))as GameObject;
		var parent = BKB.transform.GetChild(0);
		var pTpar  = parent.GetComponent<ParticleSystem>();
		var pTpar1 = parent.GetChild(0).GetComponent<ParticleSystem>();
		var pTpar2 = parent.GetChild(1).GetComponent<ParticleSystem>();
		var pTpar3 = parent.GetChild(2).GetComponent<ParticleSystem>();
		// Sizes are double those of AvoidFlyerBuff: with NodeWidth 0.6 they are 3, 6, 2 and 0.2.
		pTpar.startSize = 5 * r;
		pTpar1.startSize = 10 * r;
		pTpar2.startSize = 10 * r / 3 ;
		pTpar3.startSize = r/3;
		BKB.transform.parent = (ToUnit as BaseObject).GameObject.transform;
		BKB.transform.localPosition = new Vector3 (0, r * 2,0);
		BKB.transform.localScale = Vector3.one;
		parent.GetComponent<Renderer>().sortingLayerName = "float";
		parent.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
		parent.GetChild(1).GetComponent<Renderer>().sortingLayerName = "float";
		parent.GetChild(2).GetComponent<Renderer>().sortingLayerName = "float";
	}
	public override void Expire ()
	{
		UnityEngine.Object.Destroy(BKB);
	}
}
