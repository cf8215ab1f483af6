/// <summary>
/// Player commands from the match UI, carried out by the online or the standalone controller.
/// </summary>
public interface GameEventInterface
{
    void Restart();
    void Rushing(bool isRushing);
    void StickDrag(float d);
    void UseItem(byte itemtypeId);
}
