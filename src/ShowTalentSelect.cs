using UnityEngine;

/// <summary>
/// 打开天赋选择界面
/// </summary>
public class ShowTalentSelect : ShowPauseToggle<MainMenu, TalentSelect>
{
}
