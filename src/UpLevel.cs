/*
 * Level-up popup on the fate wheel. Showing it plays the level-up sound and animation and reveals
 * the normal-reward button after half a second. Closing it applies the level-up and grants
 * attribute points, tripled when the rewarded ad paid out, then refreshes FateWheel. When the
 * reward ad closes, the popup fires its CloseUpLevel toggle and reloads its ads. Both toggles here
 * use the Show next-operation.
 */
using NaughtyAttributes;
using Spine.Unity;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class CloseUpLevel : CloseResumeToggle<FateWheel, UpLevel>
{
    protected override NextOperate _nextOperate => NextOperate.Show;
}

public class ShowUpLevel : ShowPauseToggle<FateWheel, UpLevel>
{
    protected override NextOperate _nextOperate => NextOperate.Show;
}

public class UpLevel : BannerAndRewardUI
{
    [SerializeField] Button _normalReward;

    [SerializeField] FateWheel _fateWheel;
    [SerializeField] CloseUpLevel _close;

    [SerializeField][BoxGroup("升级特效")] SkeletonGraphic _vfx;
    [SerializeField][BoxGroup("升级特效")] AudioClip _sfx;

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<UpLevel>(this);
    }

    protected override CsjBannerAndReward GetCsjBannerAndReward()
    {
        return new CsjBannerAndReward(this, MonoSingle<SDKManager>.Instance.LevelUpBanner, MonoSingle<SDKManager>.Instance.LevelUpReward, ByteDance.Union.AdOrientation.Vertical, "three att point");
    }

    public override void OnRewardAdClose()
    {
        base.OnRewardAdClose();

        // The popup closes through its toggle rather than OnHide, so the fate wheel is handled by
        // the same close-and-resume path as a manual close.
        _close.Trigger();

        _bannerAndReward.LoadAd();
    }

    /// <summary>
    /// This runs fire-and-forget from Show. The button stays hidden for 500 ms so the level-up
    /// effect plays first.
    /// </summary>
    async void ShowNormal()
    {
        await Task.Delay(500);
        _normalReward.gameObject.SetActive(true);
    }

    protected override void Show()
    {
        _normalReward.gameObject.SetActive(false);
        AudioManager.PlaySFXAudioEvent(AudioType.UISFX, _sfx);
        _vfx.AnimationState.AddAnimation(0, "animation", false, 0);

        IsShowing = true;

        ShowNormal();

        base.Show();
    }

    protected override void Close()
    {
        base.Close();

        PlayerData playerData = MonoSingle<UserPrefsManager>.Instance.PlayerData;
        var levelItemsDict = MonoSingle<LoadAllData>.Instance.LevelData.Levels;
        int value = 0;
        LevelItem levelItem = levelItemsDict[playerData.Level];
        // The level-up is applied only if the threshold is still met. For example, with 130
        // experience, a 100 threshold and an effect value of 2, experience drops to 30, the level
        // rises by one, and 2 points are earned.
        if (levelItem.NextLevelExperienceValue <= playerData.ExperienceValue)  //经验足够可升级
        {
            value = levelItem.EffectAttributeValue;
            playerData.ExperienceValue -= levelItem.NextLevelExperienceValue;
            playerData.Level++;
        }

        // A paid-out reward triples the earned points, so 2 becomes 6. Without a level-up, value
        // stays 0 and nothing is added either way.
        if (_isGetReward)
        {
            playerData.AvailableAgnPtValue += value * 3;
            TipQueue.ShowTipAction("已获取三倍奖励");
        }
        else
        {
            playerData.AvailableAgnPtValue += value;
        }

        _fateWheel.RefreshAfterUpdateLevel(playerData);
    }
}
