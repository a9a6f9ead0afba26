/*
 * Refuses to continue until three talents are chosen and shows a tip if they aren't. Otherwise it
 * awaits AnchorUI.OnPause with _nextOperate, then awaits ControlUI.OnShow, in that order.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class ShowAttributeChange : ShowPauseToggle<TalentSelect, GameAttributeChange>
{
    protected async override void OnTrigger()
    {
        if (AnchorUI.ChooseCount < 3)
        {
            UnityEngine.Debug.Log("prompt play talent not select");
            TipQueue.ShowTipAction("天赋点未全部选择");
            return;
        }
        await AnchorUI.OnPause(_nextOperate);
        await ControlUI.OnShow();
    }
}
