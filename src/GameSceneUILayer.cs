/// <summary>
/// Index into the layer array of GameSceneUIController.ShowLayer, so the order is fixed.
/// </summary>
public enum GameSceneUILayer
{
    Loading = 0,
    Hub = 1,
    GameOver = 2,
    WinOrFail = 3,
    ChooseWorm = 4
}
