/// <summary>
/// The /game/configs reply; day is the server's date.
/// </summary>
public struct HttpAllConfigs
{
    public AllConfigs configs;
    public string day;
}
