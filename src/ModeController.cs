/*
 * Test entry point. It loads configs and then local resources in order, fills ConfigManager with a
 * fixed user and token in online Normal mode, then puts the room panel at the Canvas centre.
 */
using System.Collections;
using UnityEngine;

public class ModeController : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start()
	{
		yield return StartCoroutine(ResLoader.LoadConfigsAsyn());
		yield return StartCoroutine(ResLoader.LoadLocalResAsyn());

		ConfigManager.token = "TEST_TOKEN_PLACEHOLDER";
		ConfigManager.user = new UserModel.User();
		ConfigManager.user.uid = 120072;
		ConfigManager.user.avatar = "a.jpg";
		ConfigManager.nickname = "测试昵称";

		ConfigManager.gameMode = GameMode.Normal;

		ConfigManager.isOnline = true;
		// Requests send the same token with a "Bearer " prefix.
		NetUrl.token = "Bearer " + ConfigManager.token;

		var queuePanel = Instantiate(Resources.Load("Perfabs/RoomPanel")) as GameObject;
		queuePanel.GetComponent<RectTransform>().SetParent(GameObject.Find("Canvas").GetComponent<RectTransform>());
		queuePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
	}
}
