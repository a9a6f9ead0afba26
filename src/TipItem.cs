/*
 * Base for pooled tips. Show resets the elapsed time, position, text and opacity. Update
 * accumulates _showTime for subclasses to animate from. The owner assigns BackPool so an item can
 * hand itself back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public abstract class TipItem : MonoBehaviour 
{
    [SerializeField]
    private Text _text;
    [SerializeField]
    private Vector3 _showAnchor3d = new Vector3(0, 500, 0);
    [SerializeField]
    private TipType _tipType;

    protected int _index;

    protected CanvasGroup _canvasGroup;
    protected RectTransform _rect;

    protected float _showTime;

    public Action<TipItem> BackPool;//设置回调，执行后将自身释放

    public TipType Type => _tipType;
    public int Index => _index;
    public RectTransform Rect => _rect;

    protected virtual void Update()
    {
        // Seconds since the last Show, which TipBreathe samples its curve with.
        _showTime += Time.deltaTime;
    }

    protected virtual void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="index">索引值</param>
    /// <param name="content">显示内容</param>
    public virtual void Show(int index,string content)
    {
        _showTime = 0;
        // Each Show starts from the serialized anchor, 500 up by default.
        _rect.anchoredPosition3D = _showAnchor3d;
        _text.text = content;
        _canvasGroup.alpha = 1;
    }

    /// <summary>
    /// 停止
    /// </summary>
    public virtual void Stop() { }
}
