/*
 * Fate-wheel panel: on show it binds each saved player attribute to a UI item, draws the level and
 * experience bar, and preloads ads on its reset-attribute and level-up popups. On close it saves
 * preferences and disposes those ads. _attShowUIID maps attribute types to their items so
 * ResetAttribute can refresh values after a reset, and UpLevel calls RefreshAfterUpdateLevel after
 * a level-up.
 */
using NaughtyAttributes;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 命运之轮
/// </summary>
public class FateWheel : AttributeChange
{
    [SerializeField][BoxGroup("命运之轮")] Image _expSlider;
    
    [SerializeField][BoxGroup("命运之轮")] Text _levelText;
    [SerializeField][BoxGroup("命运之轮")] Button _upLevelButton;

    [SerializeField][BoxGroup("子弹窗")] ResetAttribute _resetAttribute;
    [SerializeField][BoxGroup("子弹窗")] UpLevel _upLevel;

    [SerializeField][BoxGroup("经验条")] SkeletonGraphic _upBreath;
    [SerializeField][BoxGroup("经验条")] Image _levelBg;
    [SerializeField][BoxGroup("经验条")] Image _levelBar;

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<FateWheel>(this);
    }

    protected override void Show()
    {
        GameState.FateWheel = true;

        PlayerData playerData = MonoSingle<UserPrefsManager>.Instance.PlayerData;
        // The mapping is cleared first so each Show rebuilds it from scratch instead of re-adding
        // keys from an earlier Show.
        _attShowUIID.Clear();
        int i = 0;
        // Items are assigned in the dictionary's enumeration order, so _items needs at least as
        // many entries as there are attributes.
        foreach (var item in playerData.Attributes)
        {
            _items[i].OnShow(new PlayerAttribute(item.Key, item.Value.Value));
            _attShowUIID.Add(item.Key, _items[i]);
            i++;
        }

        RefreshAfterUpdateLevel(playerData);
        
        _resetAttribute.LoadAllAd();
        _upLevel.LoadAllAd();

        base.Show();
    }

    public void RefreshAfterUpdateLevel(PlayerData playerData)
    {
        ShowExpBar(playerData);
        RemainCount.text = playerData.AvailableAgnPtValue.ToString();
    }

    void ShowExpBar(PlayerData playerData)
    {
        // When a level-up is ready, the breathing animation replaces the bar background and fill.
        void SetBarUp(bool canLevelUp)
        {
            _upBreath.gameObject.SetActive(canLevelUp);
            _levelBar.gameObject.SetActive(!canLevelUp);
            _levelBg.gameObject.SetActive(!canLevelUp);
        }

        var levelItemsDict = MonoSingle<LoadAllData>.Instance.LevelData.Levels;
        // The float cast avoids integer division. For example, 30 experience against a 120
        // threshold gives 0.25, and values of 1 or more mean a level-up is available.
        float percnet = (float)playerData.ExperienceValue / levelItemsDict[playerData.Level].NextLevelExperienceValue;
        _expSlider.fillAmount = Mathf.Clamp01(percnet);

        _levelText.text = string.Format("LV.{0}", playerData.Level);

        // At or past the last level in the table, the bar shows full and the button stays
        // disabled, skipping the ready-state toggle below.
        if (playerData.Level >= levelItemsDict.Count)
        {
            _expSlider.fillAmount = 1;
            _upLevelButton.interactable = false;
            return;
        }

        // The unclamped percnet is compared here, so exactly reaching the threshold counts as
        // ready.
        if (percnet >= 1)  //经验足够可升级
        {
            SetBarUp(true);
            _upLevelButton.interactable = true;
        }
        else
        {
            SetBarUp(false);
            _upLevelButton.interactable = false;
        }
    }

    public void ResetAttribute()
    {
        MonoSingle<UserPrefsManager>.Instance.ResetAttribute();

        // The lookup relies on _attShowUIID built in Show, so every attribute key must already be
        // mapped.
        foreach (var item in MonoSingle<UserPrefsManager>.Instance.PlayerData.Attributes)
        {
            _attShowUIID[item.Key].OnShowValue(item.Value.Value);
        }
    }

    protected override void Close()
    {
        // The null-conditional lets Close still run when no UserPrefsManager instance exists.
        MonoSingle<UserPrefsManager>.Instance?.SaveUserprefs(); //判断UI类保证游戏开发期间无缝衔接
        GameState.FateWheel = false;

        base.Close();

        // Child popup ads are disposed after the base close, matching the loading done in Show.
        _resetAttribute.DisposeAllAdd();
        _upLevel.DisposeAllAdd();
    }
}
