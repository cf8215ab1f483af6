/*
 * Destroys its own GameObject as soon as the component is disabled.
 */
using UnityEngine;

public class EffectDestroy : MonoBehaviour {
    void OnDisable()
	{
		
		Destroy (gameObject);
		
	}
}
