/// <summary>
/// Declares no members; all its behaviour comes from CloseResumeToggle with MainMenu and
/// AchievementShow.
/// </summary>
public class CloseAchievement : CloseResumeToggle<MainMenu, AchievementShow>
{
}
