/*
 * Decoders for incoming binary packets. Each static method reads fields from messagePack.message
 * in a fixed order and fills one receive-side object, so read order, field widths and count
 * prefixes must match the sender exactly or every later field shifts. Collections start with a
 * count, a byte or a UInt16 depending on the packet, and change packets end with a list of deleted
 * ids stamped with the pack time. Many coordinates, angles and sizes arrive as scaled integers and
 * are divided by 10 or 100 here. HandlerMobaInfo chains other decoders over one message, so each
 * consumes its section before the next begins.
 */
using System.Linq;
using System.Collections.Generic;

//接收消息格式
internal static class RecvMessageFormat
{
	/// <summary>
	/// Reads two byte-counted sections back to back, worms then fireflies, at most 255 entries
	/// each; a count of 0 yields an empty array.
	/// </summary>
	public static NormalMapInfo HandlerNormalMapInfo(MessagePack messagePack) {
        var message = messagePack.message;
		var ret = new NormalMapInfo();
        {
            byte cnt = message.ReadByte();
            var tops = new SimpleWorm[cnt];
            for (int i = 0; i < cnt; i++)
            {
                var o = new SimpleWorm();
                o.id = message.ReadUInt16();
                // Health is a 24-bit value, so it can exceed 65535, unlike the 16-bit coordinates.
                o.hp = message.ReadUInt24();
                o.x = message.ReadUInt16();
                o.y = message.ReadUInt16();
                o.name = message.ReadString();
                tops[i] = o;
            }
			ret.tops = tops;
        }
        {
            byte cnt = message.ReadByte();
            var fireflys = new RecvFirefly[cnt];
            for (int i = 0; i < cnt; i++)
            {
                var o = new RecvFirefly();
                o.id = message.ReadUInt16();
                o.itemtypeId = message.ReadByte();
                o.x = message.ReadUInt16();
                o.y = message.ReadUInt16();
                fireflys[i] = o;
            }
			ret.fireflys = fireflys;
        }
        return ret;
    }

    /// <summary>
    /// Unlike the worm section of HandlerNormalMapInfo, a type byte sits between hp and x and a
    /// 16-bit team id precedes the name, so the two layouts are not interchangeable.
    /// </summary>
    public static SimpleWorm[] HandlerWormInfo(MessagePack messagePack) {
        var message = messagePack.message;
		byte cnt = message.ReadByte();
        var wormInfo = new SimpleWorm[cnt];
        for (int i = 0; i < cnt; i++)
        {
            var o = new SimpleWorm();
            o.id = message.ReadUInt16();
            o.hp = message.ReadUInt24();
            o.wormtypeId = message.ReadByte();
            o.x = message.ReadUInt16();
            o.y = message.ReadUInt16();
            o.teamId = message.ReadUInt16();
            o.name = message.ReadString();
            wormInfo[i] = o;
        }
        return wormInfo;
    }

    /// <summary>
    /// Each player record may carry its live worm: after the fixed fields a flag byte follows, and
    /// only the value 1 means worm fields come next; any other value leaves worm unset.
    /// </summary>
    public static Player[] HandlerPlayerInMobaInfo(MessagePack messagePack)
    {
        var message = messagePack.message;
        byte cnt = message.ReadByte();
        var array = new Player[cnt];
        for (int i = 0; i < cnt; i++)
        {
            var o = new Player();
            o.uid = message.ReadUInt32();
            // xp is not in this packet and is zeroed.
            o.xp = 0;
            o.name = message.ReadString();
            o.killInMoba = message.ReadUInt16();
            o.deathInMoba = message.ReadUInt16();
            // The 48-bit value fits in a long without loss.
            o.nextBirthTime = (long)message.ReadUInt48();
            o.wormtypeId = message.ReadByte();
            o.teamId = message.ReadByte();
            if (message.ReadByte() == 1)
            {
                var worm = new SimpleWorm();
                worm.id = message.ReadUInt16();
                worm.hp = message.ReadUInt24();
                worm.x = message.ReadUInt16();
                worm.y = message.ReadUInt16();
                // The worm inherits type and team from the player record, because neither is
                // repeated in the worm fields.
                worm.wormtypeId = o.wormtypeId;
                worm.teamId = o.teamId;
                o.worm = worm;
            }
            array[i] = o;
        }
        return array;
    }

