/// <summary>
/// The /notices reply.
/// </summary>
public struct Notice
{
    public notice[] notices;
}
