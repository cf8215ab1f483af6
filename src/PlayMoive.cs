/*
 * Plays a full-screen movie with hidden controls in Awake. Start then waits one second and enables
 * the ResLoader on the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayMoive : MonoBehaviour {
    private ResLoader mResLoader;
	void Awake()
	{
        Handheld.PlayFullScreenMovie("zicclogo(1).mp4", Color.black, FullScreenMovieControlMode.Hidden); 
    }

	IEnumerator Start()
	{
        mResLoader = this.gameObject.GetComponent<ResLoader>();
		yield return new WaitForSeconds(1f);
        mResLoader.enabled = true;
	}
}
