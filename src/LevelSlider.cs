/*
 * Shows the player's level and progress toward the next level, and animates xp gains. OnEnable
 * takes the user from ConfigManager, fetching it over the network if absent, and displays its xp.
 * AddXp credits the xp to the user at once, tweens the displayed xp toward the new total, and runs
 * a coroutine that shows a level-up message after the tween ends. DelayAddXp stores an amount that
 * the next OnEnable applies, and OnDisable clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class LevelSlider : MonoBehaviour {

    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private Text addXpText;

    /// <summary>
    /// Level recorded at enable time; UplevelMessage compares it with the level reached by the
    /// tween.
    /// </summary>
    private int lastLevel = 0;

    private int level;

    private float xp;

    private int delayAddXp = 0;
    private bool delaySetAddXp = false;

    void Awake()
    {
        // Only the alpha is zeroed, so the text stays invisible until AddXp sets alpha back to 1.
        addXpText.color = new Color(addXpText.color.r, addXpText.color.g, addXpText.color.b, 0);
    }

    void OnEnable()
    {
        if (ConfigManager.user == null)
        {
            ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
        }
        lastLevel = ConfigManager.user.level;
        SetXP(ConfigManager.user.xp);
        if (delaySetAddXp)
            AddXp(delayAddXp);
    }

    void OnDisable()
    {
        delayAddXp = 0;
        delaySetAddXp = false;
    }

    public void SetXP(float xp)
    {
        // The slider spans from the current level's threshold to the next one's. Example: xp 30
        // gives level 3, so the range is LevelToXp(3)=23 to LevelToXp(4)=53 and the value is 30.
        level = XpToLevel((int)xp);
        this.xp = xp;
        levelText.text = level.ToString();
        slider.maxValue = LevelToXp(level + 1);
        slider.minValue = LevelToXp(level);
        slider.value = xp;
    }

    public float GetXp()
    {
        return xp;
    }

    public void DelayAddXp(int addXp)
    {
        delayAddXp = addXp;
        delaySetAddXp = true;
    }

    public void AddXp(int addXp)
    {
        // The stored xp rises immediately, while the displayed xp only catches up through the
        // tween.
        ConfigManager.user.xp += addXp;
        addXpText.gameObject.SetActive(true);
        addXpText.text = "+Exp " + addXp;
        addXpText.color = new Color(addXpText.color.r, addXpText.color.g, addXpText.color.b, 1);
        // Half a second per xp point, capped at 3 seconds: 4 xp takes 2 s, and 10 xp takes 3 s.
        float t = addXp * 0.5f > 3 ? 3 : addXp * 0.5f;
        // The target is the current displayed xp plus the gain. Each tween step goes through
        // SetXP, so the level label and slider range change whenever a threshold is crossed.
        DOTween.To(() => GetXp(), r => SetXP(r), xp + addXp, t).SetDelay(1);
        StartCoroutine(UplevelMessage(t));
    }

    /// <summary>
    /// Waits the tween's 1s delay plus its length, so the level checked here is the final level.
    /// </summary>
    IEnumerator UplevelMessage(float time)
    {
        yield return new WaitForSeconds(time + 1);
        // ConfigManager.user.level is written only when the level rose during the tween.
        if (lastLevel < level)
        {
            GameObject Uplevel = Instantiate(Resources.Load("Perfabs/UIPerfabs/UpLevel"), GameObject.Find("Canvas").transform) as GameObject;
            Uplevel.transform.localPosition = Vector3.zero;
            Uplevel.transform.localScale = Vector3.one;
            Uplevel.transform.GetChild(0).GetComponent<UpLevelMessage>().InitMessage(lastLevel, level, string.Empty, string.Empty);
            ConfigManager.user.level = level;
        }
    }

    public int LevelToXp(int level)
    {
        // Level 1 starts at 0 xp instead of the curve value.
        if (level == 1)
            return 0;
        return Mathf.FloorToInt(1.1f * Mathf.Pow(level, 2.8f));
    }

    public int XpToLevel(int xp)
    {
        // Floors the curve's inverse; a result of 0 for very small xp is raised to level 1.
        int level = Mathf.FloorToInt(Mathf.Pow(xp / 1.1f, 1 / 2.8f));
        return level == 0 ? 1 : level;
    }
}
