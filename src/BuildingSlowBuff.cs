/*
 * Shows a particle effect sized to the target worm for as long as the buff lasts. On every update
 * it asks the scene's StarManager to act between the two units, and it destroys the particles on
 * expiry.
 */
using UnityEngine;

public class BuildingSlowBuff : Buff
{
    GameObject slow;
    StarManager starManager;
    public BuildingSlowBuff() : base()
    { }

    public override void Effect(object obj = null)
    {
        // The target must be a Worm, or this cast throws. With width 2 the start size and speed
        // are 6, the shape radius and length are 8, and the effect sits 4 units below the worm.
        float width = ((Worm)ToUnit).NodeWidth;
        slow = GameObject.Instantiate(ResourcesLoader.Load("Effect/jiansuBuff"));
        Transform effect = slow.transform.GetChild(0);
        ParticleSystem particleSystem = effect.GetComponent<ParticleSystem>();
        particleSystem.startSize = 3 * width;
        particleSystem.startSpeed = 3 * width;
        ParticleSystem.ShapeModule shape = particleSystem.shape;
        shape.radius = width * 4;
        shape.length = width * 4;

        slow.transform.parent = ((BaseObject)ToUnit).GameObject.transform;
        slow.transform.localPosition = new Vector3(0, -width * 2, 0);
        slow.transform.localScale = Vector3.one;
        effect.GetComponent<Renderer>().sortingLayerName = "float";
    }

    public override void Update()
    {
        if (starManager == null)
        {
            // Finds the StarManager once by object name and caches it for later updates.
            starManager = GameObject.Find("StarManager").GetComponent<StarManager>();
        }
        BaseObject from = (BaseObject)ToUnit;
        BaseObject to = (BaseObject)FromUnit;
        if (from != null && to != null)
        {
            // ToUnit is passed as the first argument and FromUnit as the second, and the call is
            // skipped if either cast yields null.
            starManager.Effect(from, to);
        }
    }

    public override void Expire()
    {
        GameObject.Destroy(slow);
    }
}