    /// <summary>
    /// Soldier records carry only id, position and a byte team id; hp and type stay at their
    /// defaults.
    /// </summary>
    public static SimpleWorm[] HandlerWormSoldierInMobaInfo(MessagePack messagePack)
    {
        var message = messagePack.message;
        byte cnt = message.ReadByte();
        var array = new SimpleWorm[cnt];
        for (int i = 0; i < cnt; i++)
        {
            var o = new SimpleWorm();
            o.id = message.ReadUInt16();
            o.x = message.ReadUInt16();
            o.y = message.ReadUInt16();
            o.teamId = message.ReadByte();

            array[i] = o;
        }
        return array;
    }

    /// <summary>
    /// Brief building records used by the MOBA snapshot. HandlerBuildingChange reads a fuller
    /// layout with 32-bit ids and buffs.
    /// </summary>
    public static RecvBuilding[] HandlerBuildingInfo(MessagePack messagePack)
    {
        var message = messagePack.message;
        byte cnt = message.ReadByte();
        var array = new RecvBuilding[cnt];
        for (int i = 0; i < cnt; i++)
        {
            var o = new RecvBuilding();
            o.id = message.ReadUInt16();
            o.x = message.ReadUInt16();
            o.y = message.ReadUInt16();
            o.teamId = message.ReadByte();
            o.buildingType = (BuildingType)message.ReadByte();
            // Any nonzero byte counts as attacked.
            o.beAttacked = message.ReadByte() == 0 ? false : true;

            array[i] = o;
        }
        return array;
    }

    /// <summary>
    /// Order matters here. Players, soldiers and buildings are read by their own decoders from the
    /// same message, then fireflies and the two kill counters, so reordering these calls misreads
    /// every later section.
    /// </summary>
    public static MobaMapInfo HandlerMobaInfo(MessagePack messagePack)
    {
        var message = messagePack.message;
        var info = new MobaMapInfo();
        info.players = HandlerPlayerInMobaInfo(messagePack);
        var wormHeroList = new List<SimpleWorm>();
        for (int i = 0, cnt = info.players.Length; i < cnt; i++)
        {
            // worm is nullable. Only players with a live worm add to wormHeros, so it can be
            // shorter than players.
            if (info.players[i].worm != null)
            {
                wormHeroList.Add(info.players[i].worm.Value);
            }
        }
        info.wormHeros = wormHeroList.ToArray();
        info.wormSoldiers = HandlerWormSoldierInMobaInfo(messagePack);
        info.buildings = HandlerBuildingInfo(messagePack);

        // Fireflies use the same layout as in HandlerNormalMapInfo, and the red and blue kill
        // totals close the packet.
        byte cnt2 = message.ReadByte();
        var fireflys = new RecvFirefly[cnt2];
        for (int i = 0; i < cnt2; i++)
        {
            var o = new RecvFirefly();
            o.id = message.ReadUInt16();
            o.itemtypeId = message.ReadByte();
            o.x = message.ReadUInt16();
            o.y = message.ReadUInt16();
            fireflys[i] = o;
        }
        info.fireflys = fireflys;

        info.redKill = message.ReadUInt16();
        info.blueKill = message.ReadUInt16();

        return info;
    }

