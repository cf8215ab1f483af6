/*
 * Records a voice clip to an .amr file, sends it to a world or group channel through the YunVa IM
 * SDK, and plays incoming channel voice messages in order. Start registers SDK event handlers and
 * then logs in, using channel wildcards built from the game mode, map id and team id. StartAudio
 * begins recording on a background thread, Update stops it three seconds later, and the stop
 * callback sends the file on another thread to the channel chosen by isGroup. Incoming clips play
 * at once or wait in urlList or groupUrlList while isPlaying or isGroupPlaying is set. Each
 * playback's finish callback starts the next queued clip.
 */
using UnityEngine;
using System.Threading;
using DG.Tweening;
using YunvaIM;
using System.Linq;
using System;
using System.Collections.Generic;

public class IMManager : MonoBehaviour {
    public uint appid = 0u;
    /// <summary>
    /// Set by the record-stop callback together with time, and read later by SendAudioVoice on a
    /// separate thread.
    /// </summary>
    string strfilepath = string.Empty;
    /// <summary>
    /// Assigned only in Start, so every recording in a session is written to the same path.
    /// </summary>
    string filePath;
    string sUserId;
    string addWildCard;
    string recordUrlPath = string.Empty;
    uint time;
    private bool isStartTimer;
    private float lastTime;
    private float curTime;
    bool isGroup;
    /// <summary>
    /// Queued world clips waiting while isPlaying is true, taken from index 0 in arrival order;
    /// groupUrlList does the same for group clips while isGroupPlaying is true.
    /// </summary>
    List<ImChannelMessageNotify> urlList = new List<ImChannelMessageNotify>();
    List<ImChannelMessageNotify> groupUrlList = new List<ImChannelMessageNotify>();
    public bool isPlaying = false;
    public bool isGroupPlaying = false;
    /// <summary>
    /// Wildcards sent at login; Login replaces the default worldCard and groupCard values before
    /// they are used for sending or routing.
    /// </summary>
    string[] wildcardArray;
    int wildLength = 2;
    string worldCard = "0x001";
    string groupCard = "0x002";
    /// <summary>
    /// A single counter for account-login and channel-login failures.
    /// </summary>
    int loginRetries;

