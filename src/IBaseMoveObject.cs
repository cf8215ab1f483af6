/// <summary>
/// A unit whose position and heading OnlineMove eases toward the server's.
/// </summary>
public interface IBaseMoveObject
{
    float X { get; set; }
    float Y { get; set; }
    float D { get; set; }
}