    /// <summary>
    /// Unlike the MOBA player layout, team comes before type here and there is no name or respawn
    /// time. Each player's worm is added to wormHeros as it is read.
    /// </summary>
    public static TAMapInfo HandlerTAInfo(MessagePack messagePack)
    {
        var message = messagePack.message;
        var info = new TAMapInfo();
        byte cnt = message.ReadByte();
        var players = new Player[cnt];
        List<SimpleWorm> wormheros = new List<SimpleWorm>();
        for (int i = 0; i < cnt; i++)
        {
            var o = new Player();
            o.uid = message.ReadUInt32();
            o.teamId = message.ReadByte();
            o.wormtypeId = message.ReadByte();
            o.killInMoba = message.ReadUInt16();
            o.deathInMoba = message.ReadUInt16();
            if (message.ReadByte() == 1)
            {
                var worm = new SimpleWorm();
                worm.id = message.ReadUInt16();
                worm.hp = message.ReadUInt24();
                worm.x = message.ReadUInt16();
                worm.y = message.ReadUInt16();
                worm.wormtypeId = o.wormtypeId;
                worm.teamId = o.teamId;
                o.worm = worm;
                wormheros.Add(worm);
            }
            players[i] = o;
        }
        // Fireflies follow the players directly; no soldiers or buildings appear in this layout.
        byte cnt2 = message.ReadByte();
        var fireflys = new RecvFirefly[cnt2];
        for (int i = 0; i < cnt2; i++)
        {
            var o = new RecvFirefly();
            o.id = message.ReadUInt16();
            o.itemtypeId = message.ReadByte();
            o.x = message.ReadUInt16();
            o.y = message.ReadUInt16();
            fireflys[i] = o;
        }
        info.fireflys = fireflys;
        info.players = players;
        info.wormHeros = wormheros.ToArray();
        return info;
    }

    /// <summary>
    /// changeIdent is a bit mask in which each set bit means one field follows, in bit order. For
    /// example, 0x0003 reads a 24-bit hp then a rushing byte, and a mask of 0 returns only the id.
    /// </summary>
    public static RecvWorm HandlerWormStatus(MessagePack messagePack) {
        var message = messagePack.message;
		var wormStatus = new RecvWorm();
        var id = message.ReadUInt16();
		wormStatus.id = id;
		int changeIdent = message.ReadUInt16();
        if ((changeIdent & 0x0001) > 0)
        {
            wormStatus.hp = message.ReadUInt24();
        }
        if ((changeIdent & 0x0002) > 0)
        {
            wormStatus.rushing = message.ReadByte() == 0 ? false : true;
        }
        if ((changeIdent & 0x0004) > 0)
        {
            wormStatus.kill = message.ReadByte();
        }
        if ((changeIdent & 0x0008) > 0)
        {
            // Stored as tenths: a raw 25 becomes 2.5.
            wormStatus.nodegap = message.ReadInt16() / 10f;
        }
        if ((changeIdent & 0x0010) > 0)
        {
            wormStatus.nodes = message.ReadByte();
        }
        if ((changeIdent & 0x0020) > 0)
        {
            wormStatus.collisionWidth = message.ReadInt16() / 10f;
        }
        if ((changeIdent & 0x0040) > 0)
        {
            // vision is read as signed and cast to ushort, so the 16-bit pattern is kept as is.
            wormStatus.vision = (ushort)message.ReadInt16();
        }
        if ((changeIdent & 0x0080) > 0)
        {
            wormStatus.turnspeed = message.ReadInt16() / 10f;
        }
        return wormStatus;
    }

