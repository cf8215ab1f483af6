/*
 * Displays a Firefly logic object. While it is alive, each frame copies its position,
 * NodeWidth-based scale and heading, and pulses a light sprite's alpha. Init picks the sprite pair
 * for ItemtypeId 0, 205, 207 or 208 and adds a coloured ray effect for the last three. It then
 * subscribes Eaten, so the object shrinks toward whatever ate it.
 */
using DG.Tweening;
using UnityEngine;

public class FireflyController : BaseController<Firefly> {
	[SerializeField]SpriteRenderer fireFlySpriteRender;
	[SerializeField]SpriteRenderer lightSpriteRenderer;


    [SerializeField]Sprite changdu;
    [SerializeField]Sprite changdubg;
    [SerializeField]Sprite cili;
    [SerializeField]Sprite cilibg;
    [SerializeField]Sprite sudu;
    [SerializeField]Sprite sudubg;
    [SerializeField]Sprite firefly;
    [SerializeField]Sprite fireflybg;

    private float originAngle;
    /// <summary>
    /// Phase step added each frame: 0.2 normally, 0.3 while Rushing.
    /// </summary>
    private float originAngleIncrement = 0.2f;

    void Update() {
        // Only an alive object is synced; otherwise the transform is left alone, so the Eaten
        // tweens are not overwritten here.
        if (logicObject != null && logicObject.Alive) {
            transform.position = new Vector3 (logicObject.X ,logicObject.Y);
            float scale = logicObject.NodeWidth / 200f;

            transform.localScale = new Vector3 (scale, scale);
            // D is in radians; it is converted to degrees for a rotation about the z axis.
            transform.rotation = Quaternion.AngleAxis (logicObject.D * Mathf.Rad2Deg,Vector3.forward);

            if (logicObject.Rushing) {
                originAngleIncrement = 0.3f;
            }
            else {
                originAngleIncrement = 0.2f;
            }

            originAngle += originAngleIncrement;

            // Maps the cosine from -1..1 to alpha 0..1. At step 0.2 one full pulse takes 2π / 0.2
            // ≈ 31 frames; at 0.3 it takes about 21.
            var alpha = ((float)System.Math.Cos (originAngle) + 1) / 2;
            lightSpriteRenderer.color = new Color (1, 1, 1, alpha);
        }
    }

    public override void Init(){
	    if (logicObject.ItemtypeId == 0) {
	        fireFlySpriteRender.sprite = firefly;
	        lightSpriteRenderer.sprite = fireflybg;
        }

	    if (logicObject.ItemtypeId == 205) {
            fireFlySpriteRender.sprite = changdu;
            lightSpriteRenderer.sprite = changdubg;
            // The ray is created under the light sprite and placed at its position at half scale,
            // with no rotation relative to it.
            GameObject lightRayRed = (GameObject)Object.Instantiate(ResourcesLoader.Load("Effect/red"), lightSpriteRenderer.transform);
            lightRayRed.transform.position = lightSpriteRenderer.transform.position;
	        lightRayRed.transform.localScale = new Vector3 (0.5f,0.5f,0.5f);
	        lightRayRed.transform.localRotation = Quaternion.identity;
        }

	    if (logicObject.ItemtypeId == 207) {
	        fireFlySpriteRender.sprite = cili;
            lightSpriteRenderer.sprite = cilibg;
            GameObject lightRayBlue = (GameObject)Object.Instantiate(ResourcesLoader.Load("Effect/blue"), lightSpriteRenderer.transform);
            lightRayBlue.transform.position = lightSpriteRenderer.transform.position;
            lightRayBlue.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
	        lightRayBlue.transform.localRotation = Quaternion.identity;
        }

	    if (logicObject.ItemtypeId == 208) {
	        fireFlySpriteRender.sprite = sudu;
	        lightSpriteRenderer.sprite = sudubg;
            GameObject lightRayYellow = (GameObject)Object.Instantiate(ResourcesLoader.Load("Effect/yellow"), lightSpriteRenderer.transform);
	        lightRayYellow.transform.position = lightSpriteRenderer.transform.position;
	        lightRayYellow.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
	        lightRayYellow.transform.localRotation = Quaternion.identity;
	    }

        Update();
        logicObject.OnEaten+=Eaten;
    }

    /// <summary>
    /// Over 0.3 seconds, DOTween linearly shrinks the object to zero and moves it to the eater's X
    /// and Y.
    /// </summary>
    void Eaten(BaseObject unit) {
        transform.DOScale (Vector3.zero, 0.3f).SetEase(Ease.Linear);
        transform.DOMove (new Vector3(unit.X,unit.Y), 0.3f).SetEase(Ease.Linear);
    }
}
