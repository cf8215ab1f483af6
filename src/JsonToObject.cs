/*
 * Turns server JSON responses into the game's model objects using LitJson. Each public parser
 * reads the top-level "code" first and copies it onto the result. Only when that code is 200 does
 * it walk the payload and fill typed fields by casting each JsonData node to int, long or string.
 * UserToObject hands the nested "user" object to JsonCommon, which fills both the profile and its
 * "user_count" counters. RankToObject repeats that same mapping inline for every ranking entry,
 * and WormToObject builds a list of worm types with skin index lists. Nothing here catches
 * exceptions, so a missing key or a value of an unexpected JSON type makes the cast fail and the
 * exception reaches the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class JsonToObject{
	/// <summary>
	/// Builds a RankUser from a ranking response whose "userCount" array holds one object per
	/// ranked player. Each object carries the counters at its top level and the profile under its
	/// "user" key. The result is one UserModel.User per array element, in array order, so list
	/// index i is the i-th entry of the response.
	/// </summary>
	public static RankUser RankToObject(string jsonStr){
		RankUser userList = new RankUser ();
		JsonData userData = JsonMapper.ToObject(jsonStr);
		// The status code is read before anything else, so a response without "code" fails here
		// even when it has no payload.
		int code = (int)userData["code"];
		userList.code=code;
		// For any code other than 200, the RankUser comes back with only code set and userCount
		// left null, not empty. For example, {"code":500} yields code 500 and a null list, so
		// callers must check code before reading userCount.
		if(code==200){
			JsonData a1 = userData["userCount"];
			int length = userData["userCount"].Count;
			// An empty "userCount" array gives a zero-length loop, so the result is an empty,
			// non-null list.
			userList.userCount = new List<UserModel.User>();
			for (int i = 0; i < length; i++) {
				// A fresh UserModel is built only as a holder for userr. Only model.userr is added
				// to the list, and the wrapper is dropped at the end of the iteration.
				UserModel model = new UserModel ();
				model.userr = new UserModel.User ();	
				model.userr.innerUser = new UserModel.User.user_count ();
				JsonData a = a1[i];
				// These counter keys match the ones JsonCommon reads, except that universal_shard
				// and day_candy_limit are not read here, so ranking entries keep the default
				// values for those two fields.
				model.userr.innerUser.uid = (int)a["uid"];
				model.userr.innerUser.level = (int)a["level"];
				model.userr.innerUser.play_count = (int)a["play_count"];
				model.userr.innerUser.candy_sum = (int)a["candy_sum"];
				model.userr.innerUser.score_sum = (int)a["score_sum"];
				model.userr.innerUser.kill_sum = (int)a["kill_sum"];
				model.userr.innerUser.invite_count = (int)a["invite_count"];
				model.userr.innerUser.day_kill_sum = (int)a["day_kill_sum"];
				model.userr.innerUser.day_candy_sum = (int)a["day_candy_sum"];
				model.userr.innerUser.life_kill_max = (int)a["life_kill_max"];
				model.userr.innerUser.day_mission_count = (int)a["day_mission_count"];
				model.userr.innerUser.day_diamondtocandy_count = (int)a["day_diamondtocandy_count"];
				model.userr.innerUser.normal_all_score_max = (int)a["normal_all_score_max"];
				model.userr.innerUser.normal_all_kill_max = (int)a["normal_all_kill_max"];
				model.userr.innerUser.normal_month_score_max = (int)a["normal_month_score_max"];
				model.userr.innerUser.normal_month_kill_max = (int)a["normal_month_kill_max"];
				model.userr.innerUser.normal_week_score_max = (int)a["normal_week_score_max"];
				model.userr.innerUser.normal_week_kill_max = (int)a["normal_week_kill_max"];
				model.userr.innerUser.normal_day_score_max = (int)a["normal_day_score_max"];
				model.userr.innerUser.normal_day_kill_max = (int)a["normal_day_kill_max"];
				model.userr.innerUser.normal_all_champion_count = (int)a["normal_all_champion_count"];
				model.userr.innerUser.normal_all_play_count = (int)a["normal_all_play_count"];
				model.userr.innerUser.normal_day_play_count = (int)a["normal_day_play_count"];
				model.userr.innerUser.normal_week_champion_count = (int)a["normal_week_champion_count"];
				model.userr.innerUser.normal_month_champion_count = (int)a["normal_month_champion_count"];
				model.userr.innerUser.ta_all_play_count = (int)a["ta_all_play_count"];
				model.userr.innerUser.ta_all_win_count = (int)a["ta_all_win_count"];
				model.userr.innerUser.ta_day_win_count = (int)a["ta_day_win_count"];
				model.userr.innerUser.ta_month_win_count = (int)a["ta_month_win_count"];
				model.userr.innerUser.ta_week_win_count = (int)a["ta_week_win_count"];
				model.userr.innerUser.timing_all_score_max = (int)a["timing_all_score_max"];
				model.userr.innerUser.timing_all_kill_max = (int)a["timing_all_kill_max"];
				model.userr.innerUser.timing_month_score_max = (int)a["timing_month_score_max"];
				model.userr.innerUser.timing_month_kill_max = (int)a["timing_month_kill_max"];
				model.userr.innerUser.timing_week_score_max = (int)a["timing_week_score_max"];
				model.userr.innerUser.timing_week_kill_max = (int)a["timing_week_kill_max"];
				model.userr.innerUser.timing_day_score_max = (int)a["timing_day_score_max"];
				model.userr.innerUser.timing_day_kill_max = (int)a["timing_day_kill_max"];
				model.userr.innerUser.timing_all_champion_count = (int)a["timing_all_champion_count"];
				model.userr.innerUser.timing_day_play_count = (int)a["timing_day_play_count"];
				model.userr.innerUser.moba_all_play_count = (int)a["moba_all_play_count"];
				model.userr.innerUser.moba_all_win_count = (int)a["moba_all_win_count"];
				model.userr.innerUser.moba_all_kill_sum = (int)a["moba_all_kill_sum"];
				model.userr.innerUser.moba_all_death_sum = (int)a["moba_all_death_sum"];
				model.userr.innerUser.moba_day_win_count = (int)a["moba_day_win_count"];
				model.userr.innerUser.moba_week_win_count = (int)a["moba_week_win_count"];
				model.userr.innerUser.moba_month_win_count = (int)a["moba_month_win_count"];
				model.userr.innerUser.worm_all_buy_count = (int)a["worm_all_buy_count"];
				model.userr.innerUser.worm_all_levelup_count = (int)a["worm_all_levelup_count"];
				model.userr.innerUser.worm_day_levelup_count = (int)a["worm_day_levelup_count"];
				model.userr.innerUser.worm_level_max = (int)a["worm_level_max"];	
				model.userr.innerUser.month_signin_count = (int)a["month_signin_count"];
				// The two dates are stored as the raw strings from the response, without any
				// parsing.
				model.userr.innerUser.signin_last_day = (string)a["signin_last_day"];
				model.userr.innerUser.created_at = (string)a["created_at"];		
				// If the indexer returns null for "signs", the signs list stays null rather than
				// becoming an empty list. Otherwise each element is stored through ToString,
				// whatever its JSON type.
				JsonData a2 = a["signs"];
				if(a2 != null){
					model.userr.innerUser.signs = new List<string>();
					for (int j = 0; j < a2.Count; j++) {
						model.userr.innerUser.signs.Add(a2[j].ToString());
					}
				}
				// This reaches the same array element as a, just through the full path, and takes
				// its nested "user" profile object.
				JsonData b = userData["userCount"][i]["user"];
				// The profile mapping matches JsonCommon's except that is_guest is not read, so
				// ranking profiles keep that field's default value.
				model.userr.uid= (int)b["uid"];
				model.userr.nickname=(string)b["nickname"];
				model.userr.avatar=(string)b["avatar"];
				model.userr.balance = (int)b["balance"];
				model.userr.xp = (int)b["xp"];
				model.userr.level = (int)b["level"];
				model.userr.gold_balance = (int)b["gold_balance"];
				model.userr.worm_count = (int)b["worm_count"];
				model.userr.created_at = (string)b["created_at"];
				model.userr.realname = (string)b["realname"];
				model.userr.national_id = (string)b["national_id"];
				model.userr.realname_checked = (int)b["realname_checked"];
				model.userr.invite_code = (int)b["invite_code"];
				model.userr.user_agreement = (int)b["user_agreement"];
				// The entry is appended only after both its counters and its profile are filled,
				// so a cast failing partway stops the whole parse and leaves no half-built entry
				// in the returned list.
				userList.userCount.Add(model.userr);
			}
			return userList;
		}else{
			return userList;
		}
	}
	/// <summary>
	/// Parses a single-user response into a UserModel. On code 200 it creates userr and then
	/// delegates to JsonCommon, passing the "user" object. For any other code it returns the model
	/// with only code set and userr left null.
	/// </summary>
	public static UserModel UserToObject (string response){
		UserModel model = new UserModel ();
		JsonData userData = JsonMapper.ToObject(response);
		int code = (int)userData["code"];
        model.code=code;
		if(code==200){
            // userr has to exist before JsonCommon runs, because JsonCommon writes straight into
            // model.userr without creating it.
            model.userr = new UserModel.User();
            JsonData uu = userData["user"];
			return JsonCommon(model,uu);
		}else {
			return model;
		}
	}

	/// <summary>
	/// Fills model.userr from a user JSON object and its nested "user_count" object, and returns
	/// the same model instance it was given. The caller must already have set model.userr, since
	/// this method writes into it directly.
	/// </summary>
	private static UserModel JsonCommon(UserModel model,JsonData uu){
		model.userr.uid= (int)uu["uid"];
		model.userr.nickname=(string)uu["nickname"];
		model.userr.avatar=(string)uu["avatar"];
		model.userr.balance = (int)uu["balance"];
		model.userr.xp = (int)uu["xp"];
		model.userr.level = (int)uu["level"];
		model.userr.gold_balance = (int)uu["gold_balance"];
		model.userr.worm_count = (int)uu["worm_count"];
		model.userr.created_at = (string)uu["created_at"];
		model.userr.realname = (string)uu["realname"];
		model.userr.national_id = (string)uu["national_id"];
		model.userr.realname_checked = (int)uu["realname_checked"];
		// is_guest is read only on this path, and not by RankToObject.
		model.userr.is_guest = (int)uu["is_guest"];
		model.userr.invite_code = (int)uu["invite_code"];
		model.userr.user_agreement = (int)uu["user_agreement"];
		// The counters object is always replaced here, so any counters that were on userr before
		// are discarded.
		model.userr.innerUser = new UserModel.User.user_count ();
		JsonData aa = uu["user_count"];
		model.userr.innerUser.level = (int)aa["level"];
		model.userr.innerUser.uid = (int)aa["uid"];
		model.userr.innerUser.play_count = (int)aa["play_count"];
		model.userr.innerUser.candy_sum = (int)aa["candy_sum"];
		model.userr.innerUser.score_sum = (int)aa["score_sum"];
		model.userr.innerUser.kill_sum = (int)aa["kill_sum"];
		// universal_shard and day_candy_limit are read only here, and not in RankToObject.
		model.userr.innerUser.universal_shard = (int)aa["universal_shard"];
		model.userr.innerUser.invite_count = (int)aa["invite_count"];
		model.userr.innerUser.day_kill_sum = (int)aa["day_kill_sum"];
		model.userr.innerUser.day_candy_sum = (int)aa["day_candy_sum"];
		model.userr.innerUser.day_candy_limit = (int)aa["day_candy_limit"];
		model.userr.innerUser.life_kill_max = (int)aa["life_kill_max"];
		model.userr.innerUser.day_mission_count = (int)aa["day_mission_count"];
		model.userr.innerUser.day_diamondtocandy_count = (int)aa["day_diamondtocandy_count"];
		model.userr.innerUser.normal_all_score_max = (int)aa["normal_all_score_max"];
		model.userr.innerUser.normal_all_kill_max = (int)aa["normal_all_kill_max"];
		model.userr.innerUser.normal_month_score_max = (int)aa["normal_month_score_max"];
		model.userr.innerUser.normal_month_kill_max = (int)aa["normal_month_kill_max"];
		model.userr.innerUser.normal_week_score_max = (int)aa["normal_week_score_max"];
		model.userr.innerUser.normal_week_kill_max = (int)aa["normal_week_kill_max"];
		model.userr.innerUser.normal_day_score_max = (int)aa["normal_day_score_max"];
		model.userr.innerUser.normal_day_kill_max = (int)aa["normal_day_kill_max"];
		model.userr.innerUser.normal_all_champion_count = (int)aa["normal_all_champion_count"];
		model.userr.innerUser.normal_all_play_count = (int)aa["normal_all_play_count"];
		model.userr.innerUser.normal_day_play_count = (int)aa["normal_day_play_count"];
		model.userr.innerUser.normal_week_champion_count = (int)aa["normal_week_champion_count"];
		model.userr.innerUser.normal_month_champion_count = (int)aa["normal_month_champion_count"];
		model.userr.innerUser.ta_all_play_count = (int)aa["ta_all_play_count"];
		model.userr.innerUser.ta_all_win_count = (int)aa["ta_all_win_count"];
		model.userr.innerUser.ta_day_win_count = (int)aa["ta_day_win_count"];
		model.userr.innerUser.ta_month_win_count = (int)aa["ta_month_win_count"];
		model.userr.innerUser.ta_week_win_count = (int)aa["ta_week_win_count"];
		model.userr.innerUser.timing_all_score_max = (int)aa["timing_all_score_max"];
		model.userr.innerUser.timing_all_kill_max = (int)aa["timing_all_kill_max"];
		model.userr.innerUser.timing_month_score_max = (int)aa["timing_month_score_max"];
		model.userr.innerUser.timing_month_kill_max = (int)aa["timing_month_kill_max"];
		model.userr.innerUser.timing_week_score_max = (int)aa["timing_week_score_max"];
		model.userr.innerUser.timing_week_kill_max = (int)aa["timing_week_kill_max"];
		model.userr.innerUser.timing_day_score_max = (int)aa["timing_day_score_max"];
		model.userr.innerUser.timing_day_kill_max = (int)aa["timing_day_kill_max"];
		model.userr.innerUser.timing_all_champion_count = (int)aa["timing_all_champion_count"];
		model.userr.innerUser.timing_day_play_count = (int)aa["timing_day_play_count"];
		model.userr.innerUser.moba_all_play_count = (int)aa["moba_all_play_count"];
		model.userr.innerUser.moba_all_win_count = (int)aa["moba_all_win_count"];
		model.userr.innerUser.moba_all_kill_sum = (int)aa["moba_all_kill_sum"];
		model.userr.innerUser.moba_all_death_sum = (int)aa["moba_all_death_sum"];
		model.userr.innerUser.moba_day_win_count = (int)aa["moba_day_win_count"];
		model.userr.innerUser.moba_week_win_count = (int)aa["moba_week_win_count"];
		model.userr.innerUser.moba_month_win_count = (int)aa["moba_month_win_count"];
		model.userr.innerUser.worm_all_buy_count = (int)aa["worm_all_buy_count"];
		model.userr.innerUser.worm_all_levelup_count = (int)aa["worm_all_levelup_count"];
		model.userr.innerUser.worm_day_levelup_count = (int)aa["worm_day_levelup_count"];
		model.userr.innerUser.worm_level_max = (int)aa["worm_level_max"];	
		model.userr.innerUser.month_signin_count = (int)aa["month_signin_count"];
		model.userr.innerUser.signin_last_day = (string)aa["signin_last_day"];
		model.userr.innerUser.created_at = (string)aa["created_at"];		
		// As in RankToObject, a null "signs" leaves the list null, and each element is stored
		// through ToString.
		JsonData aa2 = aa["signs"];
		if(aa2 != null){
			model.userr.innerUser.signs = new List<string>();
			for (int i = 0; i < aa2.Count; i++) {
				model.userr.innerUser.signs.Add(aa2[i].ToString());
			}
		}

		return model;
	}

	/// <summary>
	/// Parses the worm-type catalogue into a WormModel. On code 200, wormtypes becomes a list with
	/// one WormType per element of the "wormtypes" array, in array order. On any other code,
	/// wormtypes is left unset and only code is filled.
	/// </summary>
	public static WormModel WormToObject (string response){
		WormModel model = new WormModel ();
		JsonData userData = JsonMapper.ToObject(response);
		int code = (int)userData["code"];
        model.code = code;
        if (code==200) {
			// The list is built locally and assigned only after the loop finishes, so a cast that
			// fails partway never leaves model holding a half-built list.
			List<WormModel.WormType> wt = new List<WormModel.WormType>();
			JsonData a1 = userData["wormtypes"];
			for (int i = 0; i < a1.Count; i++) {
				WormModel.WormType m = new WormModel.WormType();
				m.id = (int)a1[i]["id"];
				m.visible = (int)a1[i]["visible"];
				m.free = (int)a1[i]["free"];
				m.name_zh = (string)a1[i]["name_zh"];
				m.name_en = (string)a1[i]["name_en"];
				m.price = (int)a1[i]["price"];
				m.gold_price = (int)a1[i]["gold_price"];
				m.img_url = (string)a1[i]["img_url"];
				m.colorN = (int)a1[i]["colorN"];
				// Each skin holds three int lists copied element by element from the "body",
				// "head" and "tail" arrays. An empty JSON array gives an empty list. All three
				// arrays must be present, since each one's Count is read.
				JsonData aa = a1[i]["skin"];			
				WormModel.Skin s = new WormModel.Skin();
				s.body = new List<int>();
				s.head = new List<int>();
				s.tail = new List<int>();
				JsonData aa0 = aa["body"];
				JsonData aa1 = aa["head"];
				JsonData aa2 = aa["tail"];
				for (int j = 0; j < aa0.Count; j++) {
					s.body.Add((int)aa0[j]);
				}
				for (int j = 0; j < aa1.Count; j++) {
					s.head.Add((int)aa1[j]);
				}
				for (int j = 0; j < aa2.Count; j++) {
					s.tail.Add((int)aa2[j]);
				}
				m.skin = s;
				// r_speed is cast to long while every other worm stat uses int, so the JSON value
				// has to be readable as a long for this cast to succeed.
				m.r_speed = (long)a1[i]["r_speed"];
				m.r_magnet = (int)a1[i]["r_magnet"];
				m.r_length = (int)a1[i]["r_length"];
				m.r_collision = (int)a1[i]["r_collision"];
				wt.Add(m);
			}
			model.wormtypes = wt;				
		}else{
			JsonData aa = JsonMapper.ToObject(response);
			string msg = (string)userData["msg"];
		}
		// The model is returned on both branches, so callers tell success from failure only by
		// model.code.
		return model;
	}
}
