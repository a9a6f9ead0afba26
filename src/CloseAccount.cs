/*
 * End-of-game panel that awards experience. On PlayerDeadEvent it sets the experience to the
 * number of the player's events and triggers its show toggle. Closing adds that experience,
 * tripled if the reward ad was watched, and then switches AutoNext to the game-end buttons.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class CloseAccount : BannerAndRewardUI
{
    [SerializeField]
    private Text _getExperienceValue;

    [SerializeField]
    private GameObject _normal;

    [SerializeField]
    private AutoNext _autoNext;

    [NaughtyAttributes.BoxGroup("显示控制")]
    [SerializeField]
    private ShowCloseAccount _show;

    [NaughtyAttributes.BoxGroup("显示控制")]
    [SerializeField]
    private CloseGameEndAccount _close;

    private int _getExp;

    private IUnRegister _playerDead;
    protected override CsjBannerAndReward GetCsjBannerAndReward()
    {
        return new CsjBannerAndReward(this, MonoSingle<SDKManager>.Instance.CloseAccountBanner, MonoSingle<SDKManager>.Instance.CloseAccountReward, ByteDance.Union.AdOrientation.Vertical, "three exp");
    }

    public override void OnRewardAdClose()
    {
        base.OnRewardAdClose();
        _close.Trigger();
    }

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register(this);
        _playerDead = MonoSingle<EventSystemManager>.Instance.Register<PlayerDeadEvent>(WhenPlayerDead);
    }

    private void OnDestroy()
    {
        _playerDead.UnRegister();
    }

    private void WhenPlayerDead(PlayerDeadEvent deadEvent)
    {
        _getExp = deadEvent.Player.Events.Count;
        _getExperienceValue.text = $"获得经验值 : {_getExp}";
        _show.Trigger();
    }

    /// <summary>
    /// The normal content is hidden while the panel opens and appears 500 ms later.
    /// </summary>
    protected override void Show()
    {
        _normal.SetActive(false);
        base.Show();
        ShowNormal();
    }

    private async void ShowNormal()
    {
        await Task.Delay(500);
        _normal.SetActive(true);
    }

    /// <summary>
    /// Once the reward is held, further reward callbacks skip the base handling.
    /// </summary>
    public override void OnGetReward()
    {
        if (_isGetReward)
        {
            return;
        }
        base.OnGetReward();
    }

    protected override void Close()
    {
        if (_isGetReward)
        {
            // For example, 12 events give 36 experience with the reward and 12 without it.
            MonoSingle<UserPrefsManager>.Instance.UpdateExp(_getExp * 3);
            TipQueue.ShowTipAction($"获取经验 {_getExp} x 3");
            Debug.Log("get x3 exp");
        }
        else
        {
            MonoSingle<UserPrefsManager>.Instance.UpdateExp(_getExp);
            Debug.Log("get normal exp");
        }
        _autoNext.SwitchToGameEnd();
        base.Close();
    }
}
