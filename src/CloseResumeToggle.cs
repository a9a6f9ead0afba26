/*
 * On a button press, plays the click sound, hides the controlled panel and waits for it, then
 * resumes the anchor panel with the chosen next operation.
 */
using UnityEngine;

public abstract class CloseResumeToggle<Anchor, UI> : UIToggle<Anchor, UI> where Anchor : UIBase where UI : UIBase
{
    protected virtual NextOperate _nextOperate => NextOperate.Close;

    protected override async void OnTrigger()
    {
        MonoSingle<AudioManager>.Instance.PlayButtonClickSfx();
        await ControlUI.OnHide();
        await AnchorUI.OnResume(_nextOperate);
    }
}
