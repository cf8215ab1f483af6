/*
 * Matchmaking spinner. While CanRotatePointer is true, Update turns the pointer 4 degrees per
 * frame. Once it is set false, the pointer keeps turning until it lands near zero, then snaps to
 * zero and loads the game scene one time.
 */
using UnityEngine;
using UnityEngine.UI;
using App.UIComponents.CommonUI;

/// <summary>
/// moba匹配动画界面
/// </summary>
public class MobaRoulette : MonoBehaviour {

	public Image pointer;
	private float pointerRotation;

	private bool canRotatePointer = true;		// 可以匹配时，指针用作匹配动画，不能用时，指针在固定位置
	public bool CanRotatePointer
	{
		get
		{
			return this.canRotatePointer;
		}
		set
		{
			// The setter also swaps the alert text between searching and matched.
			this.canRotatePointer = value;
			if (!value)
			{
				transform.FindChild("Alert").FindChild("Text").GetComponent<Text>().text = "匹配成功";
			}
			else
			{
				transform.FindChild("Alert").FindChild("Text").GetComponent<Text>().text = "搜寻对手...";
			}
		}
	}

	/// <summary>
	/// Makes sure JoinInGameSecene runs only once after the match.
	/// </summary>
	private bool isHandleLoadScene;

	private GameObject scenesLoading = null;
	private RoomController controller = null;

	void Update()
	{
		// 匹配动画
		if (CanRotatePointer)
		{
			pointer.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, pointerRotation));
			// The angle decreases every frame, so the pointer turns clockwise.
			pointerRotation -= 4f;
		}
		else if((((((pointer.GetComponent<RectTransform>().localRotation.eulerAngles.z - Mathf.Floor(pointer.GetComponent<RectTransform>().localRotation.eulerAngles.z / 360) * 360)) / 4) <= 1) ))
		{
			// The condition is z mod 360 divided by 4 ≤ 1, that is, within 4 degrees of zero.
			// Example: z = 2 gives 0.5, which passes; z = 358 gives 89.5, which does not.
			if (isHandleLoadScene == false)
			{
				pointer.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				JoinInGameSecene();
				isHandleLoadScene = true;
			}
		}
		else
		{
			pointer.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, pointerRotation));
			pointerRotation -= 4f;
		}
	}

	// 取消排队
	public void CancelButtonAction()
	{
		App.Audio.CommonAudioMgr.Instance.PlayWindow();

		// The RoomController is looked up on first cancel and cached.
		if(controller == null)
			controller = GameObject.Find("MainCanvas").GetComponent<RoomController>();

		controller.QueueCancel();
	}

	// 进入moba房间
	void JoinInGameSecene()
	{
		App.Audio.CommonAudioMgr.Instance.PlayButton();
		// Sets the static mode flags first, then asks for GameScene to load.
		NewIndexManager.indexPanelTranformStatus = 2;
		ConfigManager.gameMode = GameMode.Moba;
		ConfigManager.isOnline = true;

		CommonUIMgr.Instance.SceneLoading("GameScene");
	}
}
