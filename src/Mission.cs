/// <summary>
/// A task. param_name names the counter checked against param_value; display 0 hides it; range is
/// "day", "month" or "all"; before_id is the task that must be done first (0 = none).
/// </summary>
public struct Mission
{
    public int id;
    public string param_name;
    public int param_value;
    public int display;
    public string range;
    public int before_id;
    public string title;
    public string content;
    public From[] attachments;
}