    void Start() {
        filePath = string.Format("{0}/{1}.amr", Application.persistentDataPath, DateTime.Now.ToFileTime());
        InitIM();
    }
    public void InitIM() {
        //全局事件监听 
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, OnChannelMessageNotify);
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_CHAT_FRIEND_NOTIFY, OnP2PMessageNotify);
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_CHANNEL_PUSH_MSG_NOTIFY, OnChannelMsgPushNotify);
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_CLOUDMSG_LIMIT_NOTIFY, OnCloudMsgLimitNotify);
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_RECORD_VOLUME_NOTIFY, ImRecordVolume);
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_NET_STATE_NOTIFY, NetStateNotify);
        YunvaIM.EventListenerManager.AddListener(YunvaIM.ProtocolEnum.IM_RECONNECTION_NOTIFY, ReconnectionNotify);
        Login();
    }


    void Update() {
        // isStartTimer is set inside goThread, so the three-second count only runs once the
        // recording thread has taken its lock.
        if (isStartTimer) {
            curTime = Time.time;

            // Measured from the lastTime set in StartAudio: with lastTime 10.0, the recording
            // stops on the first frame where Time.time is 13.0 or more.
            if (curTime - lastTime >= 3) {
                isStartTimer = false;
                StopAudio();
                lastTime = curTime;
            }
        }
    }
    public void Login() {
        // Moba, TA, and Normal mode with a nonzero team get both a world and a team wildcard;
        // every other case gets only the world wildcard.
        if (ConfigManager.gameMode == GameMode.Moba || (ConfigManager.gameMode == GameMode.Normal && ConfigManager.gameTeamId != 0) || ConfigManager.gameMode == GameMode.TA) {
            wildLength = 2;
            wildcardArray = new string[wildLength];
            worldCard = ConfigManager.gameMapId;
            // The team id is appended to the map id, so map "12" and team 3 give the group
            // wildcard "123".
            groupCard = worldCard + ConfigManager.gameTeamId;
            wildcardArray[0] = worldCard;
            wildcardArray[1] = groupCard;
        } else {
            wildLength = 1;
            wildcardArray = new string[wildLength];
            worldCard = ConfigManager.gameMapId;
            wildcardArray[0] = worldCard;
        }
        sUserId = PlayerPrefsMgr.Uid + string.Empty;
        // The doubled braces produce literal braces, so nickname A and uid 7 give
        // {"nickname":"A","uid":"7"}.
        string format = "{{\"nickname\":\"{0}\",\"uid\":\"{1}\"}}";
        string tt = string.Format(format, PlayerPrefsMgr.Nickname, sUserId);
        LoginYunVa(tt);
    }
    public void LoginYunVa(string tt) {
        //登录到服务器 
        YunVaImSDK.instance.YunVaOnLogin(tt, "100", wildcardArray, 0, delegate (YunvaIM.ImThirdLoginResp data) {
            if (data.result == 0) {
                Debug.Log(string.Format("账号登录成功，昵称:{0},用户ID:{1}", data.nickName, data.userId));
            } else {
                Debug.Log(string.Format("账号登录失败，错误消息：{0}", data.msg));
                // If account login fails, the client logs out and then calls LoginYunVa again with
                // the same payload. A failed channel login calls it again without logging out.
                // Both share three retries in all.
                YunVaImSDK.instance.YunVaLogOut();
                if (loginRetries++ < 3) LoginYunVa(tt);
            }
        }, delegate (YunvaIM.ImChannelLoginResp data1) {
            Debug.Log("登录---------------------------data1：" + data1.result);
            if (data1.result == 0) {
                Debug.Log(string.Format("频道登录成功..." + data1.wildCard.Count, string.Empty));
            } else {
                Debug.Log(string.Format("频道登录失败...", string.Empty) + data1.msg);
                if (loginRetries++ < 3) LoginYunVa(tt);
            }
        });
        Debug.Log("登录---------------------------222：" + tt);
    }



    public void World() {
        StartAudio(false);
    }
    public void Group() {
        StartAudio(true);
    }
    public void StartAudio(bool isGroupVoice) {
        // Stored for SendAudioVoice, which runs only after recording stops and reads this flag to
        // pick groupCard or worldCard.
        isGroup = isGroupVoice;
        Thread thread = new Thread(goThread);
        thread.IsBackground = true;
        thread.Start();
        // Restarts the three-second window that Update checks.
        lastTime = Time.time;
    }
    private object lockd = new object();
    private void goThread() {
        int fileDuration = 0;
        lock (lockd) {
            isStartTimer = true;
            int ret = YunVaImSDK.instance.RecordStartRequest(filePath, fileDuration);
        }
    }
    private void StopAudio() {
        // Nothing is sent when the SDK returns an empty file path.
        YunVaImSDK.instance.RecordStopRequest(delegate (ImRecordStopResp data) {
            if (!string.IsNullOrEmpty(data.strfilepath)) {
                strfilepath = data.strfilepath;
                time = data.time;
                Thread thread = new Thread(goThread2);
                thread.IsBackground = true;
                thread.Start();
                Debug.Log("结束录音返回:strfilepath=" + strfilepath + ",time=" + data.time);

            }
        });
    }

    private object lockd2 = new object();
    private void goThread2() {
        lock (lockd2) {
            SendAudioVoice();
        }
    }
    private void SendAudioVoice() {
        string tt;
        if (isGroup) {
            tt = groupCard;
        } else {
            tt = worldCard;
        }
        // time is a uint and is converted through its string form, so a duration above
        // int.MaxValue would make int.Parse throw.
        int ret = YunVaImSDK.instance.SendChannelVoiceMessage(strfilepath, int.Parse(time.ToString()), tt, "语音识别出的文本用此字段传给对方", delegate (YunvaIM.ImChannelSendMsgResp data3) {
            //消息发送成功 
            if (data3.result == 0) {
                Debug.Log("登录---IM发送成功,expand:" + data3.expand + ",flag:" + data3.flag);
            } else {
                //消息发送失败
                Debug.Log("登录--IM发送失败");
            }
        }, "is ext", "is flag");
        Debug.Log("return_SendChannelVoiceMessage=" + ret);
    }
    public void LogOutChannel() {
        YunVaImSDK.instance.YunVaLogOut();
    }


    ImChannelMessageNotify channelNotify3;
    void OnChannelMessageNotify(object data) {
        // The cast gives null for any other payload type, and the logging line below would then
        // throw.
        channelNotify3 = data as ImChannelMessageNotify;
        Debug.Log("登录--" + "wildLength:" + wildLength + "---wildCard:" + channelNotify3.wildcard + "----isPlaying:" + isPlaying + "---isGroupPlaying:" + this.isGroupPlaying);

        // With two wildcards, messages on worldCard go to the world queue and every other wildcard
        // goes to the group queue; with one wildcard all messages go to the world queue.
        if (wildLength == 2) {
            if (channelNotify3.wildcard.Equals(worldCard)) {
                if (isPlaying) {
                    Debug.Log("登录--------------isPlaying is ture---urlList.Length:" + urlList.Count);
                    urlList.Add(channelNotify3);
                } else {
                    Debug.Log("登录--------------isPlaying is not ture---urlList.Length:" + urlList.Count);
                    PlayUrlVioce(channelNotify3);
                }

            } else {
                if (isGroupPlaying) {
                    groupUrlList.Add(channelNotify3);
                } else {
                    PlayGroupUrlVioce(channelNotify3);
                }
            }
        } else {
            if (isPlaying) {
                urlList.Add(channelNotify3);
            } else {
                PlayUrlVioce(channelNotify3);
            }
        }

        string tt = "登录--接收频道消息：" + "\nuserId:" + channelNotify3.userId +
      "\nmessageBody:" + channelNotify3.messageBody +
      "\nnickname:" + channelNotify3.nickname +

      "\next1:" + channelNotify3.ext1 +

      "\nchannel:" + channelNotify3.channel +

      "\nwildcard:" + channelNotify3.wildcard +
      "\nmessageType:" + channelNotify3.messageType +
      "\nvoiceDuration:" + channelNotify3.voiceDuration +
      "\nattach:" + channelNotify3.attach + "\n";
        Debug.Log(tt);

    }
    public void PlayUrlVioce(ImChannelMessageNotify data) {
        this.isPlaying = true;
        // The playback thread receives the clip together with its start argument.
        // The file time string is passed to the SDK as the playback's ext value, so each playback
        // gets a distinct value.
        string tt = DateTime.Now.ToFileTime().ToString();
        // The VoiceBox object is looked up by name on each playback and given the sender's
        // nickname.
        GameObject.Find("VoiceBox").GetComponent<VoicePlayMessage>().NeedPlayVoice(data.nickname);
        Thread thread = new Thread(goThread3);
        thread.IsBackground = true;
        thread.Start(new object[] { tt, data });
    }
    private object lockd3 = new object();
    private void goThread3(object ext) {
        object[] args = (object[])ext;
        ImChannelMessageNotify clip = (ImChannelMessageNotify)args[1];
        lock (lockd3) {
            // The message body of the notification is handed to the SDK play request, along with
            // the per-playback ext string.
            YunVaImSDK.instance.RecordStartPlayRequest(string.Empty, clip.messageBody, args[0].ToString(), delegate (ImRecordFinishPlayResp data2) {
                if (data2.result == 0) {
                    //播放成功 
                    if (!isGroupPlaying && groupUrlList.Count > 0) {
                        this.isPlaying = false;
                        PlayGroupUrlVioce(groupUrlList[0]);
                        groupUrlList.RemoveAt(0);
                    } else if (urlList.Count > 0) {
                        // PlayUrlVioce sets isPlaying back to true, so the flag stays set while
                        // the queue drains.
                        PlayUrlVioce(urlList[0]);
                        urlList.RemoveAt(0);
                    } else {
                        this.isPlaying = false;
                    }
                } else {
                    //播放失败 
                    Debug.Log("登录----------------------世界语音播放失败");
                    // On failure only the world queue is continued; queued group clips wait for
                    // the next finish or a new group message.
                    this.isPlaying = false;
                    if (urlList.Count > 0) {
                        PlayUrlVioce(urlList[0]);
                        urlList.RemoveAt(0);
                    }
                }
            });
        }
    }
    /// <summary>
    /// Mirrors PlayUrlVioce for the group channel, using isGroupPlaying and goThread4.
    /// </summary>
    public void PlayGroupUrlVioce(ImChannelMessageNotify data) {
        string tt = DateTime.Now.ToFileTime().ToString();
        isGroupPlaying = true;
        GameObject.Find("VoiceBox").GetComponent<VoicePlayMessage>().NeedPlayVoice(data.nickname);
        Thread thread = new Thread(goThread4);
        thread.IsBackground = true;
        thread.Start(new object[] { tt, data });
    }
    private object lockd4 = new object();
    private void goThread4(object ext) {
        object[] args = (object[])ext;
        ImChannelMessageNotify clip = (ImChannelMessageNotify)args[1];
        lock (lockd4) {
            YunVaImSDK.instance.RecordStartPlayRequest(string.Empty, clip.messageBody, args[0].ToString(), delegate (ImRecordFinishPlayResp data2) {
                Debug.Log("登录--imworm--------------------播放小组语音");
                if (data2.result == 0) {
                    //播放成功 
                    if (groupUrlList.Count > 0) {
                        PlayGroupUrlVioce(groupUrlList[0]);
                        groupUrlList.RemoveAt(0);
                    } else {
                        isGroupPlaying = false;
                        if (isPlaying) {
                            // The world playback callback continues its own queue.
                        } else if (urlList.Count > 0) {
                            PlayUrlVioce(urlList[0]);
                            urlList.RemoveAt(0);
                        } else {
                            isPlaying = false;
                        }

                    }
                } else {
                    //播放失败 
                    isGroupPlaying = false;
                    // On failure only the group queue is continued.
                    if (groupUrlList.Count > 0) {
                        PlayGroupUrlVioce(groupUrlList[0]);
                        groupUrlList.RemoveAt(0);
                    }
                }
            });
        }
    }
    public void OnP2PMessageNotify(object data) {
        // The private-chat notification is cast but not used beyond this log line.
        Debug.Log("接收到私聊消息...");
        ImChatFriendNotify data1 = data as ImChatFriendNotify;
    }

    /// <summary>
    /// Registered in InitIM but takes no action on the notification; OnChannelMsgPushNotify is the
    /// same.
    /// </summary>
    public void OnCloudMsgLimitNotify(object data) {
    }



    public void OnChannelMsgPushNotify(object data) {
    }


    public void NetStateNotify(object data) {
        ImNetStateNotify data1 = data as ImNetStateNotify;
        Debug.Log("登录--ImNetStateNotify:netState=" + data1.netState);
        // A BESCONNECTED network state triggers a full Login, which rebuilds the wildcard array
        // and sends the login request again.
        if ((int)data1.netState == (int)ENETSTATEENUM.BESCONNECTED) {
            Login();
        }
    }

    public void ReconnectionNotify(object data) {
        ImReconnectionNotify data1 = data as ImReconnectionNotify;
        // Reconnection notifications and record volume notifications are only logged.
        Debug.Log("登录--ImReconnectionNotify:=" + data1.ToString());
    }



    public void ImRecordVolume(object data) {
        ImRecordVolumeNotify data1 = data as ImRecordVolumeNotify;
        Debug.Log("ImRecordVolumeNotify:v_volume=" + data1.v_volume + ",v_ext=" + data1.v_ext);

    }

    public void Pay() {
        // Uses Unity's Android bridge to call the static inAppBuy method through the current
        // activity object, which needs the Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.CallStatic("inAppBuy");
    }

    static System.Action<ImChannelSendMsgResp> md;

}
