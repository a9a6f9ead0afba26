/// <summary>
/// Flags shared by the screens of the game.
/// </summary>
public static class GameState
{
    public static bool GameSetting;
    public static bool DiaCanContinue;
    public static bool FateWheel;
    public static bool AutoRead;
    public static bool IsGaming;
    public static bool IsPress;
    /// <summary>
    /// True while a reward video shows.
    /// </summary>
    public static bool IsShowAd;
}
