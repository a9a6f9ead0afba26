/// <summary>
/// Asset names of the data tables; each is a file of that name in its bundle folder.
/// </summary>
public static class GameConst
{
    public const string EventFileName       = "events";
    public const string TalentFileName      = "talents";
    public const string LevelFileName       = "levels";
    public const string AttributeFileName   = "attributes";
    public const string ConstantsFileName   = "constants";
    public const string AchievementFileName = "achievements";
    public const string AppSdkAdId          = "adids";
}