	/// <summary>
	/// The position is mandatory. The bit-mask tail is read only when the message still has bytes,
	/// so a bare position packet leaves the other fields at their defaults.
	/// </summary>
	public static RecvWorm HandlerPosition(MessagePack messagePack) {
        var message = messagePack.message;
        var wormStatus = new RecvWorm();
        var id = message.ReadUInt16();
        wormStatus.id = id;
        // Coordinates come in tenths: raw 1234 becomes 123.4.
        wormStatus.x = message.ReadUInt16() / 10f;
        wormStatus.y = message.ReadUInt16() / 10f;
        if (message.HasContent())
        {
            int changeIdent = message.ReadUInt16();
            if ((changeIdent & 0x0001) > 0)
            {
                wormStatus.hp = message.ReadUInt24();
            }
            if ((changeIdent & 0x0002) > 0)
            {
                wormStatus.rushing = message.ReadByte() == 0 ? false : true;
            }
            if ((changeIdent & 0x0004) > 0)
            {
                wormStatus.kill = message.ReadByte();
            }
            if ((changeIdent & 0x0008) > 0)
            {
                wormStatus.nodegap = message.ReadInt16() / 10f;
            }
            if ((changeIdent & 0x0010) > 0)
            {
                wormStatus.nodes = message.ReadByte();
            }
            if ((changeIdent & 0x0020) > 0)
            {
                wormStatus.collisionWidth = message.ReadInt16() / 10f;
            }
            if ((changeIdent & 0x0040) > 0)
            {
                wormStatus.vision = (ushort)message.ReadInt16();
            }
            if ((changeIdent & 0x0080) > 0)
            {
                wormStatus.turnspeed = message.ReadInt16() / 10f;
            }
            // This mask adds a ninth bit that HandlerWormStatus does not read: a byte direction
            // scaled over a full turn, so 64 gives 64 / 255 × 2π ≈ 1.577 radians and 255 gives 2π.
            if ((changeIdent & 0x0100) > 0) {
                wormStatus.targetD = (float)(message.ReadByte() / 255f * System.Math.PI * 2f);
            }
        }
        // Stamped with the pack time rather than a time from the payload.
        wormStatus.t = messagePack.time;
        return wormStatus;
    }

    /// <summary>
    /// Full worm records for creation or update come first, then the 16-bit ids of removed worms.
    /// Both lists have single-byte counts, so at most 255 of each per packet.
    /// </summary>
    public static RecvObjectChange<RecvWorm> HandlerWormChange(MessagePack messagePack) {
        var message = messagePack.message;
		var ret = new RecvObjectChange<RecvWorm>();

			byte wSetLen = message.ReadByte();
			var wSet = new RecvWorm[wSetLen];
			for (int objpos = 0; objpos < wSetLen; objpos++)
			{
				var worm = new RecvWorm();
				worm.id = message.ReadUInt16();
				// Direction and target direction arrive in hundredths: raw 314 becomes 3.14.
				worm.d = message.ReadUInt16() / 100f;
				worm.targetD = message.ReadUInt16() / 100f;
				worm.hp = message.ReadUInt24();
				worm.rushing = message.ReadByte() == 0 ? false : true;
				worm.kill = message.ReadByte();
				worm.death = message.ReadByte();
                worm.nodegap = message.ReadInt16() / 10f;
                worm.nodes = message.ReadByte();
                worm.collisionWidth = message.ReadInt16() / 10f;
                worm.vision = (ushort)message.ReadInt16();
                worm.turnspeed = message.ReadInt16() / 10f;
                worm.alive = message.ReadByte() == 0 ? false : true;
                worm.wormtypeId = message.ReadByte();
                worm.skinId = message.ReadByte();
                // Team id is 16 bits here, as in HandlerWormInfo, but a single byte in the MOBA
                // decoders.
                worm.teamId = message.ReadUInt16();
                worm.level = message.ReadByte();
                worm.star_level = message.ReadByte();
                worm.identity = (WormIdentity)message.ReadByte();

				worm.name = message.ReadString();

				// Body nodes use a 16-bit count, and each node is an x,y pair in tenths, so raw
				// 1234 and 567 give (123.4, 56.7).
				int bodyLen = message.ReadUInt16();
				worm.body = new List<float[]>();
				for (int i = 0; i < bodyLen; i++) {
					float[] node = new float[2];
                    node[0] = message.ReadUInt16() / 10f;
                    node[1] = message.ReadUInt16() / 10f;
					worm.body.Add (node);
				}

                // Item effects in use follow the body, each a type byte and a 48-bit start time.
                byte itemCnt = message.ReadByte();
                worm.effectItems = new List<RecvUseItem>();
                for (int i = 0; i < itemCnt; i++)
                {
                    var useItem = new RecvUseItem();
                    useItem.itemtypeId = message.ReadByte();
                    useItem.beginTime = (long)message.ReadUInt48();
                    worm.effectItems.Add(useItem);
                }

                // Buff records use the same layout as HandlerBuffEffect without the toUnitId
                // field.
                byte buffCnt = message.ReadByte();
                worm.effectBuffs = new List<RecvEffectInfo>();
                for (int i = 0; i < buffCnt; i++)
                {
                    var effect = new RecvEffectInfo();
                    effect.id = message.ReadUInt32();
                    effect.fromUnitId = message.ReadUInt16();
                    effect.itemtypeId = message.ReadByte();
                    effect.itemtypeBuffId = message.ReadByte();
                    effect.width = message.ReadUInt16();
                    effect.superposition = message.ReadByte();
                    effect.beginTime = (long)message.ReadUInt48();
                    effect.endTime = (long)message.ReadUInt48();
                    worm.effectBuffs.Add(effect);
                }
                
                wSet[objpos] = worm;
			}
			ret.objects = wSet;
			
			byte delLen = message.ReadByte();
			ret.ids = new uint[delLen];
			for (int i = 0; i < delLen; i++) {
                // Deleted worm ids are 16 bits, as are deleted star ids, whereas buildings,
                // fireflies, flyers and fields send 32-bit deleted ids.
                uint o = message.ReadUInt16();
				ret.ids[i] = o;
			}
        ret.deleteTime = messagePack.time;

		return ret;
    }


