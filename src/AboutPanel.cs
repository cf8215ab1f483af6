/*
 * Scrolls the about content upward on start, and plays a button sound before destroying the panel
 * on close.
 */
using UnityEngine;
using System.Collections;

public class AboutPanel : MonoBehaviour
{

	public GameObject content;
	// Use this for initialization
	void Start ()
	{
		Hashtable ht = new Hashtable ();
		ht.Add ("time", 10f);
		ht.Add ("delay", 0.2f);
		// Moves the content 1600 units up over 10 seconds, after a 0.2 second delay.
		ht.Add ("y", 1600);
		iTween.MoveAdd (content, ht);
	}

	public void ServiceButtonAction ()
	{

	}

	public void CloseButtonAction ()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton ();
		this.transform.gameObject.SetActive (false);
		Destroy (this.transform.gameObject);
	}
}
