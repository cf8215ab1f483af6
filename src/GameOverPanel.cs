/*
 * Fills the end-of-game panel with a player's nickname, score and kills, and shows the candy
 * earned as "+n". OnDisable resets the candy text to "+0", so a reopened panel does not show the
 * previous reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    public Text nicknameText;
    public Text scoreText;
    public Text killText;
    public Text levelText;

    [SerializeField]
    private Text addCandyText;

    public void SetInfo(string nickname, int score, int kill, int level)
    {
        nicknameText.text = nickname;
        scoreText.text = score.ToString();
        killText.text = kill.ToString();
    }
    public void AddCandy(int addCandy)
    {
        addCandyText.text = "+" + addCandy;
    }

    void OnDisable()
    {
        if (addCandyText != null)
            addCandyText.text = "+" + 0;
    }
}
