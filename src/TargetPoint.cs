/*
 * Awake stores this object's first five children in a static array shared by all instances. Any
 * later Awake replaces it, and fewer than five children throws.
 */
using UnityEngine;

public class TargetPoint : MonoBehaviour
{
    public static Transform[] icons;

    void Awake()
    {
        icons = new Transform[]{
			this.transform.GetChild (0),
			this.transform.GetChild (1),
			this.transform.GetChild (2),
			this.transform.GetChild (3),
			this.transform.GetChild (4)
		};
    }
}
