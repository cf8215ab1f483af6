/*
 * Handles a click on a worm's avatar. It finds this object's index in the panel's worm list,
 * points the camera controller at that worm and shows its name. It then fills the four status bars
 * and texts, rotates the status point back to zero and zooms the orthographic camera to 187.5 over
 * one second. Each bar shows the worm's stat divided by the same stat at Hp 2000 with
 * ConfigManager's maximum coefficients.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class IconBtnClick : MonoBehaviour
{
 
    Button iconBtn;
    WormFarmController controller;
    PanelConfig panel;
    StatusController status;
    float targetCameraSize;
    // Use this for initialization
    void Start()
    {
        // Divided by 4 on each click, so the zoom always targets 187.5.
        targetCameraSize = 750;
        controller = GameObject.Find("MainController").GetComponent<WormFarmController>();
        panel = transform.parent.GetComponent<PanelConfig>();
        status = GameObject.Find("statusRotationPoint").GetComponent<StatusController>();
        iconBtn = transform.FindChild("AvatarImage").GetComponent<Button>();
        iconBtn.onClick.AddListener(Onclick);

    }
    void Onclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // The worm index is this object's position in wormMemberObject. A click on an object that
        // isn't in the list does nothing.
        for (int i = 0; i < panel.wormMemberObject.Length; i++)
        {
            if (panel.wormMemberObject[i] == gameObject)
            {
                controller.cameraWormNum = i;
                status.nickName.text = panel.wormMember[i].name_zh;
                wormInit(i);
                iTween.RotateTo(GameObject.Find("statusRotationPoint"), new Vector3(0, 0, 0), 1);
               DOTween.To(()=> Camera.main.orthographicSize, r => Camera.main.orthographicSize = r, targetCameraSize/4, 1);
                break;
            }
        }
    }

    void wormInit(int i)
    {
        // If the worm isn't registered in ObjectManager<Worm> yet, the bars and texts keep their
        // old values.
        if (!ObjectManager<Worm>.dict.ContainsKey((uint)controller.myworm[i].id))
        {
            return;
        }
        Worm worm = ObjectManager<Worm>.dict[(uint)controller.myworm[i].id];
        // This reference Hp gives the 100% mark, so a worm above Hp 2000 or with larger
        // coefficients fills a bar past 1.
        int currMaxHp = 2000;

        float collisionMax = CollisionCalculate(currMaxHp, ConfigManager.r_collisionMax);
        float magnetMax = MagnetCalculate(currMaxHp, ConfigManager.r_magnetMax, ConfigManager.r_collisionMax);
        float speedMax = SpeedCalculate(currMaxHp, ConfigManager.r_speedMax);
        float lengthMax = LengthCalculate(currMaxHp, ConfigManager.r_lengthMax, ConfigManager.r_collisionMax);
        Debug.Log("collisionMax" + collisionMax + "magnetMax" + magnetMax + "speedMax" + speedMax + "lengthMax" + lengthMax);
        float speedValue = SpeedCalculate((int)worm.Hp, worm.rSpeed);
        // The bar order is fixed: 0 is speed, 1 is magnet, 2 is length and 3 is collision. The
        // texts below use the same order.
        status.loadProgress[0].ProgressValue = speedValue / speedMax;
        float magnetValue = MagnetCalculate((int)worm.Hp, worm.rMagnet, worm.rCollision);
        status.loadProgress[1].ProgressValue = magnetValue / magnetMax;
        float lengthValue = LengthCalculate((int)worm.Hp, worm.rLength, worm.rCollision);
        status.loadProgress[2].ProgressValue = lengthValue / lengthMax;
        float collisionValue = CollisionCalculate((int)worm.Hp, worm.rCollision);
        status.loadProgress[3].ProgressValue = collisionValue / collisionMax;


        status.property[0].text = Mathf.RoundToInt(speedValue).ToString();
        status.property[1].text = Mathf.RoundToInt(magnetValue).ToString();
        status.property[2].text = Mathf.RoundToInt(lengthValue).ToString();
        status.property[3].text = Mathf.RoundToInt(collisionValue).ToString();

    }

    /// <summary>  //长度计算      已改
    /// 根据虫子的HP(重量)和炫彩等级 计算出虫子的长度 和身体节点之间的间距
    /// </summary>
    private float LengthCalculate(int hp, float r_length, float r_collision)
    {
        //根据虫子重量计算长度
        double sectionVal = Math.Round(Math.Pow(hp, ConfigManager.NodesR1)) + 5;
        // Above NodesR2, the section count is compressed by raising its ratio to NodesR2 to the
        // power NodesR3.
        if (sectionVal > ConfigManager.NodesR2)
        {
            sectionVal = Math.Round(Math.Pow(sectionVal / ConfigManager.NodesR2, ConfigManager.NodesR3) * ConfigManager.NodesR2);//计算的结果
        }
        // The product is truncated to a whole number of nodes, with at least 10.
        ushort sectionNodeNum = (ushort)(sectionVal * r_length);
        if (sectionNodeNum < 10)
        {
            sectionNodeNum = 10;
        }//最少10节
        //计算虫子的宽度
        float width = r_collision * (float)Math.Round(Math.Pow((hp + ConfigManager.WidthR1), ConfigManager.WidthR2), 2);
        //节间距
        float nodegap = width * ConfigManager.NodegapR;
        // The length is the gaps between nodes plus one body width. For example, 10 nodes, width 2
        // and NodegapR 0.5 give 1 * 9 + 2 = 11.
        return nodegap * (sectionNodeNum - 1) + width;

    }
    /// <summary>   //碰撞计算 已改
    /// 根据虫子HP(重量)和炫彩等级计算碰撞值
    /// </summary>
    private float CollisionCalculate(int hp, float r_collision)
    {
        // This uses the same width formula as LengthCalculate.
        float collisionValue = r_collision * (float)Math.Round(Math.Pow((hp + ConfigManager.WidthR1), ConfigManager.WidthR2), 2);
        return collisionValue;
    }

    /// <summary>   //磁力计算 已改
    /// 根据虫子HP(重量)和炫彩等级计算磁力值 磁力值=碰撞值*磁力系数
    /// </summary> 
    private float MagnetCalculate(int hp, float r_magnet, float r_collision)
    {
        float collisionValue = r_collision * (float)Math.Round(Math.Pow((hp + ConfigManager.WidthR1), ConfigManager.WidthR2), 2);
        float magnetValue = collisionValue * r_magnet;
        return magnetValue;
    }

    /// <summary>  //速度计算 已改
    /// 根据虫子HP(重量)和炫彩等级计算速度
    /// </summary>
    private float SpeedCalculate(int hp, float r_speed)
    {

        // Speed rises from SpeedBase toward SpeedMax as the size term approaches its value at Hp
        // 20000. The result is truncated to ushort before it is multiplied by r_speed.
        float speedValue = (ushort)(ConfigManager.SpeedBase + (ConfigManager.SpeedMax - ConfigManager.SpeedBase) * (float)Math.Round(Math.Pow((hp + ConfigManager.WidthR1), ConfigManager.WidthR2), 2) / (float)Math.Round(Math.Pow((20000 + ConfigManager.WidthR1), ConfigManager.WidthR2), 2)) * r_speed;
        return speedValue;
    }
}
