/*
 * Moves an eye sprite inside a worm's head each frame toward the side the worm is turning to,
 * easing its local position.
 */
using UnityEngine;

public class EyeController : MonoBehaviour {


    public Worm worm;
    public SpriteRenderer eyeSprite;
    public Vector3 eyeCenter;
    Vector3 eyeDir;

	// Use this for initialization
	void Start () {
        eyeDir = new Vector3();
    }
	
	// Update is called once per frame
	void Update () {
        if(worm!=null && worm.Alive)
        {
            EyeMove(worm.targetD);
        }
	}

    private void EyeMove(float standaloneTargetD)
    {
        float deltaRadian = worm.D;
        // Angle from heading D to targetD; non-character worms limit it to 60 degrees either way,
        // so a 90 degree turn puts the eye at 60.
        deltaRadian = Helps.GetDeltaRadian(worm.D, standaloneTargetD);
        if(!worm.isCharacte)
        {
            deltaRadian = Mathf.Clamp(deltaRadian, -60.0f * Mathf.Deg2Rad, 60.0f * Mathf.Deg2Rad);
        }

        eyeDir = new Vector3(Mathf.Cos(deltaRadian),Mathf.Sin(deltaRadian),0.0f);

        // Point on a circle of the skin's eye radius around eyeCenter.
        EyeLerp(eyeDir * (float)worm.skin.eye.r + eyeCenter);
    }

    private void EyeLerp(Vector3 pos)
    {
        // Moves 22 percent of the remaining way each frame.
        transform.localPosition = Vector3.Slerp(transform.localPosition, pos, 0.22f);
    }
}
