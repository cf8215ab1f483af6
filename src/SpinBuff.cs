/*
 * Makes the target worm lose control for the buff's lifetime. Effect pushes an isOutOfControl
 * value change (multiply by 1) onto the target's skill manager and records it, so that Expire can
 * pop each recorded change. It also attaches a spin particle effect above the unit, sized from its
 * NodeWidth, and Expire destroys that effect. ToUnit must be a Worm.
 */
using UnityEngine;
public class SpinBuff : Buff {
	private GameObject fear;
	public SpinBuff():base(null){
		spriteName = "zixuan";
		buffTitle = "自旋";
		buffDes = "方向失控，英雄会以最小半径旋转。失控期间，英雄不会被 撞击";	
	}
	public override void Effect (object obj = null) {
		ValueChange valueChange = ToUnit.SkillManager.PushValueChange(ValueName.isOutOfControl,"*",1f);
		valueChanges.Add(valueChange);
		float width = (ToUnit as Worm).NodeWidth;
		fear = GameObject.Instantiate (ResourcesLoader.Load ("Effect/Spin")) as GameObject;

		Transform t = fear.transform.GetChild(0);
		ParticleSystem p1 = t.GetComponent<ParticleSystem>();
		ParticleSystem p2 = t.GetChild(0).GetComponent<ParticleSystem>();
		// Sizes follow the unit's width: width 2 gives an outer size of 6, a speed of 1.6, an
		// inner size of 4.5 and an emitter radius of 1.
		p1.startSize = 3*width;
		p1.startSpeed = 0.8f*width;
		p2.startSize = 2.25f*width;
		ParticleSystem.ShapeModule sp2 = p2.shape;
		sp2.radius = 0.5f*width;

		fear.transform.parent = (ToUnit as BaseObject).GameObject.transform;
		// Parenting first makes the offset local, placing the effect two widths above the unit and
		// moving it with the unit.
		fear.transform.localPosition = new Vector3 (0, width *2, 0);
		fear.transform.localScale = Vector3.one;

		t.GetComponent<Renderer>().sortingLayerName = "float";
		t.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";

	}
	public override void Expire ()
	{
		for(int i =0,n = valueChanges.Count;i<n;i++){
			ToUnit.SkillManager.PopValueChange(valueChanges[i]);
		}
		Object.Destroy (fear);
	}

}
