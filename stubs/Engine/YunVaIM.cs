// Stands in for the YunVa IM SDK (voice chat service, namespace YunvaIM): init and login succeed, a recorded clip is a
// small file, a clip sent to a joined channel is delivered to this process's listeners, playing a clip lasts its
// recorded length. Every answer is delivered on the main thread through the engine's queue (Engine.Post).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace YunvaIM
{
    public enum ProtocolEnum
    {
        IM_CHANNEL_MESSAGE_NOTIFY, IM_CHAT_FRIEND_NOTIFY, IM_CHANNEL_PUSH_MSG_NOTIFY, IM_CLOUDMSG_LIMIT_NOTIFY,
        IM_RECORD_VOLUME_NOTIFY, IM_NET_STATE_NOTIFY, IM_RECONNECTION_NOTIFY
    }

    public enum ENETSTATEENUM { BESCONNECTED }

    public enum CmdChannel { }

    public class ImThirdLoginResp { public int result; public string nickName, userId, msg; }
    public class ImChannelLoginResp { public int result; public List<string> wildCard; public string msg; }
    public class ImRecordStopResp { public string strfilepath; public uint time; }
    public class ImChannelSendMsgResp { public int result; public string expand, flag; }
    public class ImRecordFinishPlayResp { public int result; }
    public class ImChatFriendNotify { }
    public class ImNetStateNotify { public ENETSTATEENUM netState; }
    public class ImReconnectionNotify { }
    public class ImRecordVolumeNotify { public int v_volume; public string v_ext; }

    // A voice message in a channel; messageBody is the clip's address (here its file path), voiceDuration in ms.
    public class ImChannelMessageNotify
    {
        public string userId, messageBody, nickname, ext1, wildcard, messageType, attach;
        public int channel, voiceDuration;
    }

    public static class EventListenerManager
    {
        static readonly Dictionary<ProtocolEnum, List<Action<object>>> listeners = new Dictionary<ProtocolEnum, List<Action<object>>>();

        public static void AddListener(ProtocolEnum protocol, Action<object> callback)
        {
            if (!listeners.ContainsKey(protocol)) listeners[protocol] = new List<Action<object>>();
            listeners[protocol].Add(callback);
        }

        // Main thread only. Listeners of destroyed components are dropped.
        internal static void Invoke(ProtocolEnum protocol, object data)
        {
            if (!listeners.ContainsKey(protocol)) return;
            foreach (Action<object> l in listeners[protocol].ToArray())
            {
                if (l.Target is UnityEngine.Object o && o == null) listeners[protocol].Remove(l);
                else l(data);
            }
        }
    }

    public class YunVaImSDK
    {
        public static readonly YunVaImSDK instance = new YunVaImSDK();

        static readonly byte[] ClipHeader = Encoding.ASCII.GetBytes("#!AMR\n");

        readonly ConcurrentDictionary<string, uint> clipMs = new ConcurrentDictionary<string, uint>();
        readonly List<Action> playing = new List<Action>();
        string nickname, userId, recordPath;
        List<string> channels = new List<string>();
        float recordStart;

        public int YunVa_Init(uint context, uint appId, string path, bool isTest, bool oversea)
        {
            Directory.CreateDirectory(path);
            return 0;
        }

        // tt is {"nickname":...,"uid":...}; wildCard lists the channels to join.
        public void YunVaOnLogin(string tt, string gameServerID, string[] wildCard, int readstatus, Action<ImThirdLoginResp> Response, Action<ImChannelLoginResp> ChannelResponse)
        {
            JsonElement user = JsonDocument.Parse(tt).RootElement;
            lock (this)
            {
                nickname = user.GetProperty("nickname").GetString();
                userId = user.GetProperty("uid").GetString();
                channels = new List<string>(wildCard);
            }
            ImThirdLoginResp login = new ImThirdLoginResp { result = 0, nickName = nickname, userId = userId, msg = string.Empty };
            ImChannelLoginResp joined = new ImChannelLoginResp { result = 0, wildCard = new List<string>(wildCard), msg = string.Empty };
            Engine.Post(() => Response(login));
            Engine.Post(() => ChannelResponse(joined));
        }

        public void YunVaLogOut()
        {
            lock (this) { nickname = userId = null; channels = new List<string>(); }
        }

        public int RecordStartRequest(string filePath, int ext)
        {
            lock (this) { recordPath = filePath; recordStart = Time.time; }
            return 0;
        }

        // Writes the clip and answers with its path and length in ms (an empty path if nothing was recording).
        public void RecordStopRequest(Action<ImRecordStopResp> Response)
        {
            ImRecordStopResp resp = new ImRecordStopResp { strfilepath = string.Empty };
            lock (this)
            {
                if (recordPath != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(recordPath)));
                    // The clip holds only this header and no sound, whereas the real SDK writes
                    // the audio it captured from the microphone.
                    File.WriteAllBytes(recordPath, ClipHeader);
                    resp.strfilepath = recordPath;
                    resp.time = (uint)Math.Max(0, (Time.time - recordStart) * 1000);
                    clipMs[recordPath] = resp.time;
                    recordPath = null;
                }
            }
            Engine.Post(() => Response(resp));
        }

        public int SendChannelVoiceMessage(string voiceFilePath, int voiceDurationTime, string wildcard, string text, Action<ImChannelSendMsgResp> Response, string expand, string flag)
        {
            ImChannelMessageNotify notify = null;
            bool sent;
            lock (this)
            {
                sent = userId != null && File.Exists(voiceFilePath);
                if (sent && channels.Contains(wildcard))
                    notify = new ImChannelMessageNotify
                    {
                        userId = userId, nickname = nickname, messageBody = voiceFilePath, wildcard = wildcard, channel = channels.IndexOf(wildcard),
                        messageType = "voice", voiceDuration = voiceDurationTime, ext1 = expand, attach = text
                    };
            }
            ImChannelSendMsgResp resp = new ImChannelSendMsgResp { result = sent ? 0 : 1, expand = expand, flag = flag };
            Engine.Post(() => Response(resp));
            if (notify != null) Engine.Post(() => EventListenerManager.Invoke(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, notify));
            return resp.result;
        }

        // Plays the clip at filePath or url; the answer comes when it has played (result 0) or at once if it is missing.
        public int RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> Response)
        {
            string clip = string.IsNullOrEmpty(filePath) ? url : filePath;
            if (string.IsNullOrEmpty(clip) || !File.Exists(clip))
            {
                Engine.Post(() => Response(new ImRecordFinishPlayResp { result = 1 }));
                return 1;
            }
            bool done = false;
            Action finish = null;
            finish = () =>
            {
                if (done) return;
                done = true;
                lock (playing) playing.Remove(finish);
                Response(new ImRecordFinishPlayResp { result = 0 });
            };
            lock (playing) playing.Add(finish);
            uint ms;
            float seconds = clipMs.TryGetValue(clip, out ms) ? ms / 1000f : 1f;
            // No sound is played. The answer just waits the recorded length, or one second for a
            // clip this process did not record, where the real SDK plays the audio.
            Engine.Post(() => Engine.Later(seconds, finish));
            return 0;
        }

        // Ends every clip that is playing; each answers as played.
        public void RecordStopPlayRequest()
        {
            lock (playing) foreach (Action finish in playing) Engine.Post(finish);
        }
    }
}