    /// <summary>
    /// Unlike the MOBA building layout, this one uses a UInt16 count, 32-bit ids, 16-bit team ids,
    /// max and current hit points and an attached buff list.
    /// </summary>
    public static RecvObjectChange<RecvBuilding> HandlerBuildingChange(MessagePack messagePack)
    {
        var message = messagePack.message;
        var ret = new RecvObjectChange<RecvBuilding>();

        ushort len = message.ReadUInt16();
        var objs = new RecvBuilding[len];
        for (int i = 0; i < len; i++)
        {
            var building = new RecvBuilding();
            building.id = message.ReadUInt32();
            building.x = message.ReadUInt16();
            building.y = message.ReadUInt16();
            building.width = message.ReadUInt16();
            building.teamId = message.ReadUInt16();
            building.maxHp = message.ReadUInt24();
            building.hp = message.ReadUInt24();
            building.attackDistance = message.ReadUInt16();
            building.buildingType = (BuildingType)message.ReadByte();

            byte buffCnt = message.ReadByte();
            building.effectBuffs = new List<RecvEffectInfo>();
            for (int j = 0; j < buffCnt; j++)
            {
                var effect = new RecvEffectInfo();
                effect.id = message.ReadUInt32();
                effect.fromUnitId = message.ReadUInt16();
                effect.itemtypeId = message.ReadByte();
                effect.itemtypeBuffId = message.ReadByte();
                effect.width = message.ReadUInt16();
                effect.superposition = message.ReadByte();
                effect.beginTime = (long)message.ReadUInt48();
                effect.endTime = (long)message.ReadUInt48();
                building.effectBuffs.Add(effect);
            }

            objs[i] = building;
        }
        ret.objects = objs;

        // The deleted-id list has a byte count but 32-bit ids.
        byte delLen = message.ReadByte();
        ret.ids = new uint[delLen];
        for (int i = 0; i < delLen; i++)
        {
            uint o = message.ReadUInt32();
            ret.ids[i] = o;
        }
        ret.deleteTime = messagePack.time;
        return ret;
    }


    /// <summary>
    /// Only the id and a 24-bit hp are read; no coordinates are in this packet.
    /// </summary>
    public static RecvBuilding HandlerBuildingPosition(MessagePack messagePack)
    {
        var message = messagePack.message;
        return new RecvBuilding
        {
            id = message.ReadUInt16(),
            hp = message.ReadUInt24(),
        };
    }

