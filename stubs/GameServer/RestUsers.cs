// The game server stand-in: the REST routes of accounts (guest, e-mail, password reset), profiles,
// real-name data, invite codes, tutorial signs, missions, monthly sign-in and mails.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameServer
{
    public partial class Rest
    {
        static object Login(User u) => new { code = 200, token = u.token, uid = u.uid };

        void Accounts()
        {
            On("POST", "/users/loginByDeviceId", r =>
            {
                string device = r.S("device_id");
                if (string.IsNullOrEmpty(device)) return Err(1023, "设备号不能为空！");
                return Login(st.Users.Values.FirstOrDefault(x => x.is_guest == 1 && x.deviceId == device) ?? st.NewUser(null, null, device, r.S("channel")));
            });
            On("POST", "/users/login", r =>
            {
                User u = st.Users.Values.FirstOrDefault(x => x.email != null && x.email == r.S("email"));
                return u == null ? Err(1002, "账号不存在！") : u.password != r.S("password") ? Err(1026, "密码错误！") : Login(u);
            });
            On("POST", "/users", r =>
            {
                string email = r.S("email") ?? "", password = r.S("password") ?? "";
                if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+$")) return Err(1023, "邮箱格式不正确！");
                if (password.Length < 6 || password.Length > 20) return Err(1027, "密码的长度为6-20！");
                if (st.Users.Values.Any(x => x.email == email)) return Err(1005, "该邮箱已被注册！");
                return Login(st.NewUser(email, password, null, r.S("channel")));
            });
            // There is no mail here: the code is printed to stderr and kept in State.VerifyCodes.
            On("POST", "/verifyCode/send", r =>
            {
                string email = r.S("email");
                if (!st.Users.Values.Any(x => x.email != null && x.email == email)) return Err(1002, "该邮箱未注册！");
                st.VerifyCodes[email] = st.Rand.Next(100000, 1000000).ToString();
                Console.Error.WriteLine("[GameServer] verify code for " + email + ": " + st.VerifyCodes[email]);
                return Done;
            });
            On("POST", "/verifyCode/verify", r =>
            {
                string email = r.S("email") ?? "";
                if (!st.VerifyCodes.TryGetValue(email, out string code) || code != r.S("code")) return Err(1024, "验证码错误！");
                st.VerifyCodes.Remove(email);
                string token = Guid.NewGuid().ToString("N");
                st.ResetTokens[token] = email;
                return new { code = 200, verifyCodeToken = token };
            });
            On("POST", "/users/resetPassword", r =>
            {
                string password = r.S("password") ?? "";
                if (!st.ResetTokens.TryGetValue(r.S("verifyCodeToken") ?? "", out string email) || email != r.S("email")) return Err(1024, "验证已失效，请重新获取验证码！");
                if (password.Length < 6 || password.Length > 20) return Err(1027, "密码的长度为6-20！");
                st.ResetTokens.Remove(r.S("verifyCodeToken"));
                st.Users.Values.First(x => x.email == email).password = password;
                return Done;
            });
            On("GET", "/users/isExist", r => st.Users.Values.Any(x => x.nickname == r.S("nickname")) ? Err(1006, "昵称已存在！") : Done);
            On("GET", "/users/{uid:int}", r => r.Me == null ? Err(1001, "请先登录！")
                : st.Users.TryGetValue(r.I("uid"), out User u) ? new { code = 200, user = st.UserJson(u) } : Err(1002, "用户不存在！"));
            Mine("PUT", "/users/{uid:int}", (r, u) =>
            {
                string name = r.S("nickname"), avatar = r.S("avatar"), agreement = r.S("user_agreement");
                if (name != null && (name.Length < 1 || name.Length > 8)) return Err(1028, "昵称长度为1-8！");
                if (name != null && st.Users.Values.Any(x => x != u && x.nickname == name)) return Err(1006, "昵称已存在！");
                if (avatar != null && avatar.Length == 0) return Err(1029, "头像不能为空！");
                u.nickname = name ?? u.nickname;
                u.avatar = avatar ?? u.avatar;
                u.user_agreement = agreement == null ? u.user_agreement : agreement == "1" ? 1 : 0;
                return Done;
            });
            // The data is kept; realname_checked stays 0, as there is no identity service here to check it with.
            Mine("POST", "/users/{uid:int}/realNameInfo", (r, u) =>
            {
                string name = r.S("realname"), id = r.S("national_id") ?? "";
                if (string.IsNullOrWhiteSpace(name)) return Err(1025, "姓名不能为空！");
                if (!Regex.IsMatch(id, @"^(\d{15}|\d{17}[\dXx])$")) return Err(1025, "身份证号格式不正确！");
                u.realname = name;
                u.national_id = id;
                return Done;
            });
            Mine("POST", "/users/{uid:int}/inviteCode", (r, u) =>
            {
                User inviter = st.Users.Values.FirstOrDefault(x => x.uid == r.I("invite_code"));
                if (inviter == null) return Err(1008, "邀请码不存在！");
                if (inviter == u || u.invitedBy != 0) return Err(1009, inviter == u ? "不能填写自己的邀请码！" : "已经填写过邀请码！");
                u.invitedBy = u.invite_code = inviter.uid;
                u.balance += Config("inviteeBonus");
                if (inviter.count["invite_count"]++ < Config("inviterBonusLimit")) inviter.balance += Config("inviterBonus");
                return Done;
            });
            Mine("POST", "/users/{uid:int}/completClientMission", (r, u) =>
            {
                string sign = r.S("sign");
                if (string.IsNullOrEmpty(sign)) return Err(1030, "缺少 sign！");
                if (!u.signs.Contains(sign)) u.signs.Add(sign);
                return Done;
            });
            Mine("GET", "/users/{uid:int}/missions/completed", (r, u) =>
                new { code = 200, alreadyCompletedMissionsId = RestData.Missions.Where(m => ServerState.Done(u, m)).Select(m => m.id) });
            Mine("POST", "/users/{uid:int}/missions/{id:int}/complete", (r, u) =>
            {
                MissionDef m = RestData.Missions.FirstOrDefault(x => x.id == r.I("id"));
                if (m == null) return Err(1012, "任务不存在！");
                if (ServerState.Done(u, m)) return Err(1013, "奖励已经领取过了！");
                if (ServerState.Value(u, m.param_name) < m.param_value) return Err(1012, "任务还没有完成！");
                foreach (Att a in m.attachments) st.Give(u, a.name, a.number);
                u.done[m.id] = ServerState.Period(m.range);
                if (m.range == "day") u.count["day_mission_count"]++;
                return Done;
            });
            Mine("POST", "/users/{uid:int}/signIn", (r, u) =>
            {
                if (u.signin_last_day == ServerState.Today) return Err(1020, "今天已经签到过了！");
                if (u.count["month_signin_count"] >= RestData.Missions.Count(m => m.range == "month")) return Err(1021, "本月签到已满！");
                u.count["month_signin_count"]++;
                u.signin_last_day = ServerState.Today;
                return Done;
            });
            Mine("GET", "/users/{uid:int}/mails", (r, u) => new { code = 200, mails = st.Mails.Where(m => m.uid == u.uid) });
            Mine("GET", "/users/{uid:int}/unread", (r, u) => new { code = 200, mail = st.Mails.Count(m => m.uid == u.uid && m.read == 0),
                allConfigVersion = RestData.RConfigs(st, r.Base)["allConfigVersion"], day = ServerState.Today });
            Mine("PUT", "/users/{uid:int}/mails/{id:int}", (r, u) =>
            {
                Mail m = st.Mails.FirstOrDefault(x => x.id == r.I("id") && x.uid == u.uid);
                if (m == null) return Err(1031, "邮件不存在！");
                if (r.S("type") == "receive")
                {
                    if (m.receive == 1) return Err(1010, "附件已经领取过了！");
                    foreach (Att a in m.attachments) st.Give(u, a.name, a.number);
                    m.receive = 1;
                }
                m.read = 1;
                return Done;
            });
            Mine("DELETE", "/mails/{id:int}", (r, u) => st.Mails.RemoveAll(x => x.id == r.I("id") && x.uid == u.uid) > 0 ? Done : Err(1031, "邮件不存在！"));
        }
    }
}
