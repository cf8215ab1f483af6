/// <summary>
/// The player's mails from /users/{uid}/mails.
/// </summary>
public struct EmailStruct
{
    public mail[] mails;

    /// <summary>
    /// read and receive are 0/1 flags; created_at is "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public struct mail
    {
        public int id;
        public int read;
        public int receive;
        public string title;
        public string from_name;
        public string content;
        public string created_at;
        public From[] attachments;
    }
}
