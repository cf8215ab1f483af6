/*
 * Shows a bar for one building in Moba mode, coloured by team and capped with a tower icon. In
 * every other mode the object disables itself in Awake. SetBuilding swaps the sprites only when
 * the building changes. SetPersent moves the fill and the end cap, and SetStatus shows or hides
 * the bar's first child.
 */
using DG.Tweening;
using UnityEngine;
using Animator = UnityEngine.Animator;

public class BuildingBarController : MonoBehaviour
{
    [SerializeField]
    private Sprite redLeftSprite, redMidSprite;

    [SerializeField]
    private Sprite buleLeftSprite, buleMidSprite;

    [SerializeField]
    private Sprite redDefenseTower, buleDefenseTower;

    [SerializeField]
    private Sprite redSoulTower, buleSoulTower;

    [SerializeField]
    private UnityEngine.UI.Image leftBar, midBar, rightBar;

    private Building building;

    private float lengh;
    private float offset;

    void Awake()
    {
        if(ConfigManager.gameMode == GameMode.Moba)
        {
            // lengh is the width of the right bar's parent, which SetPersent uses to place the end
            // cap; it is only set in Moba mode.
            lengh = rightBar.transform.parent.GetComponent<RectTransform>().sizeDelta.x;
            SetStatus(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    public void SetPersent(float persent)
    {
        midBar.fillAmount = persent;
        // The cap is placed relative to its parent's origin: with a width of 200 and persent 0.75
        // it lands at x = 200 × 0.25 = 50, at 0 it sits at -100, and at 1 at +100.
        rightBar.transform.localPosition = new Vector3(lengh * (persent - 0.5f), 0, 0);
    }
    public void SetStatus(bool status)
    {
        transform.GetChild(0).gameObject.SetActive(status);
    }

    public void SetBuilding(Building build)
    {
        // Passing the same building again returns early, so the sprites are not reassigned on
        // every call.
        if (building == build)
        {
            return;
        }
        else
        {
            building = build;
            // Team id 1 gets the red sprites and any other team id gets the blue ones; the end cap
            // depends on whether the building is a defense tower.
            if (building.TeamManager.teamId == 1)
            {
                leftBar.sprite = redLeftSprite;
                midBar.sprite = redMidSprite;

                if (building.BuildingType == BuildingType.defenseTower)
                    rightBar.sprite = redDefenseTower;
                else
                    rightBar.sprite = redSoulTower;
            }
            else
            {
                leftBar.sprite = buleLeftSprite;
                midBar.sprite = buleMidSprite;

                if (building.BuildingType == BuildingType.defenseTower)
                    rightBar.sprite = buleDefenseTower;
                else
                    rightBar.sprite = buleSoulTower;
            }
        }
    }
}
