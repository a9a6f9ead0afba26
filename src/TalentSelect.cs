/*
 * Runs the talent pick screen: Awake builds the icon lookups and hooks each TalentItem's change
 * callback to SelectTalent. Show starts a new game, snaps the cards to the front, deals a fresh
 * set of distinct talents and loads the reroll ads; ResetAll rerolls and Close sends the chosen
 * talents on. Up to three talents can be chosen, and each reroll raises how many cards come from
 * pool 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TalentSelect : UIBase
{
    [SerializeField] 
    private RefreshTalentAd _refreshTalentAd;

    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌图标")]
    private List<TalentIcon> _talentIcons;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌稀有度")]
    private List<RarityIcon> _rarityIcons;

    [SerializeField]
    [NaughtyAttributes.BoxGroup("天赋卡牌")]
    private List<TalentItem> _talentUIs = new List<TalentItem>();
    /// <summary>
    /// Talents chosen now, in selection order; cleared on Show and after each reroll.
    /// </summary>
    private List<Talent> _currSelect = new List<Talent>();
    public int ChooseCount=>_currSelect.Count;
    private int _lookAdCount;
    public int LookAdCount => _lookAdCount;
    private Dictionary<int, Sprite> _talentSprites;
    private Dictionary<int, Sprite> _raritySprites;
    protected override void Awake()
    {
        base.Awake();
        _currSelect.Clear();
        _talentSprites = new Dictionary<int, Sprite>();
        _talentIcons.ForEach(icon =>
        {
            // Dictionary.Add throws on a repeated key, so each TalentIcon needs its own TalentId.
            _talentSprites.Add(icon.TalentId, icon.IconSprite);
        });
        _raritySprites = new Dictionary<int, Sprite>();
        _rarityIcons.ForEach(icon =>
        {
            // Keyed by Width because TalentItem looks outlines up by a talent's RandomWeight.
            _raritySprites.Add(icon.Width, icon.IconSprite);
        });
        _talentUIs.ForEach(talentItem =>
        {
            talentItem.TalentChangeEvent = SelectTalent;
            talentItem.SetIcons(_talentSprites, _raritySprites);
        });
    }
    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register(this);
    }
    protected override void Show()
    {
        MonoSingle<EventSystemManager>.Instance.Send<NewGameStart>();
        PlayerManager.Instance.InitPlayer();
        _currSelect.Clear();
        _lookAdCount = 0;
        _talentUIs.ForEach(item => { item.OnReset(false); });
        RefreshTalent();
        _refreshTalentAd.LoadAllAd();
        base.Show();
    }
    void RefreshTalent()
    {
        var talents = GetRandomTalentList();
        for (int i = 0;i<talents.Count;i++)
        {
            // GetRandomTalentList fills up to the slot count, one distinct talent per card.
            _talentUIs[i].OnShow(talents[i]);
        }
    }

    public void ResetAll()
    {
        // Skipped while any card is mid-flip, since OnReset(true) cannot start a flip on a busy
        // card.
        if (_talentUIs.All(item => !item.IsActive))
        {
            // Every ad is counted; the pool-1 cards it guarantees are capped at the slot count.
            _lookAdCount++;
            _talentUIs.ForEach(talentUIItem =>
            {
                talentUIItem.OnReset(true);
            });
            // New talents are written while cards flip to the front; OnShow also clears each
            // card's selection mark, matching the list cleared next.
            RefreshTalent();
            _currSelect.Clear();
        }

    }
    protected override void Close()
    {
        base.Close();
        // Cards reset before the event; the chosen list is copied to an array, and nothing is sent
        // when none was chosen.
        _talentUIs.ForEach(item => { item.OnReset(false); });
        //设置天赋并开始
        if (_currSelect.Count > 0)
        {
            EventSystemManager.Instance.Send(new SelectTalentEvent() { Talents = _currSelect.ToArray() });

        }
        _refreshTalentAd.DisposeAllAdd();
    }
    /// <summary>
    /// 随机获取天赋
    /// </summary>
    /// <returns></returns>
    private List<Talent> GetRandomTalentList()
    {
        // The set merges a repeat between the pool-1 picks and the random fill, and the loop below
        // then tops it up.
        HashSet<Talent> _talents = new HashSet<Talent>();

        if (_lookAdCount >0)
        {
            // After rerolls, _lookAdCount talents (at most one per slot) come from pool 1 by
            // weighted draw, so the first reroll guarantees one.
            SingleBase<RandomTool>.Instance.GetWightRandomListTwo<Talent>(MonoSingle<LoadAllData>.Instance.LevelTalents[1], System.Math.Min(_lookAdCount, _talentUIs.Count)).ForEach(talent =>
            {
                _talents.Add(talent);
            });
        }

        // Asks only for the shortfall each pass; duplicates across passes shrink the gain, so it
        // may run several times.
        while (_talents.Count < _talentUIs.Count)
        {
            GetRandTalents(_talentUIs.Count - _talents.Count).ForEach(talent =>
            {
                _talents.Add(talent);
            });
        }

        return _talents.ToList();
    }

    /// <summary>
    /// 天赋生成去重
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private List<Talent> GetRandTalents(int count)
    {
        HashSet<Talent> _talents = new HashSet<Talent>();

        while (_talents.Count < count)
        {
            // The bands cover 0..10000 of 0..49999, so about four draws in five hit no band and
            // just loop again. Within a hit, pool odds are 100, 900, 1000, 3000 and 5001 in 10001:
            // roughly 1%, 9%, 10%, 30% and 50%.
            int curSelect = new System.Random().Next(0, 50000);
            if (0 <= curSelect && curSelect <= 99)
            {
                // One uniform pick from the band's pool; a talent already held is dropped.
                _talents.Add(SingleBase<RandomTool>.Instance.GetListRandoms<Talent>(MonoSingle<LoadAllData>.Instance.LevelTalents[1], 1)[0]);
            }
            if (100 <= curSelect && curSelect <= 999)
            {
                _talents.Add(SingleBase<RandomTool>.Instance.GetListRandoms<Talent>(MonoSingle<LoadAllData>.Instance.LevelTalents[2], 1)[0]);
            }
            if (1000 <= curSelect && curSelect <= 1999)
            {
                _talents.Add(SingleBase<RandomTool>.Instance.GetListRandoms<Talent>(MonoSingle<LoadAllData>.Instance.LevelTalents[3], 1)[0]);
            }
            if (2000 <= curSelect && curSelect <= 4999)
            {
                _talents.Add(SingleBase<RandomTool>.Instance.GetListRandoms<Talent>(MonoSingle<LoadAllData>.Instance.LevelTalents[4], 1)[0]);
            }
            if (5000 <= curSelect && curSelect <= 10000)
            {
                _talents.Add(SingleBase<RandomTool>.Instance.GetListRandoms<Talent>(MonoSingle<LoadAllData>.Instance.LevelTalents[5], 1)[0]);
            }
        }
        return _talents.ToList();
    }

    private bool SelectTalent(Talent talent,bool isSelect)
    {

        if (isSelect)
        {
            // Cap of three; the tip shows the new count out of 3.
            if (_currSelect.Count < 3)
            {
                _currSelect.Add(talent);
                TipQueue.ShowTipAction.Invoke($"已经选择天赋 {_currSelect.Count}/3");
                return true;
            }
            else
            {
                Debug.Log("已经选择了3个");
                TipQueue.ShowTipAction.Invoke("已经选择了3个天赋");
                return false;
                
            }
        }
        else
        {
            if (_currSelect.Contains(talent))
            {
                _currSelect.Remove(talent);
            }
        }
        return true;
    }
}
