/*
 * Applies game-server messages to the client world and forwards some of them to listeners. Each
 * message carries a one-letter type: GetPackData decodes the raw pack into a typed record for that
 * letter, and PackHandle casts the record back by the same letter and routes it to one private
 * handler. The *Change handlers create objects listed in `objects` and register them through
 * gameController.NearAgent, then remove the objects whose ids are listed through FarAgent at the
 * message's delete time. Other handlers look up existing objects by id in ObjectManager and update
 * them with Fill, buffs or items. Handlers log a message when an id is not found. Map, friend,
 * settlement and move-to data are raised as events for UI code.
 */
using UnityEngine;
using System;

public class GameMessageHandler : BaseMessageHandler
{
    /// <summary>
    /// Set from outside after construction. The change handlers and most key-value cases
    /// dereference it directly, so it must be assigned before those messages arrive. Only the
    /// choiceWormType case and HandleDeadBroadcast check it for null.
    /// </summary>
    public GameController gameController;

    /// <summary>
    /// OnMobaMapInfo and OnTAMapInfo are null-checked before they are raised. OnNewCharacter,
    /// OnMapTop, OnMapFlyer, OnFriendInfo, OnClear, OnSettlement and OnMoveTo are invoked directly,
    /// so each needs a subscriber before its message arrives.
    /// </summary>
    public event CharacterHandler OnNewCharacter;
    public event Action<SimpleWorm[]> OnMapTop;
    public event Action<RecvFirefly[]> OnMapFlyer;
    public event Action<SimpleWorm[]> OnFriendInfo;
    public event Action<MobaMapInfo> OnMobaMapInfo;
    public event Action<TAMapInfo> OnTAMapInfo;
    public event Action<RecvMobaRecord> OnMobaRecord;
    public event Action OnResVersionUnEqual;
    public event Action OnClear;
    public event Action GameFinish;
    public event Action<Settlement> OnSettlement;
    public event Action<Vector2> OnMoveTo;
    public GameMessageHandler(BaseRpc rpc) : base(rpc)
    {

    }

    /// <summary>
    /// Handles a movement frame for a worm that is already known. It updates the rush state, the
    /// worm's fields and its waypoint queue, plus the per-frame direction, distance and timing
    /// values that are derived from the previous frame's position.
    /// </summary>
    private void HandlePosition(RecvWorm wormData)
    {
        Worm worm = ObjectManager<Worm>.Get(wormData.id);

        if (worm != null)
        {
            // The rush callbacks fire only on a transition, by comparing the cached flag with the
            // incoming one before Fill overwrites it. Repeated frames with the same rushing value
            // trigger nothing.
            if (worm.rushing != wormData.rushing)
            {
                if (wormData.rushing == true)
                {
                    worm.OnRushBegin();
                }
                else if (wormData.rushing == false)
                {
                    worm.OnRushEnd();
                }
            }
            worm.Fill(wormData);
            // The locally forecast waypoint is dropped before the server's authoritative point is
            // queued, so the two are not mixed in the path.
            worm.RemoveForecastWayPoint();
            // A worm the player controls uses the server time as is. Any other worm is scheduled
            // one interval later, so remote motion plays back with a buffer. Example: t = 1000 and
            // intervalTime = 100 give a waypoint time of 1100.
            if (worm.canControl)
            {
                worm.PushWayPoint(wormData.x, wormData.y, wormData.t);
            }
            else
            {
                worm.PushWayPoint(wormData.x, wormData.y, wormData.t + ConfigManager.intervalTime);
            }
            // The direction is recomputed only when both x and y differ from the last frame. A
            // move along just one axis, or no move, keeps the previous DByLastOnlineFrame.
            if (wormData.x != worm.LastX && wormData.y != worm.LastY)
            {
                worm.DByLastOnlineFrame = Helps.GetRadian(new Vector2(wormData.x - worm.LastX, wormData.y - worm.LastY));
            }
            // The distance is measured from the previous frame's position, so it is 0 on a frame
            // where the worm did not move.
            worm.DisByLastOnlineFrame =
                Helps.Distance(worm.LastX, worm.LastY, wormData.x, wormData.y);
            // ToDT is local unified time plus one interval, which is the moment this frame should
            // be reached.
            worm.ToDT = Helps.GetUnifiedTime() + ConfigManager.intervalTime;
            // Stored last, because the direction and distance above must read the old position.
            worm.LastX = wormData.x;
            worm.LastY = wormData.y;
        }
        else
        {
            Helps.Print("HandlePosition未对齐");
        }
    }

