/*
 * Leaves the dialogue view for the main menu with the Close next-operation, then clears
 * GameState.IsGaming after the base trigger.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话界面返回主界面
/// </summary>
public class CloseDiaShowMainPage : ShowPauseToggle<ShowDia, MainMenu>
{
    protected override NextOperate _nextOperate => NextOperate.Close;

    protected override void OnTrigger()
    {
        base.OnTrigger();
        GameState.IsGaming = false;
    }
}
