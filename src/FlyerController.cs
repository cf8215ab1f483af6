/*
 * Mirrors a Flyer logic object onto its transform each frame: position, a scale of NodeWidth / 200
 * kept in the scale field, and rotation from the heading D. Init first runs Update so that scale
 * is current. It then attaches one particle effect chosen by ItemtypeId and sizes its emitters or
 * particle systems by multiplying fixed base values by scale. For id 203 the prefab depends on the
 * team id. Ids without a case get no effect, and Init does not run Update again afterwards.
 */
using UnityEngine;

public class FlyerController : BaseController<Flyer> {
    /// <summary>
    /// Written only by Update and read by Init, so it is 0 until Update has run once.
    /// </summary>
    private float scale;

    void Update() {
        if (logicObject != null) {
            transform.position = new Vector3 (logicObject.X ,logicObject.Y);
                
            scale = logicObject.NodeWidth / 200f;
            transform.localScale = new Vector3 (scale,scale);
            // D is converted from radians to degrees and applied about the z axis.
            transform.rotation = Quaternion.AngleAxis (logicObject.D * Mathf.Rad2Deg,Vector3.forward);
        }
    }

    public override void Init(){
        // Sets scale before the cases below multiply by it; a fresh controller would otherwise
        // size every effect at 0.
        Update ();
        switch (logicObject.ItemtypeId) {
        case 4:
            GameObject firefly4 = Object.Instantiate(ResourcesLoader.Load("Effect/iceShell")) as GameObject;
                
            firefly4.transform.parent = transform;
            // Local scale one and position zero make the shell follow and scale with the flyer, on
            // top of the emitter sizes being multiplied by scale.
            firefly4.transform.localScale = Vector3.one;
            firefly4.transform.localPosition = Vector3.zero;
                
                
            // Both emitters sit under the first child. In the legacy emitter, maxSize bounds
            // particle size and minEnergy/maxEnergy bound lifetime in seconds. Example: scale 0.5
            // gives maxSize 7200 and lifetimes between 0.75 and 10.
            var iceEffect1 = firefly4.transform.GetChild(0).GetChild(0).GetComponent<EllipsoidParticleEmitter>();
            iceEffect1.maxSize = 14400f * scale;
            iceEffect1.maxEnergy = 20 * scale;
            iceEffect1.minEnergy = 1.5f * scale;
                
            var iceEffect2 = firefly4.transform.GetChild(0).GetChild(1).GetComponent<EllipsoidParticleEmitter>();
            iceEffect2.maxSize = 14400f * scale;
            iceEffect2.maxEnergy = 20 * scale;
            iceEffect2.minEnergy = 1.5f * scale;
                
            break;
        case 6:
            GameObject firefly6 = Object.Instantiate(ResourcesLoader.Load("Effect/waterShell")) as GameObject;
                
            firefly6.transform.parent = transform;
            firefly6.transform.localScale = Vector3.one;
            firefly6.transform.localPosition = Vector3.zero;
                
            // A single emitter whose maximum lifetime is 5 * scale, shorter than the 20 * scale
            // used by most other shells.
            var effect1 = firefly6.transform.GetChild(0).GetComponent<EllipsoidParticleEmitter>();
            effect1.maxSize = 12000f * scale;
            effect1.maxEnergy = 5 * scale;
            effect1.minEnergy = 1.5f * scale;
            
            break;
        case 19:
            GameObject firefly19 = Object.Instantiate(ResourcesLoader.Load("Effect/fireArrow")) as GameObject;
            firefly19.transform.parent = transform;
            firefly19.transform.localScale = Vector3.one;
            firefly19.transform.localPosition = Vector3.zero;
                
            // The root and three children each carry a ParticleSystem. The start sizes keep fixed
            // ratios: for example, scale 0.25 gives 120, 26.665, 100 and 100.
            var fireArrowEffect1 = firefly19.transform.GetComponent<ParticleSystem>();
            var fireArrowEffect2 = firefly19.transform.GetChild(0).GetComponent<ParticleSystem>();
            var fireArrowEffect3 = firefly19.transform.GetChild(1).GetComponent<ParticleSystem>();
            var fireArrowEffect4 = firefly19.transform.GetChild(2).GetComponent<ParticleSystem>();
                
            fireArrowEffect1.startSize = 480f * scale;
            fireArrowEffect2.startSize = 106.66f * scale;
            fireArrowEffect3.startSize = 400f * scale;
            fireArrowEffect4.startSize = 400f * scale;

            break;
        case 26:
            GameObject boomerang = Object.Instantiate((Object)ResourcesLoader.Load("Effect/boomerang")) as GameObject;
            boomerang.transform.parent = transform;
            boomerang.transform.localScale = Vector3.one;
            boomerang.transform.localPosition = Vector3.zero;

            var boomerangEffect1 = boomerang.transform.GetComponent<ParticleSystem>();
            var boomerangEffect2 = boomerang.transform.GetChild(0).GetComponent<ParticleSystem>();
            var boomerangEffect3 = boomerang.transform.GetChild(1).GetComponent<ParticleSystem>();
            var boomerangEffect4 = boomerang.transform.GetChild(2).GetComponent<ParticleSystem>();

            // The root's size is tiny next to its children's; with scale 1 the sizes are 11.33,
            // 1586.66, 1586.66 and 3173.33.
            boomerangEffect1.startSize = 11.33f * scale;
            boomerangEffect2.startSize = 1586.66f * scale;
            boomerangEffect3.startSize = 1586.66f * scale;
            boomerangEffect4.startSize = 3173.33f * scale;
               
            break;
        case 29:
            GameObject firefly29 = Object.Instantiate(ResourcesLoader.Load("Effect/energy")) as GameObject;
                
            firefly29.transform.parent = transform;
            firefly29.transform.localScale = Vector3.one;
            firefly29.transform.localPosition = Vector3.zero;
                
            // The emitter is on the root itself here, with lifetimes from 0.75 * scale to 10 *
            // scale.
            var energyEffect1 = firefly29.transform.GetComponent<EllipsoidParticleEmitter>();
            energyEffect1.maxSize = 12000f * scale;
            energyEffect1.maxEnergy = 10f * scale;
            energyEffect1.minEnergy = 0.75f * scale;
                
            break;
        case 31:
            // Cases 31 and 32 differ only in the prefab; both size a root emitter the same way.
            GameObject ghost= Object.Instantiate(ResourcesLoader.Load("Effect/ghost")) as GameObject;
            ghost.transform.parent = transform;
            ghost.transform.localScale = Vector3.one;
            ghost.transform.localPosition = Vector3.zero;
                    
            var ghostEffect1 = ghost.transform.GetComponent<EllipsoidParticleEmitter>();
            ghostEffect1.maxSize = 12000f * scale;
            ghostEffect1.maxEnergy = 20f * scale;
            ghostEffect1.minEnergy = 1.5f * scale;
                        
            break;
        case 32:
            GameObject ghost2 = Object.Instantiate(ResourcesLoader.Load("Effect/ghost1")) as GameObject;
            ghost2.transform.parent = transform;
            ghost2.transform.localScale = Vector3.one;
            ghost2.transform.localPosition = Vector3.zero;
                
            var ghostEffect2 = ghost2.transform.GetComponent<EllipsoidParticleEmitter>();
            ghostEffect2.maxSize = 12000f * scale;
            ghostEffect2.maxEnergy = 20f * scale;
            ghostEffect2.minEnergy = 1.5f * scale;
                
            break;
        case 34:
            // This Instantiate overload parents the effect at creation. Local scale and position
            // are still reset, so it sits centered on the flyer at the flyer's scale.
            GameObject maskShell = Object.Instantiate (ResourcesLoader.Load ("Effect/maskShell"), transform) as GameObject;
            maskShell.transform.localScale = Vector3.one;
            maskShell.transform.localPosition = Vector3.zero;

            // Children 1 and 2 hold the emitters; child 0 is left as the prefab set it.
            var mask1 = maskShell.transform.GetChild (1).GetComponent<EllipsoidParticleEmitter> ();
            mask1.maxSize = 12000f * scale;
            mask1.maxEnergy = 20f * scale;
            mask1.minEnergy = 1.5f * scale;

            var mask2 = maskShell.transform.GetChild (2).GetComponent<EllipsoidParticleEmitter> ();
            mask2.maxSize = 12000f * scale;
            mask2.maxEnergy = 20f * scale;
            mask2.minEnergy = 1.5f * scale;

            break;
        case 203:
            // Team id 1 gets the shell prefab and any other team gets blueShell; both are sized
            // the same way.
            if (logicObject.TeamManager.teamId == 1) {
                GameObject shell = Object.Instantiate (ResourcesLoader.Load("Effect/shell"),transform) as GameObject;
                shell.transform.localScale = Vector3.one;
                shell.transform.localPosition = Vector3.zero;

                var shell1 = shell.transform.GetChild (1).GetComponent<EllipsoidParticleEmitter> ();
                shell1.maxSize = 12000f * scale;
                shell1.maxEnergy = 20f * scale;
                shell1.minEnergy = 1.5f * scale;


                var shell2 = shell.transform.GetChild (2).GetComponent<EllipsoidParticleEmitter> ();
                shell2.maxSize = 12000f * scale;
                shell2.maxEnergy = 20f * scale;
                shell2.minEnergy = 1.5f * scale;
            } else {
                GameObject blueShell = Object.Instantiate (ResourcesLoader.Load("Effect/blueShell"),transform) as GameObject;
                blueShell.transform.localScale = Vector3.one; 
                blueShell.transform.localPosition = Vector3.zero;

                var blueshell1 = blueShell.transform.GetChild (1).GetComponent<EllipsoidParticleEmitter> ();
                blueshell1.maxSize = 12000f * scale;
                blueshell1.maxEnergy = 20f * scale;
                blueshell1.minEnergy = 1.5f * scale;

                var blueshell2 = blueShell.transform.GetChild (2).GetComponent<EllipsoidParticleEmitter> ();
                blueshell2.maxSize = 12000f * scale;
                blueshell2.maxEnergy = 20f * scale;
                blueshell2.minEnergy = 1.5f * scale;
            }


            break;
        }
    }
}