    /// <summary>
    /// Same rush-transition handling and Fill as HandlePosition, but without waypoints or the
    /// movement bookkeeping. It is used for status-only updates.
    /// </summary>
    private void HandleWormStatus(RecvWorm wormData)
    {
        Worm worm = ObjectManager<Worm>.Get(wormData.id);
        if (worm != null)
        {
            if (worm.rushing != wormData.rushing)
            {
                if (wormData.rushing == true)
                {
                    worm.OnRushBegin();
                }
                else if (wormData.rushing == false)
                {
                    worm.OnRushEnd();
                }
            }
            worm.Fill(wormData);
        }
        else
        {
            Helps.Print("HandleWormStatus未对齐");
        }
    }

    /// <summary>
    /// Worms in `objects` enter view and are built from scratch along with their active items and
    /// buffs. Worms in `ids` leave view. There is no check for an existing worm with the same id
    /// before a new one is created.
    /// </summary>
    private void HandleWormsChange(RecvObjectChange<RecvWorm> wormChange)
    {
        //创建对象
        int i = 0;
        int l = wormChange.objects.Length;
        for (; i < l; i++)
        {
            RecvWorm wormData = wormChange.objects[i];
            Worm worm = new Worm(true);
            worm.Fill(wormData);
            worm.D = wormData.d;
            // The first body point seeds the last position, so the first position frame can
            // compute a real heading against it.
            worm.LastX = wormData.body[0][0];   // 用于计算第一帧真实方向
            worm.LastY = wormData.body[0][1];
            // The worm is registered before items and buffs are attached, so it already has its Id
            // when the buff target is set below.
            gameController.NearAgent<Worm>(worm);
            //填充道具
            int ii = 0;
            int ll = wormData.effectItems.Count;
            for (; ii < ll; ii++)
            {
                Item item = new Item((int)wormData.effectItems[ii].itemtypeId);
                item.BeginTime = wormData.effectItems[ii].beginTime;
                worm.SkillManager.NewItem(item);
            }
            //填充效果
            int iii = 0;
            int lll = wormData.effectBuffs.Count;
            for (; iii < lll; iii++)
            {
                RecvEffectInfo recvBuffInfo = wormData.effectBuffs[iii];
                Buff buff = BuffManager.Create(recvBuffInfo.itemtypeId, recvBuffInfo.itemtypeBuffId);
                // The buff's target id is overwritten with the new worm's id, narrowed to ushort,
                // before Fill copies it into the buff.
                recvBuffInfo.toUnitId = (ushort)worm.Id;
                buff.Fill(recvBuffInfo);
                worm.SkillManager.BuffEffect(buff);
            }
        }
        // Removal pass. This runs after creation, so an id that appears in both lists ends up
        // scheduled for removal.
        int ii2 = 0;
        int ll2 = wormChange.ids.Length;
        for (; ii2 < ll2; ii2++)
        {
            Worm worm = ObjectManager<Worm>.Get(wormChange.ids[ii2]);
            if (worm != null)
            {
                // All buffs are expired before the worm is handed to FarAgent, so no buff outlives
                // the worm.
                worm.SkillManager.AllBuffExpire();    // 蛇蛇死亡不管有什么buff都会没的
                gameController.FarAgent<Worm>(worm, wormChange.deleteTime);
            }
            else
            {
                Helps.Print("HandlerWormsChange未对齐");
            }
        }
    }

    /// <summary>
    /// 星星的处理，多个以"s"开头的协议处理
    /// </summary>
    private void HandleStarsChange(RecvObjectChange<RecvStar> change)
    {
        // Unlike worms, an incoming star whose id is already registered first has the old instance
        // removed immediately (delete time 0) and is then recreated from the new data.
        int i = 0;
        int l = change.objects.Length;
        for (; i < l; i++)
        {
            RecvStar starData = change.objects[i];
            Star star = ObjectManager<Star>.Get(starData.id);
            if (star != null)
            {
                gameController.FarAgent<Star>(star, 0);
                Helps.Print("HandleStarsChangeNear未对齐");
            }
            star = new Star();
            star.Fill(starData);
            gameController.NearAgent<Star>(star);
        }
        // Stars listed in `ids` are removed at the message's delete time. A missing id only logs.
        int i2 = 0;
        int l2 = change.ids.Length;
        for (; i2 < l2; i2++)
        {
            Star star = ObjectManager<Star>.Get(change.ids[i2]);
            if (star != null)
            {
                gameController.FarAgent<Star>(star, change.deleteTime);
            }
            else
            {
                Helps.Print("HandlerWormsChangeFar未对齐");
            }
        }
    }

