/// <summary>
/// 点击关闭天赋选择界面
/// </summary>
public class CloseTalent : CloseResumeToggle<MainMenu, TalentSelect>
{
}
