/*
 * Creates and recycles tips in two stacks keyed by TipType, and exposes static hooks so other code
 * can raise a slider tip or a breathing tip. An instance is created only when its type's stack is
 * empty, and each gets _backPool so it can be pushed back and hidden. Slider tips take a running
 * _showCount as their index, and every slider ever created hears through AddNewTip when another
 * slider is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TipQueue : MonoBehaviour
{
    [SerializeField]
    private GameObject _upSliderPrefab;
    [SerializeField]
    private GameObject _breathePrefab;
    [SerializeField]
    private RectTransform _bgRect;

    private Dictionary<TipType, Stack<TipItem>> _tips;
    private Transform _bg;
    private ScrollRect _rect;

    private int _showCount;

    /// <summary>
    /// The static hooks let other code show tips without a reference. Each Awake adds this
    /// instance's handlers to them, and OnDestroy takes them off again.
    /// </summary>
    private void Awake()
    {
        _backPool += BackPool;
        ShowTipAction += ShowSliderTip;
        ShowBreatheTipAction += ShowBreathe;
        _tips = new Dictionary<TipType, Stack<TipItem>>();
        _tips.Add(TipType.Breathe, new Stack<TipItem>());
        _tips.Add(TipType.UpSlider, new Stack<TipItem>());
    }

    private void OnDestroy()
    {
        ShowTipAction -= ShowSliderTip;
        ShowBreatheTipAction -= ShowBreathe;
    }

    /// <summary>
    /// Starts as an empty delegate, so invoking it with no TipQueue alive does nothing.
    /// </summary>
    public static Action<string> ShowTipAction = delegate { };

    /// <summary>
    /// Has no default, so it stays null until some Awake subscribes; with several subscribers, the
    /// result comes from the last handler added.
    /// </summary>
    public static Func<string, TipBreathe> ShowBreatheTipAction;

    /// <summary>
    /// Every slider from ProductTipSlider stays subscribed, pooled ones included.
    /// </summary>
    private Action<int> AddNewTip = delegate { };

    private Action<TipItem> _backPool = delegate { };

    public void BackPool(TipItem tipItem)
    {
        // After three sliders _showCount is 3; when the one with index 2 returns, the count drops
        // to 0.
        _tips[tipItem.Type].Push(tipItem);
        tipItem.gameObject.SetActive(false);
        // The counter resets when the newest slider tip (the one shown last) comes back.
        if (tipItem.Index == _showCount - 1)
            _showCount = 0;
    }

    public void ShowSliderTip(string tipInfo)
    {
        // AddNewTip fires after Show with the same index, then the counter advances.
        GetOne(TipType.UpSlider).Show(_showCount, tipInfo);
        AddNewTip(_showCount);
        _showCount++;
    }

    public TipBreathe ShowBreathe(string tipInfo)
    {
        // Breathing tips take the current _showCount without advancing it.
        TipBreathe newTip = GetOne(TipType.Breathe) as TipBreathe;
        newTip.Show(_showCount, tipInfo);
        return newTip;
    }

    private TipItem GetOne(TipType tipType)
    {
        if (_tips[tipType].Count > 0)
        {
            TipItem tipItem = _tips[tipType].Pop();
            tipItem.gameObject.SetActive(true);
            return tipItem;
        }
        else
        {
            switch (tipType)
            {
                case TipType.Breathe:
                    return ProductTipBreathe();
                case TipType.UpSlider:
                    return ProductTipSlider();
            }
        }
        // Reached only for a TipType matching neither case, which then gets a slider.
        return ProductTipSlider();
    }

    private TipBreathe ProductTipBreathe() 
    { 
        TipBreathe breathe = Instantiate(_breathePrefab,_bgRect).GetComponent<TipBreathe>();
        breathe.Rect.SetParent(_bgRect);
        breathe.Rect.anchorMin = new Vector2(0.5f, 0);
        breathe.Rect.anchorMax = new Vector2(0.5f, 0);
        breathe.Rect.localPosition = Vector3.zero;
        breathe.Rect.localScale = Vector3.one;
        breathe.Rect.localEulerAngles = Vector3.zero;
        breathe.BackPool = _backPool;
        return breathe;
    }

    private TipSlider ProductTipSlider()
    {
        TipSlider sliderTip = Instantiate(_upSliderPrefab, _bgRect).GetComponent<TipSlider>();
        sliderTip.Rect.SetParent(_bgRect);
        sliderTip.Rect.anchorMin = new Vector2(0.5f, 0);
        sliderTip.Rect.anchorMax = new Vector2(0.5f, 0);
        sliderTip.Rect.localPosition = Vector3.zero;
        sliderTip.Rect.localScale = Vector3.one;
        sliderTip.Rect.localEulerAngles = Vector3.zero;
        sliderTip.BackPool = _backPool;
        // This links each new slider to all later slider shows.
        AddNewTip += sliderTip.WhenAddTip;
        return sliderTip;
    }
}
