namespace App
{
    /// <summary>
    /// 游戏事件
    /// </summary>
    class GameEvent
    {
    }
}
