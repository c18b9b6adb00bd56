/// <summary>
/// Game modes. UIShopPanel resumes play on close for LevelBattle, H_Battle and C_Battle.
/// </summary>
public enum GameModel
{
    UILevel,
    LevelBattle,
    H_Battle,
    C_Battle,
    Loop
}
