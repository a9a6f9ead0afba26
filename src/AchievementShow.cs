/*
 * Shows the player's achievement list. Opening the panel passes the saved achievement progress to
 * a ProgressCycleView, which fills one AchievementUI row per entry, and closing the panel hands
 * the rows back for reuse. Each row sets its unlock marker from whether the award was collected,
 * and fills its text from the loaded achievement definition.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AchievementShow : UIBase
{
    [SerializeField]
    private ProgressCycleView _recyclingView;

    protected override void Register()
    {
        //初始化的方法
        MonoSingle<UIManager>.Instance.Register(this);
    }
    
    protected override void Show()
    {
        _recyclingView.OnStartShow(MonoSingle<PlayerManager>.Instance.Player.Data.AchievementProgress);
        base.Show();
    }

    protected override void Close()
    {
        _recyclingView.OnClose();
        base.Close();
    }
}

public class AchievementUI : ScrollViewItem<AchievementProgress>
{
    [SerializeField] private Text  _progress;
    [SerializeField] private Text _title;
    [SerializeField] private Text _rewardAddText;
    [SerializeField] private Text _notunlock;
    [SerializeField] private Image _unlockIcon;

    public override void UpdateShowData(int index, AchievementProgress data)
    {
        base.UpdateShowData(index, data);
        SetIsAchieve(data.IsGetAward);
        if (MonoSingle<LoadAllData>.Instance.Achievements.GetAchievement(data.TypeId, data.AchiId, out var achievement))
        {
            if (achievement.Type == 6)
            {
                _progress.text = achievement.Describe;
            }
            else if (data.Progress.Count > 1)
            {
                // With several tracked values the lowest is shown. For example, progress {1:3,
                // 2:5} with UnlockValue 10 puts "3/10" in place of the &.
                _progress.text = achievement.Describe.Replace("&", $"{(int)data.Progress.Values.Min()}/{achievement.UnlockValue}");

            }
            else
            {
                // With one or no tracked values, the row shows what the progress entry returns for
                // the first TypeLimit id.
                _progress.text = achievement.Describe.Replace("&", $"{data[achievement.TypeLimit[0]]}/{achievement.UnlockValue}");
            }

            _title.text             = achievement.Name;
            _rewardAddText.text     = string.Format("+{0}", achievement.EffectValue);
        }

        void SetIsAchieve(bool isAchieve)
        {
            _notunlock.gameObject.SetActive(!isAchieve);
            _unlockIcon.gameObject.SetActive(isAchieve);
        }
    }
}