    /// <summary>
    /// Firefly changes: a 16-bit count of records, then a byte count of 32-bit deleted ids.
    /// </summary>
    public static RecvObjectChange<RecvFirefly> HandlerFireflyChange(MessagePack messagePack) {
        var message = messagePack.message;
		var ret = new RecvObjectChange<RecvFirefly>();

            ushort fSetLen = message.ReadUInt16();
			var fSet = new RecvFirefly[fSetLen];
			for (int objpos = 0; objpos < fSetLen; objpos++)
			{
				var fl = new RecvFirefly();
				fl.id = message.ReadUInt32();
                // x and y here are signed 16-bit whole values, not tenths, while
                // HandlerFireflyPosition reads signed 24-bit tenths.
                fl.x = message.ReadInt16();
                fl.y = message.ReadInt16();
                fl.width = message.ReadUInt16();
                fl.itemtypeId = message.ReadByte();
                fl.d = message.ReadUInt16() / 100f;
                fl.rushing = message.ReadByte() == 0 ? false : true;
				fSet[objpos] = fl;
			}
			ret.objects = fSet;
			
			byte delLen = message.ReadByte();
			ret.ids = new uint[delLen];
			for (int i = 0; i < delLen; i++) {
                uint o = message.ReadUInt32();
				ret.ids[i] = o;
			}
			ret.deleteTime = messagePack.time;
		return ret;
    }
	
	/// <summary>
	/// Positions are signed 24-bit tenths, so raw -150 becomes -15.0. The id is 16 bits even though
	/// change packets use 32-bit firefly ids.
	/// </summary>
	public static RecvFirefly HandlerFireflyPosition(MessagePack messagePack) {
        var message = messagePack.message;
        var fl = new RecvFirefly();
        fl.id = message.ReadUInt16();
        fl.x = message.ReadInt24() / 10f;
        fl.y = message.ReadInt24() / 10f;
        fl.rushing = message.ReadByte() == 0 ? false : true;
        fl.t = messagePack.time;
        return fl;
    }

	/// <summary>
	/// Flyer changes use 16-bit counts for both the records and the deleted ids.
	/// </summary>
	public static RecvObjectChange<RecvFlyer> HandlerFlyerChange(MessagePack messagePack) {
        var message = messagePack.message;
		var ret = new RecvObjectChange<RecvFlyer>();

            ushort fSetLen = message.ReadUInt16();
        var fSet = new RecvFlyer[fSetLen];
        for (int objpos = 0; objpos < fSetLen; objpos++)
        {
            var f = new RecvFlyer();
            f.id = message.ReadUInt32();
            f.x = message.ReadUInt16();
            f.y = message.ReadUInt16();
            // Team id is sent as 16 bits and cast to byte, keeping only the low 8 bits: 0x0102
            // becomes 2.
            f.teamId = (byte)message.ReadUInt16();
            f.width = message.ReadUInt16();
            f.itemtypeId = message.ReadByte();
            fSet[objpos] = f;
        }
        ret.objects = fSet;
			
			int delLen = message.ReadUInt16();
			ret.ids = new uint[delLen];
			for (int i = 0; i < delLen; i++) {
                uint o = message.ReadUInt32();
				ret.ids[i] = o;
			}
			ret.deleteTime = messagePack.time;
		return ret;
    }

	/// <summary>
	/// Flyer positions are unsigned tenths with the pack time attached.
	/// </summary>
	public static RecvFlyer HandlerFlyerPosition(MessagePack messagePack) {
        var message = messagePack.message;
        var f = new RecvFlyer();
        f.id = message.ReadUInt16();
        f.x = message.ReadUInt16() / 10f;
        f.y = message.ReadUInt16() / 10f;
        f.t = messagePack.time;
        return f;
    }

