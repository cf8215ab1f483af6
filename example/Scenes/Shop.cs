// Scene "Shop" (the hero shop, opened by the home screen's summon button): "MainCanvas" with the shop panel and the
// skill video player, "ShopwormController" with the preview worm's "WormLayer", "Main Camera" and "SkinManager".
// The same shop is the prefab Perfabs/UIPerfabs/ShopPanel that the worm farm's add button opens; the scene takes
// the prefab's parts as its roots and wires its back button. The preview worm's prefabs are the match's (Game.cs).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void RegisterShop()
        {
            Engine.RegisterScene("Shop", Shop);
            Engine.RegisterPrefab("Perfabs/UIPerfabs/ShopPanel", ShopUi);
            Engine.RegisterPrefab("Perfabs/UIPerfabs/RolesListItem", g => { ListItem(g); g.AddComponent<RolesListItem>(); });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/skin_item", ListItem);
            // The guide's help pages on the first visit: back, next, and the picture that shows the page.
            Engine.RegisterPrefab("Perfabs/UIPerfabs/SummonPanel", g =>
            {
                var pages = Blanks("summon_step", 3).ToList();
                var img = Add<Image>(g, "img");
                img.sprite = pages[0];
                Wire(g.AddComponent<SummonPanel>(), "lastStep", Btn(g, "lastStep"), "nextStep", Btn(g, "nextStep"), "img", img, "stepImage", pages);
            });
        }

        static void Shop()
        {
            MainCamera().AddComponent<View>();
            SkinColours();
            var ui = (GameObject)Object.Instantiate(Resources.Load("Perfabs/UIPerfabs/ShopPanel"));
            foreach (Transform part in ui.transform) part.SetParent(null, false);
            Object.Destroy(ui);
            // Here the back button is "Return" (the guide masks it by that name) and leaves through ReturnButtonAction.
            var back = GameObject.Find("shop_btn_back");
            back.name = "Return";
            back.GetComponent<Button>().onClick.AddPersistentListener(GameObject.Find("ShopPanel").GetComponent<ShopPanel>(), "ReturnButtonAction");
        }

        /// <summary>The shop: its canvas with the panel and the video player, the preview's controller and worm layer. The
        /// panels that the guide masks have an Image; the farm's copy keeps its back button unwired (PanelConfig wires it).</summary>
        static void ShopUi(GameObject root)
        {
            var canvas = Obj(root, "MainCanvas");
            canvas.AddComponent<Canvas>();
            var sp = Obj(canvas, "ShopPanel").AddComponent<ShopPanel>();
            var panel = sp.gameObject;
            sp.btnBack = Btn(panel, "shop_btn_back").gameObject;
            sp.infoPanel = Add<Image>(panel, "WormInfoPanel").transform;
            Btn(sp.infoPanel.gameObject, "Detail", sp, "WormDetailClick");
            sp.propertyPanel = Add<Image>(panel, "PropertyPanel").transform;
            sp.changeClothesPanel = Btn(panel, "ChangeClothes", sp, "AttackButtonAction").transform;
            Add<Image>(sp.changeClothesPanel.gameObject, "Icon"); Add<Image>(sp.changeClothesPanel.gameObject, "Label");
            sp.upgradePanel = Add<Image>(panel, "UpgradePanel").transform;
            Btn(sp.upgradePanel.gameObject, "Upgrade");
            Btn(sp.upgradePanel.gameObject, "BuySuiPian", sp, "GetSuiPian");
            sp.scrollPanel = Obj(panel, "ScrollPanel").transform;
            sp.scroll = sp.scrollPanel.gameObject.AddComponent<ScrollRect>();
            sp.scroll.content = (RectTransform)Obj(sp.scrollPanel.gameObject, "Content").transform;
            sp.skillPanel = Add<Image>(panel, "SkillPanel").transform;
            sp.changePanel = Obj(panel, "ChangePanel");
            sp.skinScroll = Obj(sp.changePanel, "SkinScroll");
            sp.skinContent = Obj(sp.skinScroll, "Content");
            sp.skinContent.AddComponent<GridLayoutGroup>();
            sp.skinInfoPanel = Obj(sp.changePanel, "SkinInfo");
            sp.chooseSkin = Btn(sp.skinInfoPanel, "ChangeBtn", sp, "ChooseSkinBtn");
            sp.stars = Enumerable.Range(1, 5).Select(i => Resources.Load<Sprite>("shop/star" + i)).ToArray();
            var pay = Obj(panel, "PayTypePanel", false);
            Btn(pay, "Crystal", sp, "CrystalPayButtonAction"); Btn(pay, "Candy", sp, "CandyPayButtonAction"); Btn(pay, "Close", sp, "DisappearPayTypePanelAction");

            // The worm detail: tabs on the left, their pages on the right; both unfold (scale y) when opened.
            var nsp = Obj(panel, "NewSkillPanel").AddComponent<NewSkillPanel>();
            sp.newSkillPanel = nsp.gameObject;
            nsp.leftNavPanel = Obj(sp.newSkillPanel, "Nav");
            nsp.rightContentPanel = Obj(sp.newSkillPanel, "Content");
            nsp.leftNavPanel.transform.localScale = nsp.rightContentPanel.transform.localScale = new Vector3(1, 0, 1);
            Btn(nsp.leftNavPanel, "HeroDes", nsp, "HeroDesClick"); Btn(nsp.leftNavPanel, "SkillDes", nsp, "SkillDesClick"); Btn(nsp.leftNavPanel, "BattleMatch", nsp, "BattleMatchClick");
            nsp.heroPanel = Obj(nsp.rightContentPanel, "Hero");
            nsp.propertyImg = Add<Image>(nsp.heroPanel, "PropertyImg");
            nsp.skillPanel = Obj(nsp.rightContentPanel, "Skill", false);
            nsp.battleMatchPanel = Obj(nsp.rightContentPanel, "BattleMatch", false);

            // The skill video (MediaPlayerCtrl) over the whole canvas.
            var movie = canvas.AddComponent<PlayerMovie>();
            movie.videoLayout = Obj(canvas, "VideoLayout", false);
            movie.scrMedia = movie.videoLayout.AddComponent<MediaPlayerCtrl>();
            movie.maskBlack = Obj(canvas, "MaskBlack", false);
            movie.againBtn = Btn(canvas, "Again").gameObject;
            movie.closeBtn = Btn(canvas, "Close").gameObject;
            movie.againBtn.SetActive(false); movie.closeBtn.SetActive(false);

            Obj(root, "ShopwormController").AddComponent<ShopWormController>();
            Add<WormManager>(Obj(root, "WormLayer"), "WormManager");
        }

        /// <summary>A list item of the shop (worm type or skin): a button with an "Image" frame holding the icon.</summary>
        static void ListItem(GameObject g)
        {
            g.AddComponent<Image>(); g.AddComponent<Button>();
            Add<Image>(Obj(g, "Image"), "Icon");
        }

    }
}
