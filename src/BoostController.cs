/*
 * Turns a held button into rush start and stop events, and greys out the button while the player's
 * character cannot rush. Awake attaches a RepeatButton whose press and release raise onRush with
 * true and false. Update re-reads the character from GameController every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoostController : MonoBehaviour
{
    [SerializeField]
    private Image mask;
    private RepeatButton repeatButton;
    private GameController gameController;
    private Worm worm;

    public event Action<bool> onRush;

    void Awake()
    {
        //加长按键，时间0
        gameController = GameObject.Find("MainController").GetComponent< GameController>();
        repeatButton = gameObject.AddComponent<RepeatButton>();
        repeatButton.interval = 0;
        repeatButton.onPress.AddListener(RushBegin);
        repeatButton.onRelease.AddListener(RushEnd);
    }

    bool IsCanUse()
    {
        worm = gameController.GetCharacter();
        return !worm.IsSilenceRush();
    }

    void Update()
    {
        // The mask is shown whenever IsCanUse is false, which is while the character is silenced
        // from rushing.
        mask.gameObject.SetActive(!IsCanUse());
    }

    public void RushBegin()
    {
        if (onRush != null) onRush(true);
    }

    public void RushEnd()
    {
        if (onRush != null) onRush(false);
    }
}
