/*
 * Mirrors a Field logic object onto its Unity transform and, on Init, attaches a visual effect
 * chosen by the object's ItemtypeId. Update copies X and Y into the position each frame and
 * derives a uniform scale from NodeWidth. It stores that scale in a field, which Init then reads
 * to size particles. Init runs Update first so that scale is current, builds the effect for one
 * switch case (two effects for id 25) and may play a matching sound. It then runs Update again and
 * picks the field sprite's sorting layer from isFollowTarget.
 */
using UnityEngine;

public class FieldController : BaseController<Field> {
    public SpriteRenderer FieldSprite;
    public Animator FieldAnimator;
    /// <summary>
    /// Uniform scale last computed by Update as NodeWidth / 200. It stays 0 until Update has run
    /// with a non-null logicObject, so Init must refresh it before sizing any particles.
    /// </summary>
    private float scale;
    /// <summary>
    /// Looked up by name in Start; case 14 of Init repeats the lookup if it is still null, in case
    /// Init runs before Start has assigned it.
    /// </summary>
    GameController gamecontroller;
    void Start () {
	    gamecontroller = GameObject.Find ("MainController").GetComponent<GameController> ();
	}

    void Update() {
        // Guards the frames before a logic object is assigned; nothing moves or scales until then.
        if (logicObject != null) {
            transform.position = new Vector3 (logicObject.X ,logicObject.Y );
            // Example: NodeWidth 400 gives scale 2 and NodeWidth 100 gives 0.5; the two-argument
            // Vector3 leaves z at 0.
            scale = logicObject.NodeWidth / 200f;
            transform.localScale = new Vector3 (scale,scale);
        }
    }

