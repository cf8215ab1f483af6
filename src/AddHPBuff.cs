/*
 * Shows a particle effect on a Worm while the buff lasts. Effect instantiates the prefab, sizes it
 * from the worm's NodeWidth and parents it under the unit. Expire destroys the instance kept in
 * addHP.
 */
using System;
using UnityEngine;

public class AddHPBuff : Buff {

	private GameObject addHP;

	public AddHPBuff() :base()
	{
	}
	public override void Effect (object obj = null)
	{
		//呈现
		var r = (ToUnit as Worm).NodeWidth;
		addHP = UnityEngine.Object.Instantiate (ResourcesLoader.Load ("Effect/getoutShell"))as GameObject;
		var addHPTransform = addHP.transform;
		var pTAddHP = addHPTransform.GetComponent<ParticleSystem>();
		// With NodeWidth 0.5, start size and speed become 1.5, and shape radius and length become
		// 2.
		pTAddHP.startSize = 3 * r;
		pTAddHP.startSpeed = 3 * r;
		var shapeAddHP = pTAddHP.shape;
		shapeAddHP.radius = r * 4;
		shapeAddHP.length = r * 4;
		addHP.transform.parent = (ToUnit as BaseObject).GameObject.transform;
		addHP.transform.localPosition = new Vector3 (0, -r*2,0);
		addHP.transform.localScale = Vector3.one;
		addHPTransform.GetComponent<Renderer> ().sortingLayerName = "float";
	}
	public override void Expire ()
	{
		UnityEngine.Object.Destroy (addHP);
	}
}
