/*
 * Shows a spinning fan while a scene loads, then plays a closing animation once the loaded level
 * matches sceneName. Start loops the fan with iTween. Update polls each frame and starts
 * StarCartoon, which clears sceneName so it starts only once, then destroys this object's parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SceneLoading : MonoBehaviour
{
    /// <summary>
    /// This static value is shared by every instance. StarCartoon clears it to null to stop Update
    /// from firing again.
    /// </summary>
    public static string sceneName;

    [SerializeField]
    private GameObject fan;
    float fanspeed = 500f;
    [SerializeField]
    private Image mask;
    [SerializeField]
    private GameObject leftDoor, rightDoor;
    [SerializeField]
    private Transform leftPoint, rightPoint;
    [SerializeField]
    private Transform left, right;



    void Start()
    {
        Hashtable parameters = new Hashtable();
        parameters.Add("easeType", iTween.EaseType.linear);
        parameters.Add("loopType", "loop");
        parameters.Add("time", 1.3f);
        // The fan adds -360 degrees on z every 1.3 seconds with linear easing, which is one full
        // turn per loop.
        parameters.Add("z", -360);
        iTween.RotateAdd(fan, parameters);
    }
    /// <summary>
    /// The doors move for 0.5 s. The mask fades from 0.2 s, the scale-up runs from 0.5 s, and the
    /// parent is destroyed at 1.0 s.
    /// </summary>
    public IEnumerator StarCartoon()
    {
        sceneName = null;
        iTween.MoveTo(leftDoor, leftPoint.position, 0.5f);
        iTween.MoveTo(rightDoor, rightPoint.position, 0.5f);
        yield return new WaitForSeconds(0.2f);
        mask.CrossFadeAlpha(0, 1f, true);
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(gameObject, new Vector3(3, 3, 1), 0.5f);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject.transform.parent.gameObject);
    }

    void Update()
    {
        // When sceneName is null, loadedLevelName.Equals(null) returns false and short-circuits,
        // so sceneName.Equals is never called on null. The "GameScene" name is excluded.
        if (Application.loadedLevelName.Equals(sceneName) && !sceneName.Equals("GameScene"))
        {
            StartCoroutine(StarCartoon());
        }
    }
}
