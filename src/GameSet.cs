/*
 * Settings panel: two sliders read and write the music and UI sound levels through AudioManager,
 * two buttons open the policy and agreement pages in the browser, and a settings banner ad is
 * shown on Show and disposed on Close. GameState.GameSetting stays true while the panel is shown,
 * and the back button appears only during a game. CloseGameSet is its close toggle.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关闭更多选项页面
/// </summary>
public class CloseGameSet : CloseToggle<GameSet>
{
}

/// <summary>
/// 更多选项页面
/// </summary>
public class GameSet : UIBase
{
    [SerializeField] [BoxGroup("音效设置")] Slider _musicSlider;
    [SerializeField] [BoxGroup("音效设置")] Slider _uiSfxSlider;

    [SerializeField] [BoxGroup("返回按钮")] Button _backButton;

    [SerializeField] [BoxGroup("隐私协议")] Button _privacyButton;
    [SerializeField] [BoxGroup("隐私协议")] Button _userPrivacyButton;

    BannerAdPage _bannerAd;

    protected override void Awake()
    {
        base.Awake();
        // Slider values are set here in Awake, while the listeners are added later in Start, so
        // loading the saved levels does not call SetMusic or SetUISfx.
        ReadSetOrDefault();
        // The banner wraps the settings banner slot and this panel, and is reused across every
        // Show and Close.
        _bannerAd = new BannerAdPage(MonoSingle<SDKManager>.Instance.SettingBanner, this);
        _privacyButton.onClick.AddListener(OpenPrivacyWeb);
        _userPrivacyButton.onClick.AddListener(OpenUserPrivacy);
    }

    public void OpenPrivacyWeb()
    {
        Application.OpenURL("http://studio.example/other/Privacy_Policy.html");
    }

    public void OpenUserPrivacy()
    {
        Application.OpenURL("http://studio.example/other/User_Agreement.html");
    }

    public void LoadBannerAd()
    {
        _bannerAd.LoadAd();
    }

    protected override void Start()
    {
        _musicSlider.onValueChanged.AddListener(SetMusic);
        _uiSfxSlider.onValueChanged.AddListener(SetUISfx);
    }

    private void ReadSetOrDefault()
    {
        _musicSlider.value = AudioManager.GetSoundSet(AudioType.Music);
        _uiSfxSlider.value = AudioManager.GetSoundSet(AudioType.UISFX);
    }

    private void SetMusic(float value)
    {
        AudioManager.SetAudioEvent(AudioType.Music, value);
    }

    private void SetUISfx(float value)
    {
        AudioManager.SetAudioEvent(AudioType.UISFX, value);
    }

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<GameSet>(this);
    }

    protected override void Show()
    {
        base.Show();

        GameState.GameSetting = true;

        // The back button is shown only when the panel is opened during a running game.
        if (GameState.IsGaming)
        {
            _backButton.gameObject.SetActive(true);
        }
        else
        {
            _backButton.gameObject.SetActive(false);
        }

        _bannerAd.ShowAd(ShowAdType.Banner);
    }

    protected override void Close()
    {
        // The banner is disposed before the base close, and the setting flag is cleared after it.
        _bannerAd.OnDisposeAd(false);
        base.Close();
        GameState.GameSetting = false;
    }
}
