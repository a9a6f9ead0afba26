/*
 * Opens the dialogue view from the attribute screen, but refuses with a tip while unassigned
 * attribute points remain.
 */
using UnityEngine;

/// <summary>
/// 在主页打开对话界面
/// </summary>
public class ShowDialogueView : ShowPauseToggle<GameAttributeChange, ShowDia>
{
    protected override void OnTrigger()
    {
        if (MonoSingle<PlayerManager>.Instance.Player.AvailableAttributeCount > 0)
        {
            TipQueue.ShowTipAction("属性未分配完");
            return;
        }
        base.OnTrigger();
    }
}
