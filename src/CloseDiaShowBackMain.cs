/*
 * Runs the base close-and-resume toggle only while GameState.IsGaming is set, then clears that
 * flag, so a repeat trigger does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算后返回主界面
/// </summary>
public class CloseDiaShowBackMain : CloseResumeToggle<MainMenu, ShowDia>
{
    protected override void OnTrigger()
    {
        if (GameState.IsGaming)
        {
            base.OnTrigger();
            GameState.IsGaming = false;
        }
    }
}
