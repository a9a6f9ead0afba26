/*
 * On a button press, plays the click sound and pauses or hides the anchor panel according to the
 * next operation, then shows the controlled panel once that has finished.
 */
using UnityEngine;

public abstract class ShowPauseToggle<Anchor, Control> : UIToggle<Anchor, Control> where Anchor : UIBase where Control : UIBase
{
    private MoveDirection _moveDirection;

    protected virtual NextOperate _nextOperate => NextOperate.Close;

    protected override async void OnTrigger()
    {
        MonoSingle<AudioManager>.Instance.PlayButtonClickSfx();
        await AnchorUI.OnPause(_nextOperate);
        await ControlUI.OnShow();
    }
}
