using UnityEngine;

public class FollowTarget : MonoBehaviour {

	public Transform ownSnakeTransform;
	private float offsetZ;
	// Use this for initialization
	void Start () {
		// The z gap is measured once at start and kept while x and y copy the target.
		offsetZ = transform.position.z - ownSnakeTransform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(ownSnakeTransform.position.x, ownSnakeTransform.position.y, ownSnakeTransform.position.z + offsetZ);
	}
}