	/// <summary>
	/// Reads the victim, then the killer, each as type, name, worm type and team. A byte-counted
	/// list of extra tags and the spot as whole coordinates follow.
	/// </summary>
	public static RecvBattlefieldInfoBroadcast HandleDeadBroadcast(MessagePack messagePack) {
        var msg = messagePack.message;

        var ret = new RecvBattlefieldInfoBroadcast();
        ret.deadType = (ObjectType)msg.ReadByte();
        ret.deadName = msg.ReadString();
        ret.deadWormtypeId = msg.ReadByte();
        ret.deadTeamId = msg.ReadByte();

        ret.killerType = (ObjectType)msg.ReadByte();
        ret.killerName = msg.ReadString();
        ret.killerWormtypeId = msg.ReadByte();
        ret.killerTeamId = msg.ReadByte();

        // cnt may be 0, which leaves an empty tag array.
        int cnt = msg.ReadByte();
        ret.battlefieldInfoExtraTypes = new BattlefieldInfoExtraType[cnt];
        for (int i = 0; i < cnt; i++)
        {
            ret.battlefieldInfoExtraTypes[i] = (BattlefieldInfoExtraType)msg.ReadByte();
        }

        ret.x = msg.ReadUInt16();
        ret.y = msg.ReadUInt16();

        return ret;
    }

    /// <summary>
    /// Star records hold a byte hp and a color byte; both counts and the deleted ids are 16 bits.
    /// </summary>
    public static RecvObjectChange<RecvStar> HandlerStarChange(MessagePack messagePack)
    {
        var message = messagePack.message;
        var ret = new RecvObjectChange<RecvStar>();

        ushort setLen = message.ReadUInt16();
        var set = new RecvStar[setLen];
        for (int i = 0; i < setLen; i++)
        {
            var o = new RecvStar();
            o.id = message.ReadUInt16();
            o.x = message.ReadUInt16();
            o.y = message.ReadUInt16();
            o.hp = message.ReadByte();
            o.colorN = message.ReadByte();
            set[i] = o;
        }
        ret.objects = set;

        ushort delLen = message.ReadUInt16();
        ret.ids = new uint[delLen];
        for (int i = 0; i < delLen; i++)
        {
            ushort o = message.ReadUInt16();
            ret.ids[i] = o;
        }
        ret.deleteTime = messagePack.time;

        return ret;
    }

	/// <summary>
	/// Food id and eater id are 16 bits; foodType tells which kind of object was eaten.
	/// </summary>
	public static RecvEat HandlerEat(MessagePack messagePack) {
        var message = messagePack.message;
        var ret = new RecvEat();
        ret.foodId = message.ReadUInt16();
        ret.wormId = message.ReadUInt16();
        ret.foodType = (ObjectType)message.ReadByte();
        return ret;
    }

	/// <summary>
	/// Both ids are 32 bits, and each type byte tells which object family its id refers to.
	/// </summary>
	public static RecvDead HandlerDead(MessagePack messagePack) {
        var message = messagePack.message;
        var dead = new RecvDead();
        dead.deadId = message.ReadUInt32();
        dead.killerId = message.ReadUInt32();
        dead.deadType = (ObjectType)message.ReadByte();
        dead.killerType = (ObjectType)message.ReadByte();
        dead.time = messagePack.time;
        return dead;
    }

	public static WatchInfo HandlerWatchInfo(MessagePack messagePack) {
        var message = messagePack.message;
        var ret = new WatchInfo();
        ret.wormId = message.ReadUInt16();
        // Only the value 1 grants control; any other byte means watch-only.
        ret.canControl = message.ReadByte() == 1;
        ret.endTime = (long)message.ReadUInt48();
        return ret;
    }

    /// <summary>
    /// Reads a key string then a value string, the order in which SendMessageFormat.KeyValue writes
    /// them.
    /// </summary>
    public static KeyValue HandleKeyValue(MessagePack messagePack)
    {
        var message = messagePack.message;
        var kv = new KeyValue();
        kv.key = message.ReadString();
        kv.value = message.ReadString();
        return kv;
    }

