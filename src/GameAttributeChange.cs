/*
 * Attribute panel used during the game. Show binds the gaming attributes to rows in dictionary
 * order, fills the id-to-row map and the remaining count, enables the extra-points button and
 * loads its ads; Close disposes those ads. The random button resets the attributes and spreads the
 * available points over ids 6 down to 1, with each attribute capped at its maximum.
 */
using NaughtyAttributes;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameAttributeChange : AttributeChange
{
    [NaughtyAttributes.BoxGroup("属性分配")]
    [SerializeField]
    private Button _randomDistribute;

    [NaughtyAttributes.BoxGroup("属性分配")]
    [SerializeField]
    private GetMoreAttPoints _getMoreAtt;

    [BoxGroup("属性分配")]
    [SerializeField]
    private Button _getMoreAttPoint;

    [NaughtyAttributes.BoxGroup("属性分配")]
    [SerializeField]
    private SkeletonGraphic _getMoreAttPointVfx;
    protected override void Awake()
    {
        base.Awake();
        _randomDistribute.onClick.AddListener(RandomDistributeAttribute);
    }
    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register(this);
    }

    protected override void Show()
    {
        _attShowUIID.Clear();
        var index = 0;
        foreach (var pair in MonoSingle<PlayerManager>.Instance.Player.GamingAttributesDict)
        {
            // Rows are assigned by position, so there must be at least as many rows as attributes.
            _items[index].OnShow(new PlayerAttribute(pair.Key, pair.Value));
            _attShowUIID.Add(pair.Key, _items[index]);
            index++;
        }
        RemainCount.text = MonoSingle<PlayerManager>.Instance.Player.AvailableAttributeCount.ToString();
        SetMoreAdButton(true);
        _getMoreAtt.LoadAllAd();
        base.Show();
    }

    private void RandomDistributeAttribute()
    {
        Player _player = MonoSingle<PlayerManager>.Instance.Player;
        _player.ResetGamingAttribute();
        var _availableAttCount = _player.AvailableAttributeCount;
        System.Random random = new System.Random();
        // Returns 0 when no points remain. The last attribute (index 0) takes everything left.
        // Otherwise it rolls below remaining / index, and Next(0, 0) yields 0 when fewer points
        // remain than the index.
        int GetRandom(int total_attribute, int index)
        {
            var result = 0;
            if (total_attribute > 0)
            {
                if (index == 0)
                {
                    result = _availableAttCount;
                }
                else
                {
                    // Integer division: 17 points with index 5 give 3, and Next(0, 3) then rolls 0
                    // to 2.
                    int random_between = total_attribute / index;

                    result = random.Next(0, random_between);

                }
            }
            return result;
        }
        for (int i = 6; i >= 1; i--)
        {
            var r =  GetRandom(_availableAttCount, i - 1);
            // If the roll would pass the maximum, the attribute is raised only to its maximum, and
            // only that amount leaves the pool.
            if (_player.GamingAttributesDict[i] + r <= MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributesMax[i].Value)
            {
                _player.GamingAttributesDict[i] += r;
                _availableAttCount -= r;
                _attShowUIID[i].OnShowValue(_player.GamingAttributesDict[i]);
            }
            else
            {
                var add = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributesMax[i].Value - _player.GamingAttributesDict[i];
                _player.GamingAttributesDict[i] += add;
                _attShowUIID[i].OnShowValue(_player.GamingAttributesDict[i]);
                _availableAttCount -= add;
            }
        }

        RemainCount.text = 0.ToString();
        _player.NoAttributeValue();
    }

    public void SetMoreAdButton(bool canUse)
    {
        if (canUse)
        {
            // While usable, the effect loops on track 0. When disabled, only looping is turned
            // off, so the current cycle plays out.
            _getMoreAttPointVfx.AnimationState.SetAnimation(0, "animation", true);
        }
        else
        {
            _getMoreAttPointVfx.AnimationState.GetCurrent(0).Loop = canUse;
        }
        _getMoreAttPoint.interactable = canUse;
    }

    protected override void Close()
    {
        base.Close();
        // Disposes the ads that Show loaded.
        _getMoreAtt.DisposeAllAdd();
    }

}