    public override void Init(){
        // Computes scale and places the transform before any effect is built; without this the
        // particle sizes below would multiply a stale value, or 0 on a fresh object.
        Update ();
        // Each case loads a prefab through ResourcesLoader and instantiates it; ids not listed
        // create no effect but still reach the sorting-layer choice at the end.
        switch (logicObject.ItemtypeId) {
            case 2:
                // Common pattern: parent to this transform, then reset local scale to one and
                // local position to zero so the effect follows and scales with the field, then put
                // the first child's renderer on the field sorting layer.
                GameObject field = Object.Instantiate(ResourcesLoader.Load("Effect/tansuo")) as GameObject;
                // The sound plays at the field's world position, which the first Update call has
                // just set.
                App.Audio.AudioMgr.Instance.PlaySkillSound (ResourcesLoader.Load<AudioClip>("sound/tansuo"), this.transform.position);
                field.transform.parent = transform;
                field.transform.localScale = Vector3.one;
                field.transform.localPosition = Vector3.zero;
                field.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 3:
                GameObject field2 = Object.Instantiate(ResourcesLoader.Load("Effect/chaofeng")) as GameObject;
                App.Audio.AudioMgr.Instance.PlaySkillSound (ResourcesLoader.Load<AudioClip>("sound/chaofeng"), this.transform.position);
                field2.transform.parent = transform;
                field2.transform.localScale = Vector3.one;
                field2.transform.localPosition = Vector3.zero;
                field2.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 7:
                // Unlike its neighbours, this case plays no sound and changes no sorting layer, so
                // the prefab keeps its own.
                GameObject field3 = Object.Instantiate(ResourcesLoader.Load("Effect/ele")) as GameObject;
                field3.transform.parent = transform;
                field3.transform.localScale = Vector3.one;
                field3.transform.localPosition = Vector3.zero;
                break;
            case 25:
                GameObject field5 = Object.Instantiate(ResourcesLoader.Load("Effect/zhuiji")) as GameObject;
                Transform field5Transform = field5.transform;
                field5.transform.parent = transform;
                field5.transform.localPosition = Vector3.zero;
                field5.transform.localScale = Vector3.one;
                // All three renderers of this effect go on the float layer instead of field.
                field5Transform.GetComponent<Renderer>().sortingLayerName = "float";
                field5Transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
                field5Transform.GetChild(1).GetComponent<Renderer>().sortingLayerName = "float";
                // Second effect for the same id. Its local scale is not reset, so it keeps what
                // parenting produced, and its particle size is scaled directly: with scale 2,
                // startSize becomes 730 * 2 = 1460.
                GameObject field6 = Object.Instantiate(ResourcesLoader.Load("Effect/zhuijichang")) as GameObject;
                field6.transform.parent = transform;
                field6.transform.localPosition = Vector3.zero;
                ParticleSystem field6ParticleSystem = field6.transform.GetChild(0).GetComponent<ParticleSystem>();
                field6ParticleSystem.startSize = 730 * scale;
                break;
            case 23:
                GameObject field8 = Object.Instantiate(ResourcesLoader.Load("Effect/jingong")) as GameObject;
                App.Audio.AudioMgr.Instance.PlaySkillSound (ResourcesLoader.Load<AudioClip>("sound/jingong"), this.transform.position);
                field8.transform.parent = transform;
                field8.transform.localScale = Vector3.one;
                field8.transform.localPosition = Vector3.zero;
                field8.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 24:
                GameObject field9 = Object.Instantiate(ResourcesLoader.Load("Effect/Silence")) as GameObject;
                field9.transform.parent = transform;
                field9.transform.localScale = Vector3.one;
                field9.transform.localPosition = Vector3.zero;
                field9.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 27:
                GameObject field11 = Object.Instantiate(ResourcesLoader.Load("Effect/foodPoisoning")) as GameObject;
                App.Audio.AudioMgr.Instance.PlaySkillSound (ResourcesLoader.Load<AudioClip>("sound/foodPoisoning"), this.transform.position);
                field11.transform.parent = transform;
                field11.transform.localScale = Vector3.one;
                field11.transform.localPosition = Vector3.zero;
                field11.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 30:
                GameObject field12 = Object.Instantiate(ResourcesLoader.Load("Effect/curse")) as GameObject;
                App.Audio.AudioMgr.Instance.PlaySkillSound (ResourcesLoader.Load<AudioClip>("sound/curse"), this.transform.position);
                field12.transform.parent = transform;
                field12.transform.localScale = Vector3.one;
                field12.transform.localPosition = Vector3.zero;
                field12.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 8:
                GameObject field13 = Object.Instantiate(ResourcesLoader.Load("Effect/zixuan")) as GameObject;
                App.Audio.AudioMgr.Instance.PlaySkillSound (ResourcesLoader.Load<AudioClip>("sound/zixuan"), this.transform.position);
                field13.transform.parent = transform;
                field13.transform.localScale = Vector3.one;
                field13.transform.localPosition = Vector3.zero;
                field13.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 9:
                GameObject field14 = Object.Instantiate(ResourcesLoader.Load("Effect/heidong")) as GameObject;
                field14.transform.parent = transform;
                // Sized through the legacy ParticleRenderer instead of local scale: scale 2 gives
                // a maximum particle size of 1.3.
                field14.transform.GetChild(0).GetComponent<ParticleRenderer>().maxParticleSize = scale * 0.65f;
                field14.transform.localPosition =Vector3.zero;
                field14.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 20:
                GameObject field15= Object.Instantiate(ResourcesLoader.Load("Effect/nest")) as GameObject;
                field15.transform.parent = transform;

                field15.transform.localPosition =Vector3.zero;
                // Two particle layers sized from the same scale; for example, scale 0.5 gives
                // start sizes 350 and 550.
                ParticleSystem field15Effect1 = field15.transform.GetChild(0).GetComponent<ParticleSystem>();
                ParticleSystem field15Effect2 = field15.transform.GetChild(1).GetComponent<ParticleSystem>();

                field15Effect1.startSize = 700 * scale;
                field15Effect2.startSize = 1100 * scale;
                break;
            case 22:
                GameObject field17 = Object.Instantiate(ResourcesLoader.Load("Effect/withered")) as GameObject;

                field17.transform.parent = transform;
                field17.transform.localPosition =Vector3.zero;

                // Here the root object carries a particle system of its own as well as its two
                // children.
                ParticleSystem field17Effect1 = field17.transform.GetComponent<ParticleSystem>();
                ParticleSystem field17Effect2 = field17.transform.GetChild(0).GetComponent<ParticleSystem>();
                ParticleSystem field17Effect3 = field17.transform.GetChild(1).GetComponent<ParticleSystem>();

                field17Effect1.startSize = 70 * scale;
                field17Effect2.startSize = 700 * scale;
                // Shape and emission are module structs that write through to the particle system,
                // so setting fields on these local copies takes effect. With scale 0.5 the radius
                // becomes 70 and the rate 5.
                ParticleSystem.ShapeModule field17Effect3Shape = field17Effect3.shape;
                field17Effect3Shape.radius = 140 * scale;
                ParticleSystem.EmissionModule field17Effect3Emission = field17Effect3.emission;
                field17Effect3Emission.rate = 10 * scale;
                break;
            case 11:
                GameObject field18 = Object.Instantiate(ResourcesLoader.Load("Effect/weilan")) as GameObject;
                field18.transform.parent = transform;
                field18.transform.localScale = Vector3.one;
                field18.transform.localPosition = Vector3.zero;
                field18.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
                break;
            case 12:
                GameObject field19 = Object.Instantiate(ResourcesLoader.Load("Effect/konghe")) as GameObject;
                App.Audio.AudioMgr.Instance.PlaySkillSound (ResourcesLoader.Load<AudioClip>("sound/konghe"), this.transform.position);
                field19.transform.parent = transform;
                field19.transform.localScale = Vector3.one;
                field19.transform.localPosition = Vector3.zero;
                field19.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
            case 14:
                GameObject field20 = Object.Instantiate(ResourcesLoader.Load("Effect/xue")) as GameObject;
                // Parented to the field's parent instead of the field, so it does not inherit the
                // field's scale; it is placed in world space at the field's current position
                // instead.
                field20.transform.parent = transform.parent;
                field20.transform.localScale = Vector3.one;
                field20.transform.position = transform.position;
                // Hands the field's own GameObject to the effect's FogEffectDestroy component.
                field20.GetComponent<FogEffectDestroy>().SetFogObject(transform.gameObject);
                // The tint starts opaque black. It drops to 0.3 alpha for the local player's own
                // field or, in Moba mode, for a teammate's.
                Color color = new Color(0,0,0,1);
                field20.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "float";
                GameObject fieldEffect3 = field20.transform.GetChild(0).gameObject;
                // Covers Init running before Start has set the controller.
                if(gamecontroller==null){
					gamecontroller = GameObject.Find ("MainController").GetComponent<GameController> ();
				}
                Worm player = gamecontroller .GetCharacter ();
                // Outside Moba, ownership is matched by FromUnitId against the player's Id. In
                // Moba, the logic object is viewed as an IBaseTeamObject and its TeamManager
                // decides teammate status.
                if ((ConfigManager.gameMode != GameMode.Moba && logicObject.FromUnitId == player.Id)
                    || (ConfigManager.gameMode == GameMode.Moba && ((IBaseTeamObject)logicObject).TeamManager.IsTeammate(player))) {
                    color = new Color (color.r, color.g, color.b, 0.3f);
                }
                // Going through .material gives this renderer its own material instance, so the
                // tint stays off other users of the shared material.
                fieldEffect3.GetComponent<Renderer>().material.SetColor ("_TintColor", color);
                break;
            case 16:
                GameObject field21 = Object.Instantiate(ResourcesLoader.Load("Effect/cuoluan")) as GameObject;
                field21.transform.parent = transform;
                field21.transform.localScale = Vector3.one;
                field21.transform.localPosition = Vector3.zero;
                field21.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "field";
                break;
        }
      
        // Runs Update again after the effects are attached, so the transform reflects the logic
        // object at the end of Init.
        Update ();
        // With isFollowTarget set, the sprite draws on the float layer, otherwise on the field
        // layer; this runs for every id, matched or not.
        if (logicObject.isFollowTarget){
            FieldSprite.sortingLayerName = "float";
        }
        else{
            FieldSprite.sortingLayerName = "field";
        }

    }
}
