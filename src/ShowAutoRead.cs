/*
 * Skips opening the ad panel when its reward is already held.
 */
using UnityEngine;

public class ShowAutoRead : ShowToggle<AutoRead>
{
    protected override void ToggleShow()
    {
        if (ControlUI.IsGetReward)
        {
            return;
        }
        base.ToggleShow();
    }
}
