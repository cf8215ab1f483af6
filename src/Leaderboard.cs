/*
 * Shows up to five entries of a top-players list, and colours the player's own row and the first
 * friend's row differently from the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Leaderboard : MonoBehaviour
{
    public Text[] nickname;
    public Text[] score;

    private GameController gameController;

    void Awake()
    {
        gameController = GameObject.Find("MainController").GetComponent<GameController>();
        // Awake clears all five rows, so both arrays must hold at least five Text fields.
        for (int i = 0; i < 5; i++)
        {
            nickname[i].text = "";
            score[i].text = "";
        }
    }

    public void SetInfo(SimpleWorm[] topsWormInfo)
    {
        Worm wormManager = gameController.GetCharacter();
        if (topsWormInfo != null)
        {
            // The loop stops at the shorter of the list length and five; a three-entry list fills
            // rows 0–2 and leaves rows 3–4 as they were.
            for (int i = 0, max = topsWormInfo.Length; i < max && i < 5; i++)
            {             
                if (topsWormInfo[i].id == wormManager.Id)
                {
                    nickname[i].color = Color.white;
                    score[i].color = Color.white;
                } 
                else if (gameController.friends != null && gameController.friends.Length > 0 && topsWormInfo[i].id == gameController.friends[0].id)
                {
                    nickname[i].color = Color.green;
                    score[i].color = Color.green;

                }
                else
                {
                    // Multiplying Color.white also scales alpha, giving (0.7, 0.7, 0.7, 0.7), a
                    // dimmed and partly transparent white.
                    nickname[i].color = Color.white * 0.7f;
                    score[i].color = Color.white *0.7f;
                }                                                      
                nickname[i].text = topsWormInfo[i].name;
                score[i].text = topsWormInfo[i].hp.ToString();
            }
        }
    }
}
