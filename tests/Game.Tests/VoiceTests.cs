using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Voice chat in a match through the YunVa stand-in. The talk buttons (CallBack.clickTalk) hand on to
    /// IMManager.StartAudio, and the match's end to the logout, only in a 32-bit process, so these tests start where
    /// the code would hand on.</summary>
    public class VoiceTests
    {
        const string Box = "Canvas/GameHub/Common/VoiceBox/Box";

        /// <summary>Joining the match logs in to the world and team channels; a clip recorded for at most 3 seconds is
        /// sent to the world channel, delivered, and played with the speaker's name shown.</summary>
        [Fact]
        public void ClipOfAtMostThreeSecondsIsSentDeliveredAndPlayedWithTheSpeakersName()
        {
            MatchPlay.Home();
            MatchPlay.Join("Online", 60);
            var im = Find("Canvas").GetComponent<IMManager>();
            Assert.True(Until(() => MatchPlay.Logs.Contains("频道登录成功...2")), "channels: " + string.Join("\n", MatchPlay.Logs.TakeLast(10)));

            float begin = Time.time;
            im.StartAudio(false);
            Assert.True(Until(() => Active(Box) && im.isPlaying), "no clip played");
            Assert.InRange(Time.time - begin, 3f, 3.5f);
            Assert.Equal(PlayerPrefsMgr.Nickname, Text(Box + "/Name"));
            var stop = MatchPlay.Logs.First(l => l.StartsWith("结束录音返回"));
            Assert.InRange(int.Parse(stop.Substring(stop.LastIndexOf('=') + 1)), 2900, 3100);
            Assert.Contains(MatchPlay.Logs, l => l.StartsWith("登录---IM发送成功"));
            Assert.True(Until(() => !im.isPlaying && !Active(Box)), "still playing");
            MatchPlay.NoErrors();
        }

        /// <summary>A world clip that arrives while one plays waits its turn and plays after it; a team clip plays
        /// on its own channel.</summary>
        [Fact]
        public void IncomingClipsQueueBehindThePlayingOneAndTeamClipsPlayOnTheirOwn()
        {
            MatchPlay.Home();
            MatchPlay.Join("Online", 60);
            var im = Find("Canvas").GetComponent<IMManager>();
            Assert.True(Until(() => MatchPlay.Logs.Contains("频道登录成功...2")));
            im.StartAudio(false);
            Assert.True(Until(() => im.isPlaying), "no clip played");
            var clip = MatchPlay.Logs.First(l => l.StartsWith("结束录音返回")).Split('=')[1].Split(',')[0];

            // Another clip comes in on the world channel (the voice service delivers it) while the first plays.
            float first = Time.time;
            YunvaIM.YunVaImSDK.instance.SendChannelVoiceMessage(clip, 1000, ConfigManager.gameMapId, "", r => { }, "", "");
            Assert.True(Until(() => MatchPlay.Logs.Any(l => l.StartsWith("登录--------------isPlaying is ture"))), "not queued");
            Assert.True(Until(() => !im.isPlaying, 30), "still playing");
            Assert.True(Time.time - first > 3.5f, "the queued clip did not wait: " + (Time.time - first));

            im.StartAudio(true);
            Assert.True(Until(() => im.isGroupPlaying), "no team clip played");
            Assert.Equal(PlayerPrefsMgr.Nickname, Text(Box + "/Name"));
            Assert.False(im.isPlaying);

            // Leaving (where the match's end hands on in a 32-bit process): no clip reaches the player any more.
            Assert.True(Until(() => !im.isGroupPlaying), "team clip still playing");

            // A team clip that ends while a world clip plays leaves the world one playing.
            var sdk = YunvaIM.YunVaImSDK.instance;
            string shortClip = clip + ".short";   // a clip the voice service did not record plays for 1 s
            System.IO.File.Copy(clip, shortClip, true);
            sdk.SendChannelVoiceMessage(clip, 3000, ConfigManager.gameMapId, "", r => { }, "", "");
            Assert.True(Until(() => im.isPlaying));
            sdk.SendChannelVoiceMessage(shortClip, 1000, ConfigManager.gameMapId + ConfigManager.gameTeamId, "", r => { }, "", "");
            Assert.True(Until(() => im.isGroupPlaying) && Until(() => !im.isGroupPlaying));
            Assert.True(im.isPlaying, "the team clip's end stopped the world one");
            Assert.True(Until(() => !im.isPlaying, 30));
            // A world clip that cannot be played (gone before it plays) frees the world channel.
            sdk.SendChannelVoiceMessage(shortClip, 1000, ConfigManager.gameMapId, "", r => { }, "", "");
            System.IO.File.Delete(shortClip);
            Assert.True(Until(() => MatchPlay.Logs.Contains("登录----------------------世界语音播放失败")));
            Assert.True(Until(() => !im.isPlaying, 1), "the failed clip kept the world channel");
            im.LogOutChannel();
            int heard = MatchPlay.Logs.Count(l => l.StartsWith("登录--wildLength"));
            YunvaIM.YunVaImSDK.instance.SendChannelVoiceMessage(clip, 1000, ConfigManager.gameMapId, "", r => { }, "", "");
            Wait(1);
            Assert.Equal(heard, MatchPlay.Logs.Count(l => l.StartsWith("登录--wildLength")));
            MatchPlay.NoErrors();
        }
    }
}
