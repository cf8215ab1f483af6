namespace YunvaIM
{
     /// <summary>
     /// 语言
     /// </summary>
     public enum Yvimspeech_language
     {

         /// <summary>
         /// 简体中文
         /// </summary>
         im_speech_zn = 1,

         /// <summary>
         /// 繁体中文
         /// </summary>
         im_speech_ct = 2,

         /// <summary>
         /// 英文
         /// </summary>
         im_speech_en = 3,

     }

     /// <summary>
     /// 语言识别返回格式
     /// </summary>
     public enum yvimspeech_outlanguage
     {
         /// <summary>
         ///简体中文
         /// </summary>
         im_speechout_simplified = 0,
         /// <summary>
         ///繁体中文
         /// </summary>
         im_speechout_traditional,
         
     }

     /// <summary>
     /// 播放语音类型
     /// </summary>
     public enum yvspeech
     {
         /// <summary>
         ///播放本地语音
         /// </summary>
         speech_file = 0,

         /// <summary>
         ///播放本地或者url
         /// </summary>
         speech_file_and_url,

         /// <summary>
         /// 播放url
         /// </summary>
         speech_url,

         /// <summary>
         /// 播放实时音频
         /// </summary>
         speech_live,

     }

    /// <summary>
    /// LOG_LEVEL_INFO gets 2 implicitly, between DEBUG=1 and ERROR=3; adding a member before it
    /// would break that order.
    /// </summary>
    public enum YvlogLevel
    {
        /// <summary>
        /// 关闭日志
        /// </summary>
        LOG_LEVEL_OFF = 0,

        /// <summary>
        /// 调试信息
        /// </summary>
        LOG_LEVEL_DEBUG = 1,

        /// <summary>
        /// 一般信息
        /// </summary>
        LOG_LEVEL_INFO,

        /// <summary>
        /// 错误信息
        /// </summary>
        LOG_LEVEL_ERROR = 3,
    }

    /// <summary>
    /// 好友输入框操作
    /// </summary>
    public enum e_oper_friend_act
    {   
        /// <summary>
        /// 加黑名单
        /// </summary>

        oper_add_blacklist = 3,
        /// <summary>
        /// 去除黑名单
        /// </summary>
        oper_del_blacklist = 4,
    }

    /// <summary>
    /// af_agree and af_agree_add take 1 and 2 from their order, so do not reorder them.
    /// </summary>
    public enum e_addfriend_affirm
    {
        af_refuse = 0, af_agree,af_agree_add
    }

    /// <summary>
    /// Numbers are given explicitly; keep them as they are.
    /// </summary>
    public enum e_delfriend
    {
        df_exit_in_list = 0,
        df_remove_from_list=1,
    }

    /// <summary>
    /// YvNetDisconnect is 0, so a default value reads as disconnected.
    /// </summary>
    public enum YvNet
    {
        YvNetDisconnect,
        YvNetConnect,
    }

}
