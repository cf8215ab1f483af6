/// <summary>
/// The player's resources from /users/{uid}/resources.
/// </summary>
public struct Backpack
{
    public BackpackRes[] resources;
}
