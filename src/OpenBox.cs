/// <summary>
/// Reply to a chest draw; code 200 means the attachments were granted.
/// </summary>
public struct OpenBox
{
    public int code;
    public BoxAttachs[] attachments;
}
