/*
 * Draws a three-part progress bar from a value. The middle image starts where the left cap ends
 * and takes that fraction of the space left between the caps. The right cap follows the middle's
 * end and is hidden when the value is zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadProgress : MonoBehaviour
{
    public Image progressLeft;            //这个进度条的左边部分
    public Image progressCenter;          //这个进度条的中间部分，真正在变化的部分
	public Image progressRight;           //这个进度条的右边部分

	private float progressValue = 0.6f;        //正常血条的已经填充数量，最小为0为空血，最大为1为满血
    public float ProgressValue
    {
		get
		{
			return progressValue;
		}
		set
		{
			// The value is not clamped, so a value above 1 stretches the middle past the right
			// edge.
			progressValue = value;

			float xPosLeft=progressLeft.rectTransform.sizeDelta.x;
			Vector3 tempPos = progressCenter.rectTransform.anchoredPosition;
			tempPos.x = xPosLeft;
			progressCenter.rectTransform.anchoredPosition = tempPos;

			//changing excursion value
			Vector2 centerValue = progressCenter.rectTransform.sizeDelta;
			// For example, a width of 200 with two caps of 10 and a value of 0.5 gives a middle of
			// 90 starting at 10, which puts the right cap at 100.
			centerValue.x = (gameObject.GetComponent<RectTransform>().sizeDelta.x - progressLeft.rectTransform.sizeDelta.x -progressRight.rectTransform.sizeDelta.x) * progressValue;
			progressCenter.rectTransform.sizeDelta = centerValue;


			float posRightValue = progressCenter.rectTransform.sizeDelta.x + progressCenter.rectTransform.anchoredPosition.x;
			Vector3 tempRightPos = progressRight.rectTransform.anchoredPosition;

			if (progressValue <= 0)
			{
				progressRight.gameObject.SetActive(false);
			}
			else
			{
				progressRight.gameObject.SetActive(true);
				tempRightPos.x = posRightValue;
				progressRight.rectTransform.anchoredPosition = tempRightPos;
			}

		}
	}
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}


}
