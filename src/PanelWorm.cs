using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Start and Update have empty bodies, and the component holds no state.
/// </summary>
public class PanelWorm : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
