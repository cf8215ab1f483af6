/*
 * Holds the score, kill and death labels, all set to 0 in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanel : MonoBehaviour {
    
    public static bool isShowGuidance = false;

    public Text score;
    public Text kill;
    public Text death;
    
    void Awake()
    {
        SetScore(0);
        SetKill(0);
        SetDeath(0);
    }

    public void SetScore(int score)
    {
        // Inserts one comma before the last three digits: 12345 gives 12, 3, 4 and 5, shown as
        // "12,345". Scores below 1000 are shown unchanged.
        int scoreModule = score / 1000;
        if (scoreModule != 0)
        {
            int hundred = score % 1000 / 100;
            int ten = score % 100 / 10;
            int unit = score % 10;
            this.score.text = scoreModule.ToString() + "," + hundred.ToString() + ten.ToString() + unit.ToString();
        }
        else
        {
            this.score.text = score.ToString();
        }
    }

    public void SetKill(int kill)
    {
        this.kill.text = kill.ToString();
    }

    public void SetDeath(int death)
    {
        this.death.text = death.ToString();
    }
}
