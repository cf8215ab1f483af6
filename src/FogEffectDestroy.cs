/*
 * Once the assigned fog object goes inactive, stops the first child's particle emission and
 * destroys this object five seconds later, a single time.
 */
using UnityEngine;

public class FogEffectDestroy : MonoBehaviour {

	private GameObject fog;
	private int i = 1;

	public void SetFogObject(GameObject fog)
	{
		this.fog = fog;
	}

	void Update()
	{
		if (fog != null) 
		{
			if (!fog.activeSelf) 
			{
				if (i == 1) 
				{
					gameObject.transform.GetChild (0).GetComponent<EllipsoidParticleEmitter> ().emit = false;
					Destroy (gameObject, 5);
					i++;
				}
			}
		}
	}
}
