/*
 * Shows a tribute effect under the target worm for the buff's lifetime; this code pushes no value
 * change. Effect sizes the particle emitter from the unit's NodeWidth and parents the effect two
 * widths below the unit. Expire destroys it. ToUnit must be a Worm.
 */
using UnityEngine;
public class TollageBuff : Buff {
	private GameObject slow;
	public TollageBuff():base(null){
		spriteName = "jingong";
		buffTitle = "进贡";
		buffDes = "自己获得的糖果的一部分被技能的释放者吸收";	
	}
	public override void Effect (object obj = null) {

		float width = (ToUnit as Worm).NodeWidth;
		slow = GameObject.Instantiate (ResourcesLoader.Load ("Effect/tollage")) as GameObject;

		Transform t = slow.transform.GetChild(0);
		ParticleSystem p1 = t.GetComponent<ParticleSystem>();
		p1.startSize = 3*width;
		p1.startSpeed = 3*width;
		ParticleSystem.ShapeModule sp1 = p1.shape;
		// Radius and length are both four widths: width 1.5 gives 6 for each.
		sp1.radius = width* 4;
		sp1.length = width* 4;

		slow.transform.parent = (ToUnit as BaseObject).GameObject.transform;
		slow.transform.localPosition = new Vector3 (0, -width *2, 0);
		slow.transform.localScale = Vector3.one;

		t.GetComponent<Renderer>().sortingLayerName = "float";

	}
	public override void Expire ()
	{
		Object.Destroy (slow);
	}


}
