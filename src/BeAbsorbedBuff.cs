using System;
using UnityEngine;

public class BeAbsorbedBuff : Buff {

    private StarManager starManager;
	public float emissionSpeed;
	public float emissionSpeedR = 0.2f;

	public BeAbsorbedBuff () : base ()
	{
		
	}
		
	public override void Update ()
	{
		// The StarManager is looked up on the first update and kept afterwards.
		if (starManager == null) {
			starManager = GameObject.Find ("StarManager").GetComponent<StarManager> ();
		}
		var worm = (BaseObject)ToUnit;
		var beAbsorbed = (BaseObject)FromUnit;
		if (worm != null && beAbsorbed != null) {
			// Each update starts a new particle coroutine; the count is emissionSpeed plus
			// hp * emissionSpeedR rounded down, so hp 27 with the defaults gives 5.
			starManager.StartCoroutine (starManager.StarParticle (worm, beAbsorbed, (int)System.Math.Floor (emissionSpeed + (worm as Worm).Hp * emissionSpeedR), ConfigManager.intervalTime));
		}

	}
}
