/// <summary>
/// The /users/{uid}/status reply: the match the player is still in, if any.
/// </summary>
public struct HttpStatus
{
    public Status status;
}
