/*
 * Shows a warning text, then after delay seconds fades the CanvasGroup alpha from 1 to 0 over time
 * seconds through iTween callbacks, and finally destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningController : MonoBehaviour
{
	public Text warningContent;
	public float delay = 5;
	public float time = 1;

	void Awake()
	{
		warningContent.text = string.Empty;
	}

	public void SetWarningContent(string str)
	{
		warningContent.text = str;
		DelayHide();
	}

	void DelayHide()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "onupdate", "SetAlpha", "oncomplete", "OnComplete", "time", time, "delay", delay));

	}

	void SetAlpha(float alpha)
	{
		GetComponent<CanvasGroup>().alpha = alpha;
	}

	void OnComplete()
	{
		Destroy(this.gameObject);
	}
}
