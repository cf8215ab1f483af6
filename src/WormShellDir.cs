/*
 * Each frame, rotates the object about Z to face its movement since the last frame, so upward
 * motion gives 90 degrees and downward 270. When the object is still, dir is zero and the rotation
 * is kept.
 */
using UnityEngine;

public class WormShellDir : MonoBehaviour {

	private Vector3 ori;

	[HideInInspector]
	public Vector3 dir;

	void Update()
	{
		dir = transform.position - ori;
		rotation(dir);
		ori = transform.position;
	}

	void rotation(Vector3 dir)
	{	
		if (dir == Vector3.zero)
			return;
		if (Vector3.Cross (dir, Vector3.right).z < 0)
			transform.rotation = Quaternion.Euler (0, 0, Vector3.Angle (dir, Vector3.right));
		else
			transform.rotation = Quaternion.Euler (0, 0, 360 - Vector3.Angle (dir, Vector3.right));
	}
}
