/*
 * Queues battlefield death and destruction broadcasts and shows them one at a time as banner
 * prefabs parented under this object. DeadMessageInit enqueues each message and starts the Prompt
 * coroutine when none is running and the object is active. Prompt hands one message to Display
 * every 3 seconds. Display builds a building or worm banner from Resources and picks sprites from
 * the dead and killer team and type. SetPerfabFadeInAndOut then fades the banner in, starts
 * FadeOut, and schedules its destruction. The isPlay flag, shared by these methods, keeps a second
 * Prompt loop from starting while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetCharcterDeadBg : MonoBehaviour {

	[SerializeField]
	private Sprite lanchaita;
	[SerializeField]
	private Sprite hongchaita;
	[SerializeField]
	private Sprite hongfangsha;
	[SerializeField]
	private Sprite lanfangsha;
	[SerializeField]
	private Sprite hongta;
	[SerializeField]
	private Sprite lanta;
	[SerializeField]
	private Sprite bianjie;

	/// <summary>
	/// Created only in Start when the game mode is Moba; in any other mode it stays null, so
	/// DeadMessageInit must only be called in Moba mode.
	/// </summary>
	public Queue<RecvBattlefieldInfoBroadcast> DeadMessage;

	private GameController gamecontroller;

	[SerializeField]
	private Image bg;

	private bool isChange;

	/// <summary>
	/// True while a Prompt coroutine is draining the queue; cleared when the queue empties or the
	/// object is disabled.
	/// </summary>
	private bool isPlay;


	// Use this for initialization
	void Start () {
		gamecontroller = GameObject.Find ("MainController").GetComponent<GameController> ();

		if (ConfigManager.gameMode == GameMode.Moba) {
			DeadMessage = new Queue<RecvBattlefieldInfoBroadcast> ();
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Retries the lookup each frame in case MainController did not exist yet when Start ran.
		if (gamecontroller == null) {
			gamecontroller = GameObject.Find ("MainController").GetComponent<GameController> ();
		}
	

	}

	// Deactivation stops running coroutines, so the next message must be free to start a new run.
	void OnDisable () {
		isPlay = false;
	}


	public void DeadMessageInit(RecvBattlefieldInfoBroadcast info){

		DeadMessage.Enqueue (info);
		if (isPlay == false) {
			// A coroutine cannot start on an inactive object, so the message stays queued with
			// isPlay false. It is shown only when a later message arrives while the object is
			// active.
			if (gameObject.activeInHierarchy == true) {
				StartCoroutine (Prompt ());
				isPlay = true;
			}
		}

	}

	IEnumerator Prompt(){

		while (DeadMessage.Count > 0) {
			RecvBattlefieldInfoBroadcast info = DeadMessage.Dequeue ();
			Display (info);
			// The 3 second gap equals the banner lifetime, so banners never overlap: with two
			// queued messages, the first is destroyed at t=3 s just as the second appears.
			yield return new WaitForSeconds (3.0f);
		}

		isPlay = false;
	}

	void Display(RecvBattlefieldInfoBroadcast info){

		GameObject perfab;

		if (info.deadType == ObjectType.building) {

			perfab = Instantiate (Resources.Load ("mobaIcon/destroyBuilding")) as GameObject;

			perfab.transform.parent = this.transform;
			// Every banner is placed at the same local spot, y = 375 above this object's origin.
			perfab.transform.localPosition = new Vector3 (0.0f, 375.0f, 0.0f);
			perfab.transform.localScale = Vector3.one;


			//被摧毁的是蓝色防御塔
			if (info.deadTeamId == 1) {
				perfab.GetComponent<Image> ().sprite = lanchaita;
			} 
			//被摧毁的是红色防御塔
			else if (info.deadTeamId == 2) {
				perfab.GetComponent<Image> ().sprite = hongchaita;
			}

			SetPerfabFadeInAndOut (perfab);
		} 
		else if (info.deadType == ObjectType.worm) {
			perfab = Instantiate (Resources.Load ("mobaIcon/killingWorm")) as GameObject;
			perfab.transform.parent = this.transform;
			perfab.transform.localPosition = new Vector3 (0.0f, 375.0f, 0.0f);
			perfab.transform.localScale = Vector3.one;

			//死亡目标为蓝色
			if (info.deadTeamId == 1) {
				//背景图设置
				perfab.GetComponent<Image> ().sprite = lanfangsha;
				//死亡图标设置
				string name = ConfigManager.wormtypes [info.deadWormtypeId].name_en;
				// The icon path is "shop/wormsmall/worm/" plus the English name of the worm type
				// at index deadWormtypeId in ConfigManager.wormtypes.
				perfab.transform.FindChild ("killed").GetChild (0).GetComponent<Image> ().sprite
				= Resources.Load<Sprite> ("shop/wormsmall/worm/" + name);

				//杀人者类型为防御塔
				if (info.killerType == ObjectType.building) {
					// A killerType not matched by any branch leaves the prefab's default killer
					// icon.
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= lanta;
				} 
				//杀人者类型为蠕虫
				else if (info.killerType == ObjectType.worm) {
					string Kname = ConfigManager.wormtypes [info.killerWormtypeId].name_en;
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= Resources.Load<Sprite> ("shop/wormsmall/worm/" + Kname);
				} 
				//杀人者类型为小兵
				else if (info.killerType == ObjectType.mobaSoldier) {
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= Resources.Load<Sprite> ("shop/wormsmall/worm/lanxiaobing");
				} 
				//杀人者为边界
				else if (info.killerType == ObjectType.border) {
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= bianjie;
				}

			} 
			//死亡目标为红色
			else if (info.deadTeamId == 2) {
				//背景图设置
				perfab.GetComponent<Image> ().sprite = hongfangsha;
				//死亡图标设置
				string name = ConfigManager.wormtypes [info.deadWormtypeId].name_en;
				perfab.transform.FindChild ("killed").GetChild (0).GetComponent<Image> ().sprite
				= Resources.Load<Sprite> ("shop/wormsmall/worm/" + name);

				//杀人者类型为防御塔
				if (info.killerType == ObjectType.building) {
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= hongta;
				} 
				//杀人者类型为蠕虫
				else if (info.killerType == ObjectType.worm) {
					string Kname = ConfigManager.wormtypes [info.killerWormtypeId].name_en;
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= Resources.Load<Sprite> ("shop/wormsmall/worm/" + Kname);
				} 
				//杀人者类型为小兵
				else if (info.killerType == ObjectType.mobaSoldier) {
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= Resources.Load<Sprite> ("shop/wormsmall/worm/hongxiaobing");
				} 
				//杀人者为边界
				else if (info.killerType == ObjectType.border) {
					perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().sprite
						= bianjie;
				}
			}

			SetPerfabFadeInAndOut (perfab);
		}


	}


	/// <summary>
	/// Waits 2.5 s, then fades to zero over 0.5 s, so the banner is invisible at 3 s, when the
	/// Destroy scheduled in SetPerfabFadeInAndOut runs.
	/// </summary>
	IEnumerator FadeOut(GameObject perfab){

		yield return new WaitForSeconds (2.5f);
		perfab.GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.5f, true);

		// Child images are faded only if the banner has children; a banner with any children must
		// have both "killer" and "killed", each with a child Image, or FindChild returns null.
		if (perfab.transform.childCount != 0) {
			perfab.transform.FindChild ("killer").GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.5f, true);
			perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.5f, true);
			perfab.transform.FindChild ("killed").GetChild (0).GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.5f, true);
			perfab.transform.FindChild ("killed").GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.5f, true);
		}


	}

	/// <summary>
	/// Alpha is set to 0 before the cross-fade to 1, so each fade starts from fully transparent.
	/// The fades pass true for ignoreTimeScale, so their 0.5 s runs in real time.
	/// </summary>
	void SetPerfabFadeInAndOut(GameObject perfab){

		perfab.GetComponent<Image> ().canvasRenderer.SetAlpha (0.0f);
		perfab.GetComponent<Image> ().CrossFadeAlpha (1.0f, 0.5f, true);

		if (perfab.transform.childCount != 0) {
			perfab.transform.FindChild ("killer").GetComponent<Image> ().canvasRenderer.SetAlpha (0.0f);
			perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().canvasRenderer.SetAlpha (0.0f);
			perfab.transform.FindChild ("killed").GetChild (0).GetComponent<Image> ().canvasRenderer.SetAlpha (0.0f);
			perfab.transform.FindChild ("killed").GetComponent<Image> ().canvasRenderer.SetAlpha (0.0f);

			perfab.transform.FindChild ("killer").GetComponent<Image> ().CrossFadeAlpha (1.0f, 0.5f, true);
			perfab.transform.FindChild ("killer").GetChild (0).GetComponent<Image> ().CrossFadeAlpha (1.0f, 0.5f, true);
			perfab.transform.FindChild ("killed").GetChild (0).GetComponent<Image> ().CrossFadeAlpha (1.0f, 0.5f, true);
			perfab.transform.FindChild ("killed").GetComponent<Image> ().CrossFadeAlpha (1.0f, 0.5f, true);
		}

		StartCoroutine (FadeOut (perfab));

		// The 3 s delay matches both the Prompt interval and the end of FadeOut.
		Destroy (perfab,3.0f);

	}
}
