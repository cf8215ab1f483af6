/*
 * Owns the game scene's UI. It holds five top-level layers, of which ShowLayer leaves only the
 * chosen one active, and exposes the HUD widgets that GameController fills in. Awake links touch,
 * boost and item input to GameController's StickDrag, Rushing and UseItem. It also picks the
 * Normal, TA or Moba hub from ConfigManager.gameMode and adds guidance while a guidance step is
 * pending.
 */
using System.Linq;
using App.UIComponents.CommonUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.iOS;



// 游戏场景 UI 控制器
public class GameSceneUIController : MonoBehaviour
{
  // 面板节点
  [SerializeField] private GameObject GameLoadingLayer;
  [SerializeField] private GameObject GameHubLayer;
  [SerializeField] private GameObject GameOverLayer;
  [SerializeField] private GameObject WinOrFailLayer;
  [SerializeField] private GameObject ChooseWormLayer;

	/// <summary>
	/// The order must match GameSceneUILayer's numeric values, because ShowLayer compares each
	/// index with the enum cast to int.
	/// </summary>
	GameObject[] layers;

  // 当前激活面板
  public GameSceneUILayer activeLayer;

  /// <summary>
  /// Found in Awake on the MainController object; the death panel's callbacks call back into it.
  /// </summary>
  GameController gameController { get; set; } // 游戏控制器

  [SerializeField] private GameObject GameHub_Normal;
  [SerializeField] private GameObject GameHub_Ta;
  [SerializeField] private GameObject GameHub_Moba;



  // 前屏节点
  [SerializeField] public TopPanel TopPanel; // 顶部属性面板
  [SerializeField] public MiniMap MiniMap; // 小地图
  [SerializeField] public PingPanel PingPanel; // ping
  [SerializeField] public Leaderboard Leaderboard; // 排行榜   
  [SerializeField] public TouchInput TouchInput; // 触控输入
  [SerializeField] public BoostController Boost; // 加速
  [SerializeField] public ItemController Item1Button; // 道具0
  [SerializeField] public ItemController Item2Button; // 道具1
  [SerializeField] public GameOverPanel GameOverPanel; // 游戏结束面板
  [SerializeField] public LeftTime LeftTime; // 倒计时
  [SerializeField] public TaScoreList taScoreList; // ta模式玩家列表
  [SerializeField] public OtherPlayerMessage otherPlayerMessage; // moba玩家列表
  [SerializeField] public DeadPanel DeadPanel; //角色死亡面板
  [SerializeField] public LevelSlider GameOverLevelSlider;

  [SerializeField] public GameObject HIdOrUnfold; //展开或者收起

  [SerializeField] public Text WinScoreText; //率先达到%d分的团队获胜

  [SerializeField] public WinOrFail WinOrFail;//获胜LOSE面板
  [SerializeField] public SetCharcterDeadBg SetCharcterDeadBg;//角色死亡背景



  // 展示死亡界面
  public void SetWromDeadPanelShow()
  {
    // Touch input is disabled while the panel is shown. The panel gets the respawn countdown as a
    // function it can call, plus restart and home actions.
    TouchInput.gameObject.SetActive(false);

    DeadPanel.Init(() => gameController.GetLeftNextBirthTimeInMoba(), () =>
    {
      gameController.Restart();
    }, () =>
    {
      gameController.Home();
    });
    DeadPanel.gameObject.SetActive(true);

  }

  public void SetWromDeadPanelHide()
  {
    TouchInput.gameObject.SetActive(true);
    DeadPanel.gameObject.SetActive(false);
  }

  public void UpdateIcon(Player[] players, SimpleWorm character)
  {
    if (players != null)
    {
      // First throws if no player has the stored uid, so the local player must be in the list.
      Player character1Ico = players.First(j => j.uid == PlayerPrefsMgr.Uid);
      otherPlayerMessage.SetOthersMessage(players, character1Ico);
    }
  }

  public void UpdateTAIcon(Player[] players, long taWinScore)
  {
    if (players != null)
    {
      Player playerCharacter = players.First(j => j.uid == PlayerPrefsMgr.Uid);
      // Character details are set only when the local player has a positive worm type; the score
      // list and the target text update on every call.
      if (playerCharacter.wormtypeId > 0)
      {
        taScoreList.SetCharacterMessage(playerCharacter);
      }
      taScoreList.UpdateTaScore(players, taWinScore);
      WinScoreText.text = "率先达到" + taWinScore + "分的团队获胜";
    }
  }

  void Awake()
  {
	  
    layers = new GameObject[] { GameLoadingLayer, GameHubLayer, GameOverLayer, WinOrFailLayer, ChooseWormLayer };
    // A non-negative guidance step adds the Guidance component to the GameHub object.
    if (PlayerPrefsMgr.GuidanceStep >= 0)
    {
      GameObject.Find("GameHub").AddComponent<Guidance>();
    }
    gameController = GameObject.Find("MainController").GetComponent<GameController>();
    TouchInput.onDrag += gameController.StickDrag;
    TouchInput.onRush += gameController.Rushing;
    Boost.onRush += gameController.Rushing;
    Item1Button.OnUseItem += gameController.UseItem;
    Item2Button.OnUseItem += gameController.UseItem;

    if (ConfigManager.gameMode == GameMode.Moba)
    {
      GameHub_Normal.SetActive(false);
      GameHub_Ta.SetActive(false);
      GameHub_Moba.SetActive(true);
    }
    else if (ConfigManager.gameMode == GameMode.TA)
    {

      GameHub_Normal.SetActive(false);
      GameHub_Ta.SetActive(true);
      GameHub_Moba.SetActive(false);
    }
    else
    {
      GameHub_Normal.SetActive(true);
      GameHub_Ta.SetActive(false);
      GameHub_Moba.SetActive(false);
    }
  }

  void OnDestroy()
  {
    Destroy(GetComponent<Guidance>());
  }
  //设置当前界面为
  public void ShowLayer(GameSceneUILayer gameSceneUILayer)
  {
    activeLayer = gameSceneUILayer;

    // Example: a layer value that casts to 1 activates GameHubLayer and deactivates the other
    // four.
    for (int i = 0, length = layers.Length; i < length; i++)
    {
      if (i == (int)gameSceneUILayer)
      {
        layers[i].SetActive(true);
      }
      else
      {
        layers[i].SetActive(false);
      }
    }
  }
}
