// Scene "GameScene" (the match, online or the training ground): "MainController" with GameController (which adds the
// online or the standalone controller), "Canvas" with the five UI layers that GameSceneUIController switches (loading,
// hub, old game-over panel, win/lose, worm choice), the camera with View and the world managers found by name; and the
// prefabs whose content the match relies on (worm, node, eye, star, firefly, field, flyer, tower, border, minimap flag,
// result panels...).
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void RegisterGame()
        {
            Engine.RegisterScene("GameScene", GameScene);
            foreach (var path in new[] { "Perfabs/Worm", "Perfabs/Standalone/Worm" })
                Engine.RegisterPrefab(path, g =>
                {
                    g.AddComponent<WormController>().startSprite = Blanks("star_level", 5);
                    var name = Obj(g, "Nickname");
                    name.AddComponent<TextMesh>(); name.AddComponent<MeshRenderer>();
                });
            foreach (var path in new[] { "Perfabs/Node", "Perfabs/Standalone/Node" })
                Engine.RegisterPrefab(path, g => Wire(g.AddComponent<NodeController>(), "nodeSprite", g.AddComponent<SpriteRenderer>()));
            Engine.RegisterPrefab("Perfabs/Standalone/Eye", g => Wire(g.AddComponent<EyeController>(), "eyeSprite", g.AddComponent<SpriteRenderer>()));
            Engine.RegisterPrefab("Perfabs/Star", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<StarController>(); });
            Engine.RegisterPrefab("Perfabs/Firefly", g => Wire(g.AddComponent<FireflyController>(),
                "fireFlySpriteRender", Add<SpriteRenderer>(g, "Body"), "lightSpriteRenderer", Add<SpriteRenderer>(g, "Light")));
            // What the server casts: a field (its circle; the black hole's and the silence's effects) and a flyer (the fire
            // arrow's four particle layers).
            Engine.RegisterPrefab("Perfabs/Field", g => Wire(g.AddComponent<FieldController>(), "FieldSprite", g.AddComponent<SpriteRenderer>()));
            Engine.RegisterPrefab("Perfabs/Flyer", g => g.AddComponent<FlyerController>());
            Engine.RegisterPrefab("Effect/heidong", g => Add<ParticleRenderer>(g, "Hole"));
            Engine.RegisterPrefab("Effect/Silence", g => Add<SpriteRenderer>(g, "Ring"));
            Engine.RegisterPrefab("Effect/fireArrow", g => { g.AddComponent<ParticleSystem>(); foreach (var part in new[] { "Head", "Trail", "Glow" }) Add<ParticleSystem>(g, part); });
            // Border measures the tiles by the top one's renderer, and lays them along the world's edges.
            Engine.RegisterPrefab("Perfabs/BorderTop", g => { g.AddComponent<MeshRenderer>(); g.transform.localScale = new Vector3(200, 20, 1); });
            // The burst of the speed skill: BaofaBuff sizes a particle system and its three children.
            Engine.RegisterPrefab("Effect/baofa", g =>
            {
                var burst = Obj(g, "Burst");
                foreach (var part in new[] { burst, Obj(burst, "Ring"), Obj(burst, "Spark"), Obj(burst, "Glow") })
                {
                    part.AddComponent<ParticleSystem>(); part.AddComponent<ParticleSystemRenderer>();
                }
            });
            Engine.RegisterPrefab("Perfabs/MiniMap/Flag", g =>
            {
                var avatar = Obj(g, "Avatar", false);
                var attack = Obj(g, "Attack", false);
                attack.AddComponent<Image>();
                Wire(g.AddComponent<MiniMapFlag>(), "rectTransform", g.transform, "avatar", avatar, "attack", attack,
                    "mainImage", g.AddComponent<Image>(), "avatarImage", avatar.AddComponent<Image>());
            });
            // A MOBA tower: base, turret, (unused), defense ring, and its hp over it.
            Engine.RegisterPrefab("Perfabs/Building", g =>
            {
                g.AddComponent<SpriteRenderer>();
                foreach (var part in new[] { "Turret", "Shadow", "Defense" }) Add<SpriteRenderer>(g, part);
                var hp = Add<TextMesh>(g, "Hp");
                hp.gameObject.AddComponent<MeshRenderer>();
                Wire(g.AddComponent<BuildingController>(), "hpText", hp);
            });
            // A notice of the MOBA kill feed: the killer and the killed, each a frame with the worm's picture in it.
            Engine.RegisterPrefab("mobaIcon/killingWorm", g =>
            {
                g.AddComponent<Image>();
                foreach (var side in new[] { "killer", "killed" }) Add<Image>(Add<Image>(g, side).gameObject, "Icon");
            });
            // A card of the dead panel's worm list.
            Engine.RegisterPrefab("Perfabs/Prefabs/myworm", g =>
            {
                g.AddComponent<Image>(); g.AddComponent<Button>(); g.AddComponent<MywormMessage>();
                Add<Image>(Obj(g, "Image"), "Head"); Label(g, "nameText"); Add<Image>(g, "StarIcon");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/UpLevel", g =>
            {
                var m = Obj(g, "Message");
                Wire(m.AddComponent<UpLevelMessage>(), "beforeLevel", Label(m, "Before"), "laterLevel", Label(m, "Later"),
                    "propertybefore", Label(m, "PropertyBefore"), "propertyLater", Label(m, "PropertyLater"));
            });
            Engine.RegisterPrefab("Perfabs/GameFinishPanel", g =>
            {
                var m = g.AddComponent<GameOverManager>();
                Obj(g, "team_blue"); Obj(g, "team_red");
                Wire(m, "blue_kill", Label(g, "BlueKill"), "red_kill", Label(g, "RedKill"), "win_or_fail", Add<Image>(g, "Result"));
                Btn(g, "Back", m, "Back"); Btn(g, "Share", m, "Share");
            });
            // A row of the MOBA results: the worm's picture in its frame, name, level, kills, deaths.
            Engine.RegisterPrefab("Perfabs/team_member", g =>
            {
                Add<Image>(Obj(g, "avatar"), "Image");
                foreach (var text in new[] { "nickname", "level", "kill_text", "died_text" }) Label(g, text);
                Add<Image>(g, "line");
            });
            Engine.RegisterPrefab("Perfabs/TaFinishPanel", g =>
            {
                var p = g.AddComponent<TaFinishPanel>();
                var content = Obj(g, "Content");
                Wire(p, "oneItem", Obj(content, "One"), "twoItem", Obj(content, "Two"), "threeItem", Obj(content, "Three"), "content", content,
                    "topIcon", Add<Image>(g, "TopIcon"));
                Btn(g, "Home", p, "Home"); Btn(g, "Share", p, "Share");
            });
            Engine.RegisterPrefab("Perfabs/NormalGameFinishPanel", g =>
            {
                var p = g.AddComponent<NormalGameFinishPanel>();
                var scroll = Obj(g, "ScrollView");
                Wire(p, "scrollView", scroll, "content", Obj(scroll, "Content"));
                Obj(g, "UserItem");
                Btn(g, "Home", p, "Home"); Btn(g, "Share", p, "Share");
            });
        }

        static void GameScene()
        {
            var game = Obj(null, "MainController").AddComponent<GameController>();
            MainCamera().AddComponent<View>();
            Obj(null, "StarManager").AddComponent<StarManager>();
            SkinColours();
            Obj(Obj(null, "WormLayer"), "WormManager").AddComponent<WormManager>();
            Obj(null, "FieldManager").AddComponent<FieldManager>();
            Obj(null, "FireflyManager").AddComponent<FireflyManager>();
            Obj(null, "FlyerManager").AddComponent<FlyerManager>();
            Obj(null, "BuildingManager").AddComponent<BuildingManager>();
            Obj(null, "OrnamentManager").AddComponent<OrnamentManager>();
            Obj(null, "Border").AddComponent<Border>();

            var canvas = UiRoot("Canvas");
            var ui = canvas.AddComponent<GameSceneUIController>();
            // The share image: the QR code is drawn into these pictures (DrawTest needs them at least 735x225 and 462x525).
            Wire(canvas.AddComponent<DrawTest>(), "targetTex", new Texture2D(750, 300), "targetTex2", new Texture2D(500, 600)).enabled = false;
            var loading = Obj(canvas, "GameLoading");
            var hub = Obj(canvas, "GameHub");
            hub.AddComponent<Image>();
            GameObject over = Obj(canvas, "GameOver"), win = Obj(canvas, "WinOrFail"), choose = Obj(canvas, "ChooseWorm");
            GameObject common = Obj(hub, "Common"), normal = Obj(hub, "GameHub_Normal"), ta = Obj(hub, "GameHub_Ta"), moba = Obj(hub, "GameHub_Moba");

            // ---- the hub: score, ping, clock, minimap, stick, boost, skills, voice, buffs, death panel ----
            var top = Add<TopPanel>(common, "TopPanel");
            Wire(top, "score", Label(top.gameObject, "ScoreValueText"), "kill", Label(top.gameObject, "KillValueText"), "death", Label(top.gameObject, "DeathValueText"));
            var ping = Add<PingPanel>(common, "PingPanel");
            Wire(ping, "image", ping.gameObject.AddComponent<Image>(), "valueText", Label(ping.gameObject, "Value"),
                "net_bad", Obj(ping.gameObject, "NetBad", false), "imageSprites", Blanks("ping", 4));
            var clock = Add<LeftTime>(common, "LeftTime");
            Wire(clock, "text", Label(clock.gameObject, "Text"));
            var mini = Obj(common, "MiniMap");
            mini.AddComponent<Image>();
            Obj(mini, "MapFlagManager").AddComponent<MapFlagManager>();
            var miniMap = mini.AddComponent<MiniMap>();
            var info = Add<SkillInfo>(common, "SkillInfo");
            Wire(info, "titleTxt", Label(info.gameObject, "Title"), "contentTxt", Label(info.gameObject, "Content"));

            var touch = Add<TouchInput>(common, "TouchInput");
            var stick = Obj(touch.gameObject, "Stick");
            stick.AddComponent<Image>();
            var knob = Obj(stick, "CircleSmall");
            knob.AddComponent<Image>();
            var trigger = touch.gameObject.AddComponent<EventTrigger>();
            foreach (var (id, method) in new[] { (EventTriggerType.PointerDown, "PointDown"), (EventTriggerType.PointerUp, "PointUp"), (EventTriggerType.Drag, "Move") })
            {
                var entry = new EventTrigger.Entry { eventID = id };
                entry.callback.AddPersistentListener(touch, method);
                trigger.triggers.Add(entry);
            }
            var boost = Btn(common, "Boost").gameObject;
            Wire(boost.AddComponent<BoostController>(), "mask", Add<Image>(boost, "Mask"));
            var item1 = ItemButton(common, "Item1Button", info);
            var item2 = ItemButton(common, "Item2Button", info);
            Wire(touch, "stick", stick, "circleSmall", knob, "item1Button", item1.gameObject, "item2Button", item2.gameObject,
                "DirArrows", Add<Image>(touch.gameObject, "DirArrows").gameObject);

            var talk = TalkButton(common, "CallBack");
            var talkTeam = TalkButton(common, "CallBack2");
            Wire(talk, "callbackOther", talkTeam);
            Wire(talkTeam, "callbackOther", talk);
            var voice = Add<VoicePlayMessage>(common, "VoiceBox");
            var box = Obj(voice.gameObject, "Box");
            Wire(voice, "voiceImage1", Obj(box, "Voice1"), "voiceImage2", Obj(box, "Voice2"), "voiceImage3", Obj(box, "Voice3"),
                "Box", box, "Personname", Label(box, "Name"));
            var buffs = Add<AttachedEffect>(common, "AttachedEffect");
            Wire(buffs, "scrollRect", buffs.gameObject.AddComponent<ScrollRect>(), "content", Obj(buffs.gameObject, "Content"), "skillInfoPanel", info);

            var dead = Obj(common, "DeadPanel", false);
            var change = Obj(dead, "ChangeWormPanel", false);
            var changeWorm = Wire(change.AddComponent<ChangeWormPanel>(), "ListRect", Obj(change, "List").transform, "starLevels", Blanks("star_level", 5));
            var rebirth = Btn(dead, "Rebirth");
            Wire(dead.AddComponent<DeadPanel>(), "changeWormPanel", changeWorm, "nextBirthTimeText", Label(rebirth.gameObject, "Text"),
                "nextBirthTimeBtn", rebirth, "changeWormBtn", Btn(dead, "ChangeWorm"), "homeBtn", Btn(dead, "Home"),
                "changeWormPanelCloseButton", Btn(change, "Close"), "changeWormPanelCommitButton", Btn(change, "Commit"));

            // ---- the mode parts of the hub: leaderboard (normal), team scores (TA), players (MOBA) ----
            var board = Add<Leaderboard>(normal, "Leaderboard");
            Wire(board, "nickname", Enumerable.Range(1, 5).Select(i => Label(board.gameObject, "Name" + i)).ToArray(),
                "score", Enumerable.Range(1, 5).Select(i => Label(board.gameObject, "Score" + i)).ToArray());
            var scores = Add<TaScoreList>(ta, "TaScoreList");
            Wire(scores, "scoreList", Obj(scores.gameObject, "ScoreList"));
            var others = Add<OtherPlayerMessage>(moba, "OtherPlayerMessage");
            GameObject mates = Obj(others.gameObject, "Teammates"), enemies = Obj(others.gameObject, "Enemies");
            for (int i = 1; i <= 4; i++) PlayerIcon(mates, "Teammate" + i);
            for (int i = 1; i <= 5; i++) PlayerIcon(enemies, "Enemy" + i);
            var hide = Btn(others.gameObject, "Hide");
            Wire(others, "hidImage", hide.GetComponent<Image>(), "hid", hide, "teammateMessage", mates, "enemyMessage", enemies);
            // The kill feed sits outside the layers: its MOBA queue is made in Start, and kills come before the hub shows.
            var feed = Add<SetCharcterDeadBg>(canvas, "KillFeed");
            Wire(feed, "bg", feed.gameObject.AddComponent<Image>());
            // The hp bar of the tower the character is near: left end, fill, and the tower's icon at the fill's edge.
            var towerBar = Obj(moba, "buildingbar");
            var bar = Obj(towerBar, "Bar");
            Wire(towerBar.AddComponent<BuildingBarController>(), "leftBar", Add<Image>(bar, "Left"), "midBar", Add<Image>(bar, "Mid"), "rightBar", Add<Image>(bar, "Right"));
            // The hero switch: its button shows the hero list (hidden until then) and turns off the stick.
            var heroes = Obj(moba, "ScrollView", false);
            var switchHero = Btn(moba, "SwitchHero");
            Wire(switchHero.gameObject.AddComponent<SwitchHeroBtn>(), "gameSceneUIController", ui, "btn", switchHero, "ScrollView", heroes);
            // The training ground's help pages (offline only): five pictures, back and next; the panel goes after the last.
            if (!ConfigManager.isOnline)
            {
                var help = Obj(hub, "StandaloneGuidance");
                Wire(help.AddComponent<StandaloneGameGuidance>(), "lastStep", Btn(help, "lastStep"), "nextStep", Btn(help, "nextStep"),
                    "GuidanceImage", Enumerable.Range(1, 5).Select(i => Pic(help, "Page" + i, i == 1)).ToArray());
            }

            // ---- the old game-over panel (its layer is not shown any more; settlement still writes to it) ----
            var overPanel = Add<GameOverPanel>(over, "GameOverPanel");
            Wire(overPanel, "nicknameText", Label(overPanel.gameObject, "Nickname"), "scoreText", Label(overPanel.gameObject, "Score"),
                "killText", Label(overPanel.gameObject, "Kill"), "levelText", Label(overPanel.gameObject, "Level"), "addCandyText", Label(overPanel.gameObject, "AddCandy"));
            Btn(overPanel.gameObject, "Share", game, "Share"); Btn(overPanel.gameObject, "Home", game, "Home");

            // ---- win or lose: the result picture, the level and candy counted up, the XP bar ----
            var result = win.AddComponent<WinOrFail>();
            GameObject mobaView = Obj(win, "MobaView"), taView = Obj(win, "TaView"), show = Obj(win, "ShowImg");
            Add<Image>(show, "icon");
            Wire(result, "levelSlider", XpBar(win), "jiantou", Add<Image>(win, "Arrow"), "levelText", Label(mobaView, "LevelText"),
                "candyText", Label(mobaView, "CandyText"), "showImg", show, "mobaView", mobaView, "taView", taView, "taCandyText", Label(taView, "CandyText"));

            // ---- the worm choice: my worms, the chosen one's stats and skills, the teammates' picks, start ----
            var picker = choose.AddComponent<ChooseWorm>();
            var scroll = Obj(choose, "ScrollView");
            var list = Obj(scroll, "Content");
            list.AddComponent<GridLayoutGroup>();
            var group = Obj(choose, "Group");
            Wire(picker, "scrollRect", scroll, "content", list, "groupObject", group, "group_border", Add<Image>(choose, "GroupBorder"),
                "single_border", Add<Image>(choose, "SingleBorder"), "timmer", Label(choose, "Timer"), "chooseworm", Add<Image>(choose, "Title"),
                "propertyPanel", Obj(choose, "Property").transform, "startGame", Btn(choose, "StartGame"), "meAvatar", Add<Image>(choose, "MeAvatar"),
                "textName", Label(choose, "Name"), "startSprite", Blanks("star_level", 5),
                "groupList", Enumerable.Range(1, 5).Select(i =>
                {
                    var member = Obj(group, "Member" + i, false);
                    member.AddComponent<Image>();
                    Obj(member, "Frame", false); Add<Image>(member, "Avatar"); Label(member, "Text");
                    return member;
                }).ToList());

            Wire(ui, "GameLoadingLayer", loading, "GameHubLayer", hub, "GameOverLayer", over, "WinOrFailLayer", win,
                "ChooseWormLayer", choose, "GameHub_Normal", normal, "GameHub_Ta", ta, "GameHub_Moba", moba, "TopPanel", top, "MiniMap", miniMap,
                "PingPanel", ping, "Leaderboard", board, "TouchInput", touch, "Boost", boost.GetComponent<BoostController>(), "Item1Button", item1,
                "Item2Button", item2, "GameOverPanel", overPanel, "LeftTime", clock, "taScoreList", scores, "otherPlayerMessage", others,
                "DeadPanel", dead.GetComponent<DeadPanel>(), "GameOverLevelSlider", XpBar(over), "WinScoreText", Label(ta, "WinScoreText"),
                "WinOrFail", result, "SetCharcterDeadBg", feed);
        }

        /// <summary>A skill button: hold for its description, tap to use it; the mask shows the cooldown, the lock the hp gate.</summary>
        static ItemController ItemButton(GameObject parent, string name, SkillInfo info)
        {
            var button = Btn(parent, name);
            var g = button.gameObject;
            g.AddComponent<RepeatButton>();
            return Wire(g.AddComponent<ItemController>(), "button", button, "mask", Add<Image>(g, "Mask"), "bottom", g.GetComponent<Image>(),
                "itemImage", Add<Image>(g, "Icon"), "light", Add<Image>(g, "Light"), "Lock", Obj(g, "Lock"), "skillInfoPanel", info);
        }

        /// <summary>A voice button ("CallBack" talks to the world channel, "CallBack2" to the team).</summary>
        static CallBack TalkButton(GameObject parent, string name)
        {
            var button = Btn(parent, name);
            var g = button.gameObject;
            return Wire(g.AddComponent<CallBack>(), "icon", Add<Image>(g, "Icon"), "callBack", button, "mask", g.GetComponent<Image>(),
                "light", Add<Image>(g, "Light"), "bottom", Add<Image>(g, "Bottom"));
        }

        static void PlayerIcon(GameObject parent, string name)
        {
            var g = Obj(parent, name);
            Wire(g.AddComponent<SetIconMessage>(), "Icon", Add<Image>(g, "Icon"), "Team", Add<Image>(g, "Team"), "birthTimeText", Label(g, "BirthTime"));
        }

        static LevelSlider XpBar(GameObject parent)
        {
            var g = Obj(parent, "LevelSlider");
            return Wire(g.AddComponent<LevelSlider>(), "levelText", Label(g, "Level"), "slider", Add<Slider>(g, "Slider"), "addXpText", Label(g, "AddXp"));
        }

        static Sprite[] Blanks(string name, int n) => Enumerable.Range(1, n).Select(i => (Sprite)Engine.Blank(typeof(Sprite), name + i)).ToArray();

        /// <summary>Sets inspector fields (name, value, name, value...) as the scene file would.</summary>
        static T Wire<T>(T c, params object[] fields) where T : Component
        {
            for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
            return c;
        }
    }
}