    /// <summary>
    /// Same flow as HandleWormsChange, except that buildings carry no items, only buffs, each
    /// retargeted to the new building's id.
    /// </summary>
    private void HandleBuildingsChange(RecvObjectChange<RecvBuilding> buildingChange)
    {
        int i = 0;
        int l = buildingChange.objects.Length;
        for (; i < l; i++)
        {
            RecvBuilding buildingData = buildingChange.objects[i];
            Building building = new Building();
            building.Fill(buildingData);
            gameController.NearAgent<Building>(building);
            //填充效果
            int ii = 0;
            int ll = buildingData.effectBuffs.Count;
            for (; ii < ll; ii++)
            {
                RecvEffectInfo recvBuffInfo = buildingData.effectBuffs[ii];
                Buff buff = BuffManager.Create(recvBuffInfo.itemtypeId, recvBuffInfo.itemtypeBuffId);
                recvBuffInfo.toUnitId = (ushort)building.Id;
                buff.Fill(recvBuffInfo);
                building.SkillManager.BuffEffect(buff);
            }
        }
        int i2 = 0;
        int l2 = buildingChange.ids.Length;
        for (; i2 < l2; i2++)
        {
            Building building = ObjectManager<Building>.Get(buildingChange.ids[i2]);
            if (building != null)
            {
                gameController.FarAgent<Building>(building, buildingChange.deleteTime);
            }
            else
            {
                Helps.Print("HandlerBuildingsChange未对齐");
            }
        }
    }

    /// <summary>
    /// Building updates only refill the stored data. There is no waypoint or interpolation step as
    /// there is for worms.
    /// </summary>
    private void HandleBuildingPosition(RecvBuilding data)
    {
        Building building = ObjectManager<Building>.Get(data.id);
        if (building != null)
        {
            building.Fill(data);
        }
        else
        {
            Helps.Print("HandleBuildingPosition未对齐");
        }
    }

    /// <summary>
    /// Fireflies are created from `objects` without checking for an existing id, then the ids
    /// listed for removal go through FarAgent.
    /// </summary>
    private void HandleFireflysChange(RecvObjectChange<RecvFirefly> fireflyChange)
    {
        int i = 0;
        int l = fireflyChange.objects.Length;
        for (; i < l; i++)
        {
            RecvFirefly fireflyData = fireflyChange.objects[i];
            Firefly firefly = new Firefly();
            firefly.Fill(fireflyData);
            gameController.NearAgent<Firefly>(firefly);
        }
        int i2 = 0;
        int l2 = fireflyChange.ids.Length;
        for (; i2 < l2; i2++)
        {
            Firefly firefly = ObjectManager<Firefly>.Get(fireflyChange.ids[i2]);
            if (firefly != null)
            {
                gameController.FarAgent<Firefly>(firefly, fireflyChange.deleteTime);
            }
            else
            {
                Helps.Print("HandlerFireflysChange未对齐");
            }
        }
    }


    private void HandleFireflyPosition(RecvFirefly data)
    {
        Firefly firefly = ObjectManager<Firefly>.Get(data.id);
        if (firefly != null)
        {
            // The position goes to the firefly's OnlineMove with the raw server time. No interval
            // offset is applied, unlike non-controlled worms.
            firefly.OnlineMove.SetNewOnlineFramePosition(data.x, data.y, data.t);
        }
        else
        {
            Helps.Print("HandlerFireflyPosition未对齐");
        }
    }

