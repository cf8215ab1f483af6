/*
 * Manages a collapsible side panel of other players' icons, split into teammates and enemies.
 * Awake caches and hides the child slots of the two containers and wires the toggle button.
 * SetOthersMessage resets the counters, stores the players and the local team, and calls
 * MessageInit. MessageInit fills slots in order, skipping the local user and anyone not on team 1
 * or 2, then hides leftover slots. Clicking the toggle hides or shows both containers and swaps
 * the icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

public class OtherPlayerMessage : MonoBehaviour {
    [SerializeField]
    private Image hidImage;
    [SerializeField]
    private Button hid;
    [SerializeField]
    private GameObject teammateMessage;
    [SerializeField]
    private GameObject enemyMessage;
    
    private int uid;
    private ushort teamId;
    private bool isHid;

    private int teammateNum;
    private int enemyNum;

    Dictionary<uint, SetIconMessage> hero = new Dictionary<uint, SetIconMessage>();

    Player[] wormHeros = new Player[0];
    
    /// <summary>
    /// Slot capacity is 4 teammates and 5 enemies, so the containers must not have more children
    /// than that.
    /// </summary>
    private GameObject[] teammate  =  new GameObject[4];
    private GameObject[] enemy = new GameObject[5];
    
    [SerializeField]
    private Sprite hidSprite;
    [SerializeField]
    private Sprite unfoldSprite;
    /// <summary>
    /// The counters are reset here because Awake leaves them equal to the child counts.
    /// </summary>
    public void SetOthersMessage(Player[] Heros,Player charcter) {
        teammateNum = 0;
        enemyNum = 0;
        wormHeros = Heros;
        // The local uid comes from ConfigManager.user, while the team comes from the passed
        // character.
        uid = ConfigManager.user.uid;
        teamId = charcter.teamId;
        MessageInit();
    }
    
    


    void Awake() {
        for (int i = 0; i < teammateMessage.transform.childCount; i++) {
            // teammateNum starts at zero, so it advances in step with i.
            teammate[teammateNum] = teammateMessage.transform.GetChild(teammateNum).gameObject;
            teammate[teammateNum].SetActive(false);
            teammateNum++;
        }
        for (int i = 0; i < enemyMessage.transform.childCount; i++) {
            enemy[enemyNum] = enemyMessage.transform.GetChild(enemyNum).gameObject;
            enemy[enemyNum].SetActive(false);
            enemyNum++;
        }
        hid.onClick.AddListener(hidOrUnfold);
    }

    /// <summary>
    /// isHid starts false, so the first click collapses the panel.
    /// </summary>
    private void hidOrUnfold() {
        if (!isHid) {
            isHid = true;
            teammateMessage.SetActive(false);
            enemyMessage.SetActive(false);
            hidImage.sprite = hidSprite;
        } else {
            isHid = false;
            teammateMessage.SetActive(true);
            enemyMessage.SetActive(true);
            hidImage.sprite = unfoldSprite;
        }
    }
    private void MessageInit() {
        for (int i = 0; i < wormHeros.Length; i++) {
            if (wormHeros[i].uid != uid) {
                if (wormHeros[i].teamId == 1 || wormHeros[i].teamId == 2) {
                    // Same team as the local character goes to a teammate slot, and the other
                    // valid team goes to an enemy slot.
                    if (wormHeros[i].teamId == teamId) {
                        var wor = teammate[teammateNum];
                        wor.SetActive(true);
                        wor.transform.GetComponent<SetIconMessage>().SetMessage(wormHeros[i]);
                        teammateNum++;
                    } else {
                        var wor = enemy[enemyNum];
                        wor.SetActive(true);
                        wor.transform.GetComponent<SetIconMessage>().SetMessage(wormHeros[i]);
                        enemyNum++;
                    }
                }
            }
        }
        // Hides slots beyond those filled. With 2 teammates, children 2 and 3 are turned off,
        // which clears slots left over from an earlier call with more players.
        if(teammateNum < 4) {
            for (int i = teammateNum;i < 4; i ++ ) {
                teammateMessage.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (enemyNum < 5) {
            for(int i = enemyNum;i < 5; i ++) {
                enemyMessage.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        
    }
}
