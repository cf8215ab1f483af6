/*
 * On the first update where it is off target and pos is not yet origin, it jumps to target,
 * stretches its first child by the origin distance (a distance of 8 gives 2, 8, 2) and turns its
 * up axis toward origin. Every later frame is counted, and on the eleventh it removes id from the
 * star manager's lanchEffect and destroys itself.
 */
using UnityEngine;

public class waveBillboardPro : MonoBehaviour {

	[HideInInspector]
	public Vector3 origin;

	[HideInInspector]
	public Vector3 target;

	[HideInInspector]
	public Vector2 id;

	private StarManager starmanager;
	private Vector3 pos;
	private float count = 0;

	void Start()
	{
		starmanager = GameObject.Find ("StarManager").GetComponent<StarManager> ();
	}

	void Update()
	{
		SetTakeinOther ();
	}

	private void SetTakeinOther()
	{
		if (this.transform.position != target&&pos!=origin) {
			
			transform.position = target;
			pos = origin;
			Vector3 dir = origin - target;
			float dis = Vector3.Distance (origin, target);
			transform.GetChild (0).localScale = new Vector3 (dis * 0.25f, dis, dis / 4);
			float angle = Vector3.Angle (dir, Vector3.up);
			if (Vector3.Cross (dir, Vector3.up).z > 0)
				transform.rotation = Quaternion.Euler (0, 0, -angle);
			else
				transform.rotation = Quaternion.Euler (0, 0, angle);
		} else {
			count++;
			if (count > 10) {
				starmanager.lanchEffect.Remove (id);
				Destroy (gameObject);
			}
		}
	}
}
