/*
 * Animates a hint finger with iTween. StartScaleFinger places it and repeats a squeeze every 0.8
 * seconds; StartMoveFinger repeats a slide to endX and back every 3 seconds. InvokeRepeating calls
 * the private methods by name string. hideFigner stops the loop by destroying the object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FingerShake : MonoBehaviour {

	private float startX;
	private float endX;

	public void StartScaleFinger(Vector2 v2)
	{
		this.GetComponent<RectTransform> ().anchoredPosition = v2;
		InvokeRepeating ("EnableJump", 0.1f, 0.8f);
	}
	public void StartMoveFinger(float startX, float endX)
	{
		// X values are given for a 1334-wide layout and scaled to the screen; on a 667-wide
		// screen, 200 becomes 100.
		this.startX = startX * (Screen.width / 1334f);
		this.endX = endX * (Screen.width / 1334f);
		InvokeRepeating ("MoveFigner", 0.0f, 3f);
	}

	private void EnableJump()
	{
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.easeInOutBounce);
		args.Add("time", 0.1f);
		args.Add("loopType", "none");
		args.Add("scale", new Vector3(0.9f, 0.9f, 1f));
		iTween.ScaleTo(this.gameObject, args);

		// The one table is reused, so old keys are removed before new ones are added. Delays of
		// 0.1, 0.2 and 0.3 chain the four 0.1-second scales.
		args.Add ("delay", 0.1f);
		args.Remove ("scale");
		args.Add("scale", new Vector3(1.1f, 1.1f, 1));
		iTween.ScaleTo( this.gameObject, args);

		args.Remove ("delay");
		args.Add ("delay", 0.2f);
		args.Remove ("scale");
		args.Add("scale", new Vector3(0.9f, 0.9f, 1));
		iTween.ScaleTo(this.gameObject, args);

		args.Remove ("delay");
		args.Add ("delay", 0.3f);
		args.Remove ("scale");
		args.Add("scale", new Vector3(1.1f, 1.1f, 1f));
		iTween.ScaleTo(this.gameObject, args);
	}

	private void MoveFigner()
	{
		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("time", 1.5f);
		args.Add("loopType", "none");
		args.Add("x", endX);
		iTween.MoveTo(this.gameObject, args);
		args.Add ("delay", 1.5f);
		args.Remove ("x");
		args.Add ("x", startX);
		iTween.MoveTo (this.gameObject, args);
	}

	public void hideFigner()
	{
		Destroy (this.gameObject);
	}
}
