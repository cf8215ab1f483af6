/*
 * Pools star objects and creates beam effects between units. StarParticle acts only when the
 * source is a Worm: it places one star near the worm, calls Eaten with the target and releases the
 * star after half a second. Effect keeps one effect per from/to id pair in lanchEffect. A later
 * call for the same pair updates that effect's endpoints instead of creating another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarManager : BaseManager<Star>
{
	string url;
	/// <summary>
	/// 发射动画
	/// </summary>
	public Dictionary<Vector2,waveBillboardPro> lanchEffect = new Dictionary<Vector2 , waveBillboardPro>();

	protected override void  AwakeInit(){
		prefab = ResourcesLoader.Load("Perfabs/Star");
	}

	#region 获得新的Node长度
	protected override int GetInstantiateN()
	{
		return 50;
	}


	public IEnumerator StarParticle(BaseObject fromUnit, BaseObject toUnit, int emissionSpeed, int duration)
	{
		List<Star> stars = new List<Star>();
		Star star = new Star();
		if (fromUnit is Worm)
		{
			float nodeWidth = (fromUnit as Worm).NodeWidth;
			star.X = fromUnit.X + Random.Range(-nodeWidth, nodeWidth);
			star.Y = fromUnit.Y + Random.Range(-nodeWidth, nodeWidth);
			// Hp is emission speed times duration in milliseconds over 1000, raised to at least 1;
			// for example, 3 per second over 2000 ms gives 6.
			star.Hp = (uint)((byte)(duration * emissionSpeed / 1000));
			if (star.Hp < 1)
			{
				star.Hp = 1;
			}
			star.ColorN = (byte)Random.Range(0, 256);
			NearGameObject(star);
			star.Eaten(toUnit);
			stars.Add(star);

			yield return new WaitForSeconds((float)0.5);
			for (int i = 0, length = stars.Count; i < length; i++)
			{
				FarGameObject(stars[i]);
			}
		}
	}

	public void Effect(BaseObject fromUnit, BaseObject toUnit)
	{
		// The two ids form a Vector2 dictionary key, so A→B and B→A are separate entries.
		Vector2 key = new Vector2((float)fromUnit.Id, (float)toUnit.Id);
		if (lanchEffect.ContainsKey (key))
		{
			lanchEffect [key].target = new Vector3 (toUnit.X, toUnit.Y, 0);
			lanchEffect [key].origin = new Vector3 (fromUnit.X, fromUnit.Y,0);
		}
		else {
			// Team 1 buildings get the red effect, other buildings get blue, and worms get the
			// neutral one.
			if (toUnit is Building) {
				if ((toUnit as Building).TeamManager.teamId == 1) {
					url = "Effect/RedtakeinOther";
				} else {
					url = "Effect/BluetakeinOther";
				}
			}else if(toUnit is Worm){
				url = "Effect/takeinOther";
			}

			GameObject lanchEffectItem = GameObject.Instantiate (ResourcesLoader.Load (url));

			lanchEffectItem.transform.parent = transform;
			lanchEffectItem.transform.localScale = Vector3.one;
			waveBillboardPro wavePro = lanchEffectItem.GetComponent<waveBillboardPro>();
			lanchEffect.Add (key, wavePro);
			wavePro.id = key;
			wavePro.target = new Vector3 (toUnit.X, toUnit.Y, 0);
			wavePro.origin = new Vector3 (fromUnit.X, fromUnit.Y, 0);
		}
	}

	public void RemoveEffect(){
	}
	#endregion
}
