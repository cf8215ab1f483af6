/// <summary>
/// Chat message kinds: image 0, audio 1, text 2.
/// </summary>
public enum e_chat_msgtype
{
    chat_msgtype_image = 0,
    chat_msgtype_audio = 1,
    chat_msgtype_text = 2,
}