    /// <summary>
    /// 各种吃的反馈
    /// </summary>
    private void HandleEat(RecvEat eatInfo)
    {
        // Any food type other than star is treated as a firefly. The eat is applied only when both
        // the eater and the food are found. Otherwise it is dropped without logging.
        if (eatInfo.foodType == ObjectType.star)
        {
            Star star = ObjectManager<Star>.Get(eatInfo.foodId);
            Worm eater = ObjectManager<Worm>.Get(eatInfo.wormId);
            if (eater != null && star != null)
            {
                // The food is flagged as dying before Eaten runs, and the eater's reaction
                // follows.
                star.WillBeDead = true;
                star.Eaten(eater);
                eater.Eate(ObjectType.star);
            }
        }
        else
        {
            Firefly firefly = ObjectManager<Firefly>.Get(eatInfo.foodId);
            Worm eater = ObjectManager<Worm>.Get(eatInfo.wormId);
            if (eater != null && firefly != null)
            {
                firefly.WillBeDead = true;
                firefly.Eaten(eater);
                eater.Eate(ObjectType.firefly);
            }
        }
    }

    /// <summary>
    /// 死亡
    /// </summary>
    private void HandleDead(RecvDead deadInfo)
    {
        // Only worm and building deaths are handled. Other dead types are ignored.
        if (deadInfo.deadType == ObjectType.worm)
        {
            Worm worm = ObjectManager<Worm>.Get(deadInfo.deadId);
            if (worm != null)
            {
                worm.WillBeDead = true;
                // Death time follows the same rule as positions: the server time for the
                // controlled worm, and one interval later for others. This way the death lines up
                // with the delayed playback of that worm's movement.
                if (worm.canControl)
                {
                    worm.DeadTime = deadInfo.time;
                }
                else
                {
                    worm.DeadTime = deadInfo.time + ConfigManager.intervalTime;
                }
                // The killer is optional. If the killer is not found, the victim's death still
                // applies.
                Worm killer = ObjectManager<Worm>.Get(deadInfo.killerId);
                if (killer != null)
                {
                    killer.OnKill();// 杀人者的杀敌动作
                }

            }
        }
        else if (deadInfo.deadType == ObjectType.building)
        {
            Building building = ObjectManager<Building>.Get(deadInfo.deadId);
            if (building != null)
            {
                building.WillBeDead = true;
                // A building's death time is not offset by intervalTime.
                building.DeadTime = deadInfo.time;
            }
        }
    }

    /// <summary>
    /// One message feeds two listeners: the top list and the firefly list.
    /// </summary>
    private void HandleNormalMapInfo(NormalMapInfo normalMapInfo)
    {
        OnMapTop(normalMapInfo.tops);
        OnMapFlyer(normalMapInfo.fireflys);
    }

    private void HandleFriend(SimpleWorm[] worms)
    {
        OnFriendInfo(worms);
    }

    private void HandleMobaMapInfo(MobaMapInfo mobaMapInfo)
    {
        if (OnMobaMapInfo != null)
        {
            OnMobaMapInfo(mobaMapInfo);
        }
    }

    private void HandleTAMapInfo(TAMapInfo taMapInfo)
    {
        if (OnTAMapInfo != null)
        {
            OnTAMapInfo(taMapInfo);
        }
    }

