// Scene "ready" (also loaded as "Ready"): the home screen. "MainCanvas" holds "IndexPanel" (NewIndexManager,
// ToolButtonAction; the header, the toolbar and "BackgroundLayer" with GameTypeButtonAction) and the panels that the
// toolbar opens by name; and the prefabs whose content those panels rely on (list items read by child index, items
// whose components hold wiring).
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The prefab builders are registered here, together with the scene name, not each time
        /// Ready builds the scene.
        /// </summary>
        static partial void RegisterReady()
        {
            Engine.RegisterScene("ready", Ready);
            Prefabs();
        }
        /// <summary>Room and matchmaking objects of this scene (Rooms.cs).</summary>
        static partial void ReadyRooms(GameObject canvas, GameObject indexPanel);

        /// <summary>
        /// Builds the home scene top to bottom: camera, canvas, IndexPanel with header and toolbar,
        /// the hidden panels, and lastly the room objects. The order matters: a component must
        /// exist before a Btn call can name it as target.
        /// </summary>
        static void Ready()
        {
            MainCamera();
            var canvas = UiRoot("MainCanvas");
            // Utils and a disabled DrawTest are placed on the canvas itself.
            canvas.AddComponent<Utils>();
            canvas.AddComponent<DrawTest>().enabled = false;

            // ---- IndexPanel: background buildings, header and toolbar ----
            var index = Obj(canvas, "IndexPanel");
            // ToolButtonAction and NewIndexManager are added before any button, because the Btn
            // calls and header fields below target or fill them.
            var tool = index.AddComponent<ToolButtonAction>();
            var home = index.AddComponent<NewIndexManager>();
            var layer = Obj(index, "BackgroundLayer");
            // GameTypeButtonAction lives on BackgroundLayer and serves the Standalone, Timing and
            // FightHelp buttons, plus the FightHelp panel's Close button.
            var game = layer.AddComponent<GameTypeButtonAction>();
            var bg1 = Pic(layer, "Background_1");
            // FingerEvent sits on Background_1, the page holding most toolbar buttons.
            bg1.AddComponent<FingerEvent>();
            // The backdrop's life: the worm peeking from its burrow (its eye the first child), four fogs, the tower lights,
            // the sliding worm, and the effect shown on the second page.
            var burrow = Pic(bg1, "burrow");
            // eyeTra below receives the burrow's transform, whose only child is this worm. The
            // worm is also passed on its own as "worm".
            var peek = Pic(burrow, "worm");
            Pic(peek, "eye");
            // The four fog images are children of fogPoint, not of Background_1 directly.
            var fogs = Obj(bg1, "fogPoint");
            // The arguments after the component pair a field name with its value.
            // Enumerable.Range(1, 4) yields 1 to 4, giving fog1 to fog4 in order. Range(1, 3)
            // gives TowerLight1 to TowerLight3.
            Wire(bg1.AddComponent<SetEffectActive>(), "eyeTra", burrow.transform, "fogs", Enumerable.Range(1, 4).Select(i => Pic(fogs, "fog" + i)).ToArray(),
                "towerLights", Enumerable.Range(1, 3).Select(i => Pic(bg1, "TowerLight" + i)).ToArray(), "UIworm", Pic(bg1, "UIWorm"),
                "effect", Add<ParticleSystem>(bg1, "Effect").gameObject, "worm", peek);
            Btn(bg1, "Standalone", game, "StandaloneGameButtonAction");
            var summon = Btn(bg1, "Summon", tool, "SummonButtonAction").gameObject;
            // Each of "Image (1)" to "Image (4)" under Summon gets its own child named "Image".
            for (int i = 1; i <= 4; i++) Pic(Pic(summon, "Image (" + i + ")"), "Image");
            Btn(bg1, "Rank", tool, "RankListButtonAction");
            var mail = Btn(bg1, "Mail", tool, "MailButtonAction").gameObject;
            Pic(mail, "Normal");
            // The mail "New" badge starts hidden. NewIndexManager keeps its Image in email_tip.
            home.email_tip = Pic(mail, "New", false).GetComponent<Image>();
            Btn(bg1, "backpage_btn", tool, "BackpackButtonAction");
            Btn(bg1, "Shop", tool, "ShopButtonAction");
            // The method name "ChouiJiang" is passed as it stands.
            Btn(bg1, "Choujiang", tool, "ChouiJiang");
            Btn(bg1, "Attack", tool, "AttackButtonAction");
            Btn(bg1, "Back", tool, "BackButtonAction");
            var bg2 = Pic(layer, "Background_2");
            // Online, Moba and Challenge get no listener here. ReadyRooms later receives the
            // canvas and index panel.
            Btn(bg2, "Online"); Btn(bg2, "Moba"); Btn(bg2, "Challenge");
            Btn(bg2, "Timing", game, "AppearSJReadyPanel");
            Btn(bg2, "FightHelp", game, "OpenFightHelp");
            // The far layer's seven clouds drift right from point1 to point2, again and again.
            var bg3 = Pic(layer, "Background_3");
            // point1 and point2 sit 1334 units apart at the same height, x = -667 and x = 667,
            // bounding the clouds' path.
            Obj(bg3, "point1").transform.localPosition = new Vector3(-667, 250);
            Obj(bg3, "point2").transform.localPosition = new Vector3(667, 250);
            // Clouds start at x = 190 * i - 760. For example, cloud1 is at -570, cloud4 at 0 and
            // cloud7 at 570, all between point1 and point2.
            for (int i = 1; i <= 7; i++) Pic(bg3, "cloud" + i).AddComponent<MoveCloud>().transform.localPosition = new Vector3(190 * i - 760, 250);
            Pic(layer, "Background_4");

            // The User button is created without a listener. UserInfoButtonAction is then added to
            // the button's own object and wired, since the target only exists after the button
            // does.
            var user = Btn(index, "User").gameObject;
            var info = user.AddComponent<UserInfoButtonAction>();
            user.GetComponent<Button>().onClick.AddPersistentListener(info, "UserAvatarButtonAction");
            home.indexAvatar = Pic(Pic(user, "Avatar"), "Image").GetComponent<Image>();
            // Nickname and Grade get an Outline and are stored as indexName and indexLevel.
            home.indexName = Label(user, "Nickname"); home.indexName.gameObject.AddComponent<Outline>();
            home.indexLevel = Label(user, "Grade"); home.indexLevel.gameObject.AddComponent<Outline>();
            Pic(user, "invite_tips");
            // "About" sits on Background_1 but targets the UserInfoButtonAction on User, so it
            // must come after User is built.
            var task = Btn(bg1, "About", info, "TaskButtonAction").gameObject;
            home.task_tip = Pic(task, "task_tip", false).GetComponent<Image>();
            Btn(index, "SystemConfig", tool, "SystemConfigButtonAction");
            // The notice tip is a hidden child of the notice button. Only its Image is kept in
            // notice_tip.
            home.notice_tip = Pic(Btn(index, "notice", tool, "NoticeButtonAction").gameObject, "notice_tips", false).GetComponent<Image>();
            Btn(index, "signin", tool, "SignInButtonAction");
            Btn(index, "feedback", tool, "SupportButtonAction");
            // Candy and Crystal both target the UserInfoButtonAction. Their number labels go into
            // sweet_text and diamond_text.
            var candy = Btn(index, "Candy", info, "UserCandyButtonAction").gameObject;
            Pic(candy, "Image");
            home.sweet_text = Label(candy, "CandyNum");
            Label(Pic(candy, "DayCandyLimit"), "Text");
            home.btn_diamond = Btn(index, "Crystal", info, "UserCrystalButtonAction");
            Pic(home.btn_diamond.gameObject, "Image");
            home.diamond_text = Label(home.btn_diamond.gameObject, "CrystalNum");
            Obj(canvas, "HideClick");

            // ---- the panels the toolbar opens (hidden until then) ----
            Notice(canvas); SignIn(canvas); Email(canvas); Task(canvas); Person(canvas); Rank(canvas);
            Backpack(canvas); ChouJiang(canvas); Goods(canvas); Settings(canvas, tool); Service(canvas);
            Support(canvas); RealNamePanel(canvas); BuyCrystal(canvas); SJReady(canvas);
            var help = Obj(canvas, "FightHelp", false);
            // FightHelp's Close targets the same GameTypeButtonAction that opens it from
            // Background_2.
            Btn(help, "Close", game, "CloseFightHelp");
            // Room objects come last, once the canvas and IndexPanel are complete.
            ReadyRooms(canvas, index);
        }

        /// <summary>
        /// Two views share one hidden panel: the notice list with its detail text, and the activity
        /// pages, which start hidden. The isHaveNewNotice badge also starts hidden.
        /// </summary>
        static void Notice(GameObject canvas)
        {
            var p = Obj(canvas, "NoticePanel", false);
            var m = p.AddComponent<NoticeManager>();
            m.close = Btn(p, "Close", m, "Close");
            var notice = Obj(p, "notice");
            m.noticeObject = notice;
            m.scrollRect = Obj(notice, "ScrollRect");
            m.content = List(m.scrollRect, "Content");
            m.notice_content = Obj(notice, "NoticeContent");
            Label(m.notice_content, "title"); Label(m.notice_content, "content");
            var activity = Obj(p, "game_activity", false);
            m.activityObject = activity;
            // img is a Button with no listener; only its Image is stored on the manager.
            var img = Btn(activity, "img");
            m.img = img.GetComponent<Image>();
            m.last = Btn(activity, "Last", m, "LastImg");
            m.next = Btn(activity, "Next", m, "NextImg");
            m.page = Label(activity, "page");
            m.isHaveNewNotice = Pic(p, "isHaveNewNotice", false);
            Btn(p, "NoticeTab", m, "BtnNotice"); Btn(p, "ActivityTab", m, "BtnActivity");
        }

        /// <summary>
        /// The sign button's "Text" label is its child, reached only through the hierarchy.
        /// </summary>
        static void SignIn(GameObject canvas)
        {
            var p = Obj(canvas, "SignInPanel", false);
            var m = p.AddComponent<SignManager>();
            m.scrollRect = Obj(p, "ScrollRect");
            m.content = List(m.scrollRect, "Content");
            m.btn_sign = Btn(p, "btn_sign", m, "SignIn");
            Label(m.btn_sign.gameObject, "Text");
        }

        static void Email(GameObject canvas)
        {
            var p = Obj(canvas, "EmailPanel", false);
            var m = p.AddComponent<EmailManager>();
            // Here the ScrollRect is a real component, and its content is pointed at the grid. The
            // RectTransform cast throws InvalidCastException if that object carries a plain
            // Transform.
            var scroll = Add<ScrollRect>(p, "ScrollRect");
            m.scrollRect = scroll.gameObject;
            m.content = List(m.scrollRect, "Content");
            scroll.content = (RectTransform)m.content.transform;
            m.title = Label(p, "title"); m.sender = Label(p, "sender"); m.send_text = Label(p, "send_text");
            m.reward = Obj(p, "reward");
            m.candy = Obj(m.reward, "candy"); m.sweet_nums = Label(m.candy, "nums");
            m.crystal = Obj(m.reward, "crystal"); m.diamond_nums = Label(m.crystal, "nums");
            // Accept and delete are stored without listeners. The tip image starts hidden.
            m.btn_accept = Btn(p, "btn_accept"); m.btn_delete = Btn(p, "btn_delete");
            m.tipText = Pic(p, "tipText", false).GetComponent<Image>();
            Btn(p, "Close", m, "CloseMailAction");
        }

        /// <summary>
        /// Two lists, each under its own ScrollRect with a child named "Content". The DayTab and
        /// AllTab buttons get no listener here.
        /// </summary>
        static void Task(GameObject canvas)
        {
            var p = Obj(canvas, "TaskPanel", false);
            var m = p.AddComponent<TaskManager>();
            m.scrollRect = Obj(p, "ScrollRect"); m.content = List(m.scrollRect, "Content");
            m.scrollRect2 = Obj(p, "ScrollRect2"); m.content2 = List(m.scrollRect2, "Content");
            m.btn1 = Btn(p, "DayTab"); m.btn2 = Btn(p, "AllTab");
            m.btn_close = Btn(p, "Close", m, "CloseButtonAction");
            m.achievementBack = Obj(p, "achievementBack", false);
            // The achievement button is created and then hidden with SetActive(false); only
            // achievementBack is created inactive.
            m.achievement = Btn(p, "achievement").gameObject;
            m.achievement.SetActive(false);
        }

        /// <summary>
        /// PersonPanel holds the info panel, ChangeNamePanel (created active), and the hidden
        /// ChangeAvatarPanel and VisitorPanel.
        /// </summary>
        static void Person(GameObject canvas)
        {
            var p = Obj(canvas, "PersonPanel", false);
            var m = p.AddComponent<PersonManager>();
            var info = Obj(p, "Panel");
            m.informationPanel = info;
            m.user_header = Pic(info, "user_header").GetComponent<Image>();
            m.user_name = Label(info, "user_name"); m.user_level = Label(info, "user_level");
            m.progress_bar = Bar(info, "progress_bar");
            m.person_level_text = Label(info, "person_level_text");
            m.worm_nums = Label(info, "worm_nums"); m.endless_score = Label(info, "endless_score"); m.endless_skill = Label(info, "endless_skill");
            m.sweet_score = Label(info, "sweet_score"); m.sweet_ranking = Label(info, "sweet_ranking");
            m.invite_tips = Pic(info, "invite_tips").GetComponent<Image>();
            m.btn_change_name = Btn(info, "btn_change_name"); m.btn_change_avatar = Btn(info, "btn_change_avatar");
            Btn(info, "btn_visitor", m, "BtnVisitorCode");
            Btn(info, "Close", m, "CloseButtonAction");

            var change = Obj(p, "ChangeNamePanel");
            m.changePanel = change;
            // edit_name is the input field, and textName is that same field's textComponent, not a
            // separate label.
            m.edit_name = Field(change, "edit_name", m, "GetInpupFieldText");
            m.textName = m.edit_name.textComponent;
            m.btn_cancle = Btn(change, "btn_cancle"); m.btn_confirm = Btn(change, "btn_confirm");

            var avatar = Obj(p, "ChangeAvatarPanel", false);
            // The avatar panel has its own ChangerAvatarPanel, with a real ScrollRect whose
            // content is set the same way as the email list.
            var a = avatar.AddComponent<ChangerAvatarPanel>();
            a.scroll = Add<ScrollRect>(avatar, "ScrollRect");
            a.content = List(a.scroll.gameObject, "Content");
            a.scroll.content = (RectTransform)a.content.transform;
            Btn(avatar, "ModifyButton", a, "ConfirmModifyAvatar");
            Btn(avatar, "Close", a, "CloseModifyAvatarPanelAction");

            var visitor = Obj(p, "VisitorPanel", false);
            m.visitorPanel = visitor;
            var v = visitor.AddComponent<VisitorCode>();
            v.btn1 = Btn(visitor, "InputTab", v, "InputVisitorCode"); v.btn2 = Btn(visitor, "MyTab", v, "MyVisitorCode");
            v.view1 = Obj(visitor, "view1"); v.view2 = Obj(visitor, "view2", false);
            // inviteView is the same object as view1, not a separate child.
            v.inviteView = v.view1;
            v.inviteView2 = Obj(v.view1, "inviteView2");
            Field(v.inviteView2, "Code", v, "InputCode");
            Btn(v.inviteView2, "Submit", v, "SubmitCode");
            // alreadyView starts hidden beside inviteView2 inside view1.
            v.alreadyView = Obj(v.view1, "alreadyView", false);
            v.invitee_bonus = Label(v.view1, "invitee_bonus");
            v.myCode = Label(v.view2, "myCode"); v.inviteCount = Label(v.view2, "inviteCount");
            v.invite_limit = Label(v.view2, "invite_limit"); v.invite_bonus = Label(v.view2, "invite_bonus");
            Btn(v.view2, "Share", v, "CopyCode");
            Btn(visitor, "Close", v, "Close");
        }

        static void Rank(GameObject canvas)
        {
            var p = Obj(canvas, "RankPanel", false);
            var m = p.AddComponent<NewRankManager>();
            m.scrollRect = Obj(p, "ScrollRect");
            m.content = List(m.scrollRect, "Content");
            // The rank tabs are stored as GameObjects, while Back is stored as its Button.
            m.week_btn = Btn(p, "Week", m, "WeekRank").gameObject; m.month_btn = Btn(p, "Month", m, "MonthRank").gameObject;
            m.normal_btn = Btn(p, "Normal", m, "NormalGame").gameObject; m.ta_btn = Btn(p, "TA", m, "TaGame").gameObject;
            m.moba_btn = Btn(p, "Moba", m, "MobaGame").gameObject;
            m.btn_back = Btn(p, "Back", m, "CloseRank");
        }

        static void Backpack(GameObject canvas)
        {
            var p = Obj(canvas, "Backpack", false);
            var m = p.AddComponent<BackpageManager>();
            m.scrollRect = Obj(p, "ScrollRect");
            m.content = List(m.scrollRect, "Content");
            // nullImg starts hidden.
            m.nullImg = Pic(p, "nullImg", false);
            Btn(p, "Close", m, "ClosePanel");
        }

        static void ChouJiang(GameObject canvas)
        {
            var p = Obj(canvas, "ChouJiang", false);
            var m = p.AddComponent<Choujiang>();
            // ShowGoods is hidden after creation. Its one-item and ten-item panels are created
            // hidden inside it, and only the ten-item panel has a list.
            m.ShowGoods = Btn(p, "ShowGoods").gameObject; m.ShowGoods.SetActive(false);
            m.OneGoodsPanel = Obj(m.ShowGoods, "OneGoodsPanel", false);
            m.TenGoodsPanel = Obj(m.ShowGoods, "TenGoodsPanel", false);
            m.scrollRect = Obj(m.TenGoodsPanel, "ScrollRect");
            m.content = List(m.scrollRect, "Content");
            m.candyOneText = Label(Btn(p, "CandyOne", m, "CandyOne").gameObject, "Text");
            m.candyTenText = Label(Btn(p, "CandyTen", m, "CandyTen").gameObject, "Text");
            m.diamondOneText = Label(Btn(p, "DiamondOne", m, "DiamondOne").gameObject, "Text");
            m.diamondTenText = Label(Btn(p, "DiamondTen", m, "DiamondTen").gameObject, "Text");
            m.candyIcon = Pic(p, "candyIcon"); m.candyText = Label(m.candyIcon, "Text");
            m.diamondIcon = Pic(p, "diamondIcon"); m.diamondText = Label(m.diamondIcon, "Text");
            m.starsIcon = new System.Collections.Generic.List<Sprite>();
            // The list index is the star count minus one; for example, index 0 holds "shop/star1".
            // Resources.Load returns null for a missing sprite, and that null is still added.
            for (int i = 1; i <= 5; i++) m.starsIcon.Add(Resources.Load<Sprite>("shop/star" + i));
            m.chouJiangRule = Obj(p, "Rule", false);
            // closeRule lives inside the hidden Rule panel, while openRule sits on the panel
            // itself.
            m.closeRule = Btn(m.chouJiangRule, "Close"); m.openRule = Btn(p, "OpenRule");
            Btn(p, "Back", m, "Back");
        }

        static void Goods(GameObject canvas)
        {
            var p = Obj(canvas, "GoodsPanel", false);
            var m = p.AddComponent<GoodManager>();
            // content and closeBtn are written through Set because the component keeps those
            // fields private.
            Set(m, "content", List(Obj(p, "ScrollRect"), "Content"));
            Set(m, "closeBtn", Btn(p, "Close"));
            m.tvLeftTime = Label(p, "tvLeftTime");
            m.btnRefresh = Btn(p, "Refresh", m, "RefreshGoods");
            m.refreshText = Label(m.btnRefresh.gameObject, "Text");
        }

        static void Settings(GameObject canvas, ToolButtonAction tool)
        {
            var p = Obj(canvas, "SystemConfigPanel", false);
            var m = p.AddComponent<SystemConfigPanel>();
            m.settingBtn = Btn(p, "SettingTab", m, "SettingClick").gameObject;
            m.moreBtn = Btn(p, "MoreTab", m, "MoreClick").gameObject;
            var set = Obj(p, "GameSetting");
            m.gameSettingPanel = set;
            var a = set.AddComponent<SystemConfigAction>();
            var rows = Obj(set, "Setting");
            // Each tuple names a row and its method. For example, the "Sound" row calls
            // TurnGameSoundOn. Every row gets Image, ON and OFF children in that order.
            foreach (var (name, method) in new[] { ("Sound", "TurnGameSoundOn"), ("Music", "TurnGameMusicOn"), ("Record", "TurnGameRecordOn"), ("Arrow", "TurnGameArrowOn") })
            {
                var row = Btn(rows, name, a, method).gameObject;
                Pic(row, "Image"); Pic(row, "ON"); Pic(row, "OFF");
            }
            Btn(set, "Close", a, "CloseButtonAction");
            var more = Obj(p, "More", false);
            m.morePanel = more;
            var buttons = Obj(more, "Buttons");
            // A second SystemConfigAction sits on Buttons, separate from the one on GameSetting;
            // each panel's buttons call their own instance.
            var b = buttons.AddComponent<SystemConfigAction>();
            Btn(buttons, "RealName", b, "RealNameAC"); Btn(buttons, "LogOut", b, "LogOut");
            Btn(buttons, "Invite", b, "InviteButtonAction"); Btn(buttons, "About", b, "AboutButtonAction");
            // Region and Feedback call the ToolButtonAction passed in, not this panel's
            // components.
            Btn(buttons, "Region", tool, "changeService"); Btn(buttons, "Feedback", tool, "SupportButtonAction");
            m.serviceText = Label(more, "serviceText"); m.servicePing = Label(more, "servicePing");
        }

        static void Service(GameObject canvas)
        {
            var p = Obj(canvas, "ChooseService", false);
            var m = p.AddComponent<ServiceManager>();
            m.scrollRect = Obj(p, "ScrollRect");
            m.content = List(m.scrollRect, "Content");
            // Auto, Confirm and Close call lower-case methods, passed as they stand.
            Btn(p, "Auto", m, "autoChoose"); Btn(p, "Confirm", m, "choose"); Btn(p, "Close", m, "close");
        }

        static void Support(GameObject canvas)
        {
            var p = Obj(canvas, "SupportPanel", false);
            var m = p.AddComponent<SupportAction>();
            // inputText is the field whose listener is SupportFieldEndChange.
            m.inputText = Field(p, "Input", m, "SupportFieldEndChange");
            Btn(p, "Submit", m, "SubmitButtonAction"); Btn(p, "Close", m, "CloseButtonAction");
        }

        static void RealNamePanel(GameObject canvas)
        {
            var p = Obj(canvas, "RealName", false);
            var m = p.AddComponent<RealName>();
            Field(p, "Name", m, "InputRealName"); Field(p, "IDCard", m, "InputIDCard");
            Btn(p, "Submit", m, "Submit"); Btn(p, "Cancle", m, "Cancle");
        }

        static void BuyCrystal(GameObject canvas)
        {
            // Named as the clone of a prefab, as the code finds it.
            var p = Obj(canvas, "BuyCrystalPanel(Clone)", false);
            var m = p.AddComponent<BuyCrystalPanel>();
            // The content lies two levels down: Scroll, then Viewport, then Content. The cast
            // needs a RectTransform there.
            m.scroll = Add<ScrollRect>(p, "Scroll");
            m.scroll.content = (RectTransform)Obj(Obj(m.scroll.gameObject, "Viewport"), "Content").transform;
            Btn(p, "Return", m, "ClosePanelAction");
            // Alert is created hidden, and no field refers to it.
            Obj(p, "Alert", false);
        }

        static void SJReady(GameObject canvas)
        {
            var p = Obj(canvas, "SJReadyPanel", false);
            var m = p.AddComponent<SJReadyPanel>();
            // rule is private on SJReadyPanel, hence Set.
            Set(m, "rule", Btn(p, "Rule"));
            m.candyNumText = Label(p, "candyNum"); m.crystalNumText = Label(p, "crystalNum");
            m.todayBonusPool = Label(p, "todayBonusPool");
            m.yesterView = Obj(p, "yesterView", false);
            // yesterView starts hidden; the avatar and the two labels inside it are stored
            // directly.
            m.avatar = Pic(m.yesterView, "avatar").GetComponent<Image>();
            m.nickName = Label(m.yesterView, "nickName"); m.candyAwardNum = Label(m.yesterView, "candyAwardNum");
            m.gamePrice = Label(p, "gamePrice");
            m.scrollRect = Obj(p, "ScrollRect");
            m.content = List(m.scrollRect, "Content");
            Btn(p, "StartGame", m, "StartGameAction"); Btn(p, "Close", m, "CloseButtonAction");
            m.staticImg = Obj(p, "staticImg");
        }

        /// <summary>Prefabs whose content the home panels rely on (children read by index, components with wiring).</summary>
        static void Prefabs()
        {
            // Each builder fills the root object passed in. Children are read by index, so this
            // order is fixed: "Image" at 0, "Image (1)" at 1, then title, from and date at 2 to 4.
            Engine.RegisterPrefab("Perfabs/UIPerfabs/email_item", g =>
            {
                g.AddComponent<Image>(); g.AddComponent<Button>();
                Pic(g, "Image"); Pic(g, "Image (1)"); Label(g, "title"); Label(g, "from"); Label(g, "date");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/ChangeAvatarItem", g =>
            {
                g.AddComponent<Image>(); g.AddComponent<Button>();
                // yellow_bg starts hidden and must stay the first child, ahead of "Image".
                Pic(g, "yellow_bg", false); Pic(g, "Image");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/rank_item", g =>
            {
                g.AddComponent<Image>();
                // rank_item's header image is nested under rank_header.
                Pic(Obj(g, "rank_header"), "Image");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/GoodItem", g =>
            {
                g.AddComponent<Image>();
                // ShardMessage's private shardBtn is the Button on the same root object; the
                // item's Image child starts hidden.
                Set(g.AddComponent<ShardMessage>(), "shardBtn", g.AddComponent<Button>());
                Pic(g, "Image", false);
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/shardPanel", g =>
            {
                var m = g.AddComponent<SetShardMessage>();
                // All six fields of SetShardMessage are private, so each goes through Set.
                Set(m, "closeBtn", Btn(g, "Close")); Set(m, "buyBtn", Btn(g, "Buy"));
                Set(m, "iconImage", Pic(g, "icon").GetComponent<Image>());
                Set(m, "titleText", Label(g, "title")); Set(m, "introduceText", Label(g, "introduce")); Set(m, "num", Label(g, "num"));
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/ExchangePanel", g =>
            {
                var m = g.AddComponent<ExchangeManager>();
                Set(m, "Notext", Label(g, "Notext")); Set(m, "closeBtn", Btn(g, "Close"));
                var ex = Btn(g, "Exchange");
                // exchangeText is the label inside the Exchange button, stored beside the button.
                Set(m, "exchangeBtn", ex); Set(m, "exchangeText", Label(ex.gameObject, "Text"));
                Set(m, "userNumText", Label(g, "userNum"));
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/BuyCrystalItem", g =>
            {
                Pic(g, "Image"); Label(g, "Text"); Label(Obj(g, "Crystal"), "Number");
                var buy = Btn(g, "Button").gameObject;
                // BuyCrystalButton is placed on the Button's own object and wired there, so each
                // item clone carries its own handler.
                buy.GetComponent<Button>().onClick.AddPersistentListener(buy.AddComponent<BuyCrystalButton>(), "BuyButtonAction");
            });
            // The pay chooser: the amount is its second child.
            Engine.RegisterPrefab("Perfabs/PayPanel", g =>
            {
                // bg must stay first to keep money in second place.
                Pic(g, "bg"); Label(g, "money");
                Btn(g, "wechatpay"); Btn(g, "alipay"); Btn(g, "googlepay"); Btn(g, "close_btn");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/AboutPanel", g =>
            {
                var m = g.AddComponent<AboutPanel>();
                // AboutPanel's content is a plain child object; Close calls CloseButtonAction on
                // the same component.
                m.content = Obj(g, "content");
                Btn(g, "Close", m, "CloseButtonAction");
            });
        }

        static GameObject Pic(GameObject parent, string name, bool active = true)
        {
            // Creates the child through Obj with the active flag passed on, then adds an Image,
            // and returns the GameObject, not the Image.
            var g = Obj(parent, name, active); g.AddComponent<Image>(); return g;
        }
        /// <summary>A list's content: a grid whose cell size the code reads.</summary>
        static GameObject List(GameObject parent, string name)
        {
            // The grid is added to the content object itself, so the object returned here is what
            // the scroll fields store.
            var g = Obj(parent, name); g.AddComponent<GridLayoutGroup>(); return g;
        }
        /// <summary>A progress bar (LoadProgress) with its three parts.</summary>
        static GameObject Bar(GameObject parent, string name)
        {
            var g = Obj(parent, name);
            var l = g.AddComponent<LoadProgress>();
            // The three parts are children in the order left, center, right, each an Image stored
            // on the LoadProgress.
            l.progressLeft = Pic(g, "Progress_Left").GetComponent<Image>();
            l.progressCenter = Pic(g, "Progress_Center").GetComponent<Image>();
            l.progressRight = Pic(g, "Progress_Right").GetComponent<Image>();
            return g;
        }
        /// <summary>Sets an inspector field that the component keeps private.</summary>
        static void Set(Component c, string field, object value)
        {
            // Only fields declared on the runtime type, or public inherited ones, are found;
            // private fields of a base class are not. An unknown name makes GetField return null,
            // so SetValue throws NullReferenceException. A value of the wrong type throws
            // ArgumentException.
            c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, value);
        }
    }
}
