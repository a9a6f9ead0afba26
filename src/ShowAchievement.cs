/// <summary>
/// Rebuilds the player through InitPlayer before the base trigger runs.
/// </summary>
public class ShowAchievement : ShowPauseToggle<MainMenu, AchievementShow>
{
    protected override void OnTrigger()
    {
        MonoSingle<PlayerManager>.Instance.InitPlayer();
        base.OnTrigger();
    }
}