    /// <summary>
    /// Dispatches on a string key carrying a string value. Unknown keys are ignored without
    /// logging.
    /// </summary>
    private void HandleKeyValue(KeyValue keyValue)
    {
        string key = keyValue.key;
        string value = keyValue.value;
        switch (key)
        {
            case "float":
                // The value is passed through Localization's error-message lookup before being
                // shown as floating text.
                App.UIComponents.CommonUI.CommonUIMgr.Instance.FloatInfo(Localization.Instance.ErrorMessage(value));
                break;
            case "debug":
                Helps.Print(value);
                break;
            case "error":
                Helps.Print(value);
                break;
            case "clear":
                OnClear();
                break;
            case "choiceWormType":
                if (gameController != null)
                {
                    gameController.ShowChooseWorm();
                }
                break;
            case "errorConnect":
                // The dialog is parented to the scene object named "Canvas", and confirming it
                // calls gameController.Home().
                Utils.ShowDialogCommon(Localization.Instance.ConnectFail, GameObject.Find("Canvas"), () =>
                {
                    gameController.Home();
                });
                break;
            // The value must parse as an int, or int.Parse throws. The winner is stored before the
            // game-over cleanup and finish calls run.
            case "gameover":
                WinOrFail.winner = int.Parse(value);
                gameController.GameOverClear();
                gameController.GameFinish();
                break;
            case "settlement":
                // Parsed into a Settlement and passed to OnSettlement.
                Settlement settlementInfo = JSON.Parse<Settlement>(value);
                OnSettlement(settlementInfo);
                break;
            case "moveTo":
                // The value is parsed as a Vector2 and raised as a move target.
                Vector2 point = JSON.Parse<Vector2>(value);
                OnMoveTo(point);
                break;
            case "recordId":
                // The value must parse as a long. It is stored as the record id and logged.
                long recordId = long.Parse(value);
                WinOrFail.recordId = recordId;
                Helps.Print("-----------balue:" + value);
                break;
            case "config":
                // Copies the world size, map begin and end times and taWinScore into
                // gameController, for use by code that reads them there.
                RecvConfig config = JSON.Parse<RecvConfig>(value);
                gameController.worldWidth = config.worldWidth;
                gameController.worldHeight = config.worldHeight;
                gameController.mapEndTime = config.mapEndTime;
                gameController.taWinScore = config.taWinScore;
                gameController.mapBegainTime = config.mapBeginTime;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Marks the worm the client follows. It sets its end time and control flag, flags it as the
    /// character and raises OnNewCharacter. The worm must already be registered, because the lookup
    /// result is used without a check.
    /// </summary>
    private void HandleCenterWormId(WatchInfo watchInfo)
    {
        Worm worm = ObjectManager<Worm>.Get(watchInfo.wormId);
        worm.clientEndTime = watchInfo.endTime;
        worm.canControl = watchInfo.canControl;

        worm.isCharacte = true;
        OnNewCharacter(worm);
    }

    /// <summary>
    /// The item is built before the target is looked up. The target can be any unit type found
    /// through the non-generic ObjectManager.GetUnit. If it is missing, the item is discarded and
    /// the id is logged.
    /// </summary>
    private void HandleUseItem(RecvUseItem effectItemInfo)
    {
        Item item = new Item((int)effectItemInfo.itemtypeId);
        item.BeginTime = effectItemInfo.beginTime;
        IBaseSkillObject unit = ObjectManager.GetUnit(effectItemInfo.id);
        if (unit != null)
        {
            unit.SkillManager.NewItem(item);
        }
        else
        {
            Helps.Print("miss" + effectItemInfo.id);
            Helps.Print("HandleUseItem未对齐");
        }
    }

    /// <summary>
    /// The same message both creates and updates buffs. If the target has no buff with this id, a
    /// new one is created and applied. Otherwise the existing one is refreshed with UpdateFill.
    /// </summary>
    private void HandleBuffEffect(RecvEffectInfo buffEffectInfo)
    {
        IBaseSkillObject unit = ObjectManager.GetUnit(buffEffectInfo.toUnitId);
        if (unit != null)
        {
            Buff skillBuff = unit.SkillManager.GetBuff(buffEffectInfo.id);
            if (skillBuff == null)
            {
                skillBuff = BuffManager.Create(buffEffectInfo.itemtypeId, buffEffectInfo.itemtypeBuffId);
                skillBuff.Fill(buffEffectInfo);
                unit.SkillManager.BuffEffect(skillBuff);
            }
            else
            {
                skillBuff.UpdateFill(buffEffectInfo);
            }
        }
        else
        {
            Helps.Print("HandleBuffEffect未对齐");
        }
    }

    private void HandleBuffExpire(RecvEffectInfo buffInfo)
    {
        IBaseSkillObject unit = ObjectManager.GetUnit(buffInfo.toUnitId);
        if (unit != null)
        {
            // Expiry is keyed by buff id and takes the server's real end time.
            unit.SkillManager.BuffExpire(buffInfo.id, buffInfo.realEndTime);
        }
        else
        {
            Helps.Print("HandleBuffExpire未对齐");
        }
    }


    /// <summary>
    /// Unlike the other change handlers, an already registered field is kept and the incoming data
    /// is ignored, with only a log line.
    /// </summary>
    private void HandleFieldChange(RecvObjectChange<RecvField> recvFieldChanges)
    {
        int i = 0;
        int l = recvFieldChanges.objects.Length;
        for (; i < l; i++)
        {
            RecvField nearField = recvFieldChanges.objects[i];

            Field field = ObjectManager<Field>.Get(nearField.id);
            if (field == null)
            {
                field = new Field();
                // Id and position are assigned explicitly before Fill, and the field is then
                // registered.
                field.Id = nearField.id;
                field.X = nearField.x;
                field.Y = nearField.y;
                field.Fill(nearField);
                gameController.NearAgent<Field>(field);
            }
            else
            {
                Helps.Print("HandleFieldChangeNear未对齐");
            }
        }
        int i2 = 0;
        int l2 = recvFieldChanges.ids.Length;
        for (; i2 < l2; i2++)
        {
            // Fields listed in `ids` are removed at the message's delete time. A missing id only
            // logs.
            Field field = ObjectManager<Field>.Get(recvFieldChanges.ids[i2]);
            if (field != null)
            {
                gameController.FarAgent<Field>(field, recvFieldChanges.deleteTime);
            }
            else
            {
                Helps.Print("HandleFieldChangeFar未对齐");
            }
        }
    }

    /// <summary>
    /// Refreshes an existing field's data. A missing field only logs.
    /// </summary>
    private void HandleFieldPosition(RecvField nearField)
    {
        Field field = ObjectManager<Field>.Get(nearField.id);
        if (field != null)
        {
            field.Fill(nearField);
        }
        else
        {
            Helps.Print("HandleFieldPosition未对齐");
        }
    }

    /// <summary>
    /// Same create-then-remove flow as fireflies, for flyers.
    /// </summary>
    private void HandleFlyersChange(RecvObjectChange<RecvFlyer> change)
    {
        int i = 0;
        int l = change.objects.Length;
        for (; i < l; i++)
        {
            RecvFlyer recvData = change.objects[i];
            Flyer flyer = new Flyer();
            flyer.Fill(recvData);
            gameController.NearAgent<Flyer>(flyer);
        }
        int i2 = 0;
        int l2 = change.ids.Length;
        for (; i2 < l2; i2++)
        {
            Flyer flyer = ObjectManager<Flyer>.Get(change.ids[i2]);
            if (flyer != null)
            {
                gameController.FarAgent<Flyer>(flyer, change.deleteTime);
            }
            else
            {
                Helps.Print("HandleFlyersChange未对齐");
            }
        }
    }

    private void HandleFlyerPosition(RecvFlyer data)
    {
        Flyer flyer = ObjectManager<Flyer>.Get(data.id);
        if (flyer != null)
        {
            // Like fireflies, flyer positions go to OnlineMove with the raw server time.
            flyer.OnlineMove.SetNewOnlineFramePosition(data.x, data.y, data.t);
        }
        else
        {
            Helps.Print("HandleFlyerPosition未对齐");
        }
    }

    /// <summary>
    /// Deaths of mobaSoldier are skipped. Every other death is shown through the dead-message UI,
    /// which requires gameController.
    /// </summary>
    private void HandleDeadBroadcast(RecvBattlefieldInfoBroadcast data)
    {
        if (data.deadType != ObjectType.mobaSoldier)
        {
            if (gameController != null)
            {
                SetCharcterDeadBg obj = gameController.gameSceneUIController.SetCharcterDeadBg;

                obj.DeadMessageInit(data);
            }
        }
    }

    /// <summary>
    /// Shows the bonus text as floating info on the worm. A missing worm is ignored without
    /// logging.
    /// </summary>
    private void HandleBounsInfo(RecvBonusInfo data)
    {
        Worm worm = ObjectManager<Worm>.Get(data.id);

        if (worm != null)
        {
            worm.FloatInfo(data.content);
        }
    }

    #region 覆盖BaseMessageHandler中的处理方法，在其中实现各项功能
    /// <summary>
    /// Maps the message letter to its decoder. Letters without a case, such as 'a' or 'n', log and
    /// return null. The record types returned here must match the casts in PackHandle for the same
    /// letter.
    /// </summary>
    protected override object GetPackData(char type, MessagePack messagePack)
    {
        object ret = null;
        switch (type)
        {
            case 'b':
                ret = RecvMessageFormat.HandlerUseItem(messagePack);
                break;
            case 'c':
                ret = RecvMessageFormat.HandlerFieldPosition(messagePack);
                break;
            case 'd':
                ret = RecvMessageFormat.HandlerDead(messagePack);
                break;
            case 'e':
                ret = RecvMessageFormat.HandlerEat(messagePack);
                break;
            case 'f':
                ret = RecvMessageFormat.HandlerTAInfo(messagePack);
                break;
            case 'g':
                ret = RecvMessageFormat.HandlerBonusInfo(messagePack);
                break;
            case 'h':
                ret = RecvMessageFormat.HandlerFieldChange(messagePack);
                break;
            case 'i':
                ret = RecvMessageFormat.HandlerWormChange(messagePack);
                break;
            case 'j':
                ret = RecvMessageFormat.HandlerBuildingChange(messagePack);
                break;
            case 'k':
                ret = RecvMessageFormat.HandleKeyValue(messagePack);
                break;
            case 'l':
                ret = RecvMessageFormat.HandlerBuffEffect(messagePack);
                break;
            case 'm':
                ret = RecvMessageFormat.HandleBuffExpire(messagePack);
                break;
            case 'o':
                ret = RecvMessageFormat.HandlerNormalMapInfo(messagePack);
                break;
            case 'p':
                ret = RecvMessageFormat.HandlerPosition(messagePack);
                break;
            case 'q':
                ret = RecvMessageFormat.HandlerFireflyChange(messagePack);
                break;
            case 'r':
                ret = RecvMessageFormat.HandlerWormInfo(messagePack);
                break;
            case 's':
                ret = RecvMessageFormat.HandlerStarChange(messagePack);
                break;
            case 't':
                ret = RecvMessageFormat.HandlerFireflyPosition(messagePack);
                break;
            case 'u':
                ret = RecvMessageFormat.HandlerWatchInfo(messagePack);
                break;
            case 'v':
                ret = RecvMessageFormat.HandlerBuildingPosition(messagePack);
                break;
            case 'w':
                ret = RecvMessageFormat.HandlerMobaInfo(messagePack);
                break;
            case 'x':
                ret = RecvMessageFormat.HandlerFlyerChange(messagePack);
                break;
            case 'y':
                ret = RecvMessageFormat.HandlerFlyerPosition(messagePack);
                break;
            case 'z':
                ret = RecvMessageFormat.HandleDeadBroadcast(messagePack);
                break;
            default:
                Helps.Print("GetPackData_error");
                break;
        }
        return ret;
    }

    /// <summary>
    /// Uses the same letter table as GetPackData and casts the record back to its type. A mismatch
    /// between the two tables throws InvalidCastException. 'r' is decoded by HandlerWormInfo but
    /// handled as a SimpleWorm array for friend info.
    /// </summary>
    protected override void PackHandle(char type, object packData)
    {
        switch (type)
        {
            case 'b':
                HandleUseItem((RecvUseItem)packData);
                break;
            case 'c':
                HandleFieldPosition((RecvField)packData);
                break;
            case 'd':
                HandleDead((RecvDead)packData);
                break;
            case 'e':
                HandleEat((RecvEat)packData);
                break;
            case 'f':
                HandleTAMapInfo((TAMapInfo)packData);
                break;
            case 'g':
                HandleBounsInfo((RecvBonusInfo)packData);
                break;
            case 'h':
                HandleFieldChange((RecvObjectChange<RecvField>)packData);
                break;
            case 'i':
                HandleWormsChange((RecvObjectChange<RecvWorm>)packData);
                break;
            case 'j':
                HandleBuildingsChange((RecvObjectChange<RecvBuilding>)packData);
                break;
            case 'k':
                HandleKeyValue((KeyValue)packData);
                break;
            case 'l':
                HandleBuffEffect((RecvEffectInfo)packData);
                break;
            case 'm':
                HandleBuffExpire((RecvEffectInfo)packData);
                break;
            case 'o':
                HandleNormalMapInfo((NormalMapInfo)packData);
                break;
            case 'p':
                HandlePosition((RecvWorm)packData);
                break;
            case 'q':
                HandleFireflysChange((RecvObjectChange<RecvFirefly>)packData);
                break;
            case 'r':
                HandleFriend((SimpleWorm[])packData);
                break;
            case 's':
                HandleStarsChange((RecvObjectChange<RecvStar>)packData);
                break;
            case 't':
                HandleFireflyPosition((RecvFirefly)packData);
                break;
            case 'u':
                HandleCenterWormId((WatchInfo)packData);
                break;
            case 'v':
                HandleBuildingPosition((RecvBuilding)packData);
                break;
            case 'w':
                HandleMobaMapInfo((MobaMapInfo)packData);
                break;
            case 'x':
                HandleFlyersChange((RecvObjectChange<RecvFlyer>)packData);
                break;
            case 'y':
                HandleFlyerPosition((RecvFlyer)packData);
                break;
            case 'z':
                HandleDeadBroadcast((RecvBattlefieldInfoBroadcast)packData);
                break;
            default:
                Helps.Print("PackHandle_error");
                break;
        }
    }
    #endregion
}
