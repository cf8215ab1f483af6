/*
 * Spins pic endlessly at a steady rate through iTween, adding -360 degrees on z every 1.3 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LoadingCricle : MonoBehaviour
{

    public Image pic;

    void Start()
    {
        Hashtable otherPualse = new Hashtable();
        otherPualse.Add("easeType", iTween.EaseType.linear);

        otherPualse.Add("loopType", "loop");
        otherPualse.Add("time", 1.3f);
        otherPualse.Add("z", -360);

        iTween.RotateAdd(pic.gameObject, otherPualse);
    }
}
