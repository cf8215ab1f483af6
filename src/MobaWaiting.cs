/*
 * On start, scales img to (1, 1) over 0.4 seconds with an ease-out-back overshoot, giving the
 * panel a pop-in.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MobaWaiting : MonoBehaviour {

	public GameObject img;
	// Use this for initialization
	void Start () {
		Hashtable ht = new Hashtable ();
		ht.Add ("easeType", iTween.EaseType.easeOutBack);
		ht.Add ("time", 0.4f);
		ht.Add ("loopType", "none");
		ht.Add ("y", 1);
		ht.Add ("x", 1);
		iTween.ScaleTo (img, ht);
	}
}
