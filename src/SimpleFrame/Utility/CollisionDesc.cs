namespace SimpleFrame.Utility
{
    /// <summary>
    /// One collision recorded on a collider; nothing fills or reads it yet.
    /// </summary>
    public class CollisionDesc
    {
    }
}
