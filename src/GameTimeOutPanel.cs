/*
 * Writes the final score and the candy earned into the time-out panel as plain numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimeOutPanel : MonoBehaviour
{
    public Text scoreText;
    public Text candyText;

    public void SetInfo(int score, int addCandy)
    {
        scoreText.text = score.ToString();
        candyText.text = addCandy.ToString();
    }
}
