/// <summary>
/// Three int arrays, one each for skin head, body and tail.
/// </summary>
public struct SkinContent
{
    public int[] head;
    public int[] body;
    public int[] tail;
}