    /// <summary>
    /// A single item use: a 16-bit user id, the item type and a 48-bit start time, the same pair
    /// HandlerWormChange lists for each worm.
    /// </summary>
    public static RecvUseItem HandlerUseItem(MessagePack messagePack)
    {
        var message = messagePack.message;
        var o = new RecvUseItem();
        o.id = message.ReadUInt16();
        o.itemtypeId = message.ReadByte();
        o.beginTime = (long)message.ReadUInt48();
        return o;
    }

    /// <summary>
    /// A full buff record with both source and target units and begin and end times of 48 bits
    /// each.
    /// </summary>
    public static RecvEffectInfo HandlerBuffEffect(MessagePack messagePack)
    {
        var message = messagePack.message;
        var o = new RecvEffectInfo();
        o.id = message.ReadUInt32();
        o.fromUnitId = message.ReadUInt16();
        o.toUnitId = message.ReadUInt16();
        o.itemtypeId = message.ReadByte();
        o.itemtypeBuffId = message.ReadByte();
        o.width = message.ReadUInt16();
        o.superposition = message.ReadByte();
        o.beginTime = (long)message.ReadUInt48();
        o.endTime = (long)message.ReadUInt48();
        return o;
    }

    /// <summary>
    /// Only the id and target are sent; realEndTime comes from the pack time, marking when the buff
    /// actually ended.
    /// </summary>
    public static RecvEffectInfo HandleBuffExpire(MessagePack messagePack)
    {
        var message = messagePack.message;
        var o = new RecvEffectInfo();
        o.id = message.ReadUInt32();
        o.toUnitId = message.ReadUInt16();
        o.realEndTime = messagePack.time;
        return o;
    }

    /// <summary>
    /// Field records carry a 48-bit begin time and are each stamped with the pack time. Both counts
    /// are 16 bits, and deleted ids are 32 bits.
    /// </summary>
    public static RecvObjectChange<RecvField> HandlerFieldChange(MessagePack messagePack)
    {
        var message = messagePack.message;
        var ret = new RecvObjectChange<RecvField>();

        ushort setLen = message.ReadUInt16();
        var set = new RecvField[setLen];
        for (int i = 0; i < setLen; i++)
        {
            var o = new RecvField();
            o.id = message.ReadUInt32();
            o.x = message.ReadUInt16();
            o.y = message.ReadUInt16();
            o.teamId = message.ReadUInt16();
            o.fromUnitId = message.ReadUInt16();
            o.width = message.ReadUInt16();
            o.itemtypeId = message.ReadByte();
            o.beginTime = (long)message.ReadUInt48();
            o.t = messagePack.time;
            set[i] = o;
        }
        ret.objects = set;

        ushort delLen = message.ReadUInt16();
        ret.ids = new uint[delLen];
        for (int i = 0; i < delLen; i++)
        {
            uint o = message.ReadUInt32();
            ret.ids[i] = o;
        }
        ret.deleteTime = messagePack.time;

        return ret;
    }

    /// <summary>
    /// Position update for one field: a 16-bit id, whole coordinates and width, stamped with the
    /// pack time.
    /// </summary>
    public static RecvField HandlerFieldPosition(MessagePack messagePack)
    {
        var message = messagePack.message;
        var o = new RecvField();
        o.id = message.ReadUInt16();
        o.x = message.ReadUInt16();
        o.y = message.ReadUInt16();
        o.width = message.ReadUInt16();
        o.t = messagePack.time;
        return o;
    }

    /// <summary>
    /// The bonus content is a free-form string read after a 16-bit id.
    /// </summary>
    public static RecvBonusInfo HandlerBonusInfo(MessagePack messagePack)
    {
        var message = messagePack.message;
        var o = new RecvBonusInfo();
        o.id = message.ReadUInt16();
        o.content = message.ReadString();
        return o;
    }
}
