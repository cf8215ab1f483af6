/*
 * Menu handlers that set the online or standalone flags in ConfigManager and then load GameScene,
 * where GameController reads them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IndexController : MonoBehaviour
{
	public void BeginOnlineGame()
	{
		print("BeginOnlineGame");
		ConfigManager.isOnline = true;
		SceneManager.LoadScene("GameScene");
	}

	public void BeginSingleGame()
	{
		print("BeginSingleGame");
		ConfigManager.gameMode = GameMode.Standalone;
		ConfigManager.isOnline = false;
		SceneManager.LoadScene("GameScene");
	}
}
