/// <summary>
/// 游戏主页
/// </summary>
public class MainMenu : UIBase,IFangChenMiCallBack
{
    /// <summary>
    /// This flag is set on the first Show, so only that first Show runs the anti-addiction check.
    /// </summary>
    bool _isFirstShow;

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<MainMenu>(this);
    }

    protected override void Show()
    {
        base.Show();

        if (!_isFirstShow)
        {
            // The menu stays non-interactive until the SDK check calls OnFangChenMiPass back.
            CanvasGroup.interactable = false;
            MonoSingle<SDKManager>.Instance.CheckFangChenMi(this);
            _isFirstShow = true;
        }
        else
        {
            // Later shows skip the check and re-enable input at once.
            OnFangChenMiPass();
        }
    }

    /// <summary>
    /// 防沉迷密码验证通过
    /// </summary>
    public void OnFangChenMiPass()
    {
        CanvasGroup.interactable = true;
    }
}
