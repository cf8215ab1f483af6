/*
 * Reconfigures its button on each enable according to ConfigManager.gameMode. In Moba it shows the
 * rebirth sprite and only logs on click. In Timing it shows the return sprite, relabels the
 * sibling Text and sends the player home. Other modes leave the button unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class RebirthOrReturnOnclick : MonoBehaviour {

   
    private Button btn;
    private GameController gamecontroller;
    [SerializeField]
    private Sprite returnSprite;
    [SerializeField]
    private Sprite rebirthSprite;
    void Awake() {
        btn = GetComponent<Button>();
        gamecontroller = GameObject.Find("MainController").GetComponent<GameController>();
    }
    void OnEnable () {
	    if(ConfigManager.gameMode == GameMode.Moba) {
            btn.GetComponent<Image>().sprite = rebirthSprite;
            // Clearing listeners first stops repeated enables from stacking handlers.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(RebirthOnclick);
        }
        if(ConfigManager.gameMode == GameMode.Timing) {
            btn.GetComponent<Image>().sprite = returnSprite;
            btn.transform.parent.Find("Text").GetComponent<Text>().text = "返回大厅";
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(gamecontroller.Home);
        }
    }

    private void RebirthOnclick() {
        Debug.Log("重生");
    }
}
