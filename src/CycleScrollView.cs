/*
 * Displays a long data list in a vertical ScrollRect by keeping only the rows near the viewport
 * alive and recycling the rest. OnStartShow fills rows from the top until their running height
 * covers the viewport. After that, each scroll event asks the first and last live rows to compare
 * their corners with the viewport. Those rows report through the ICycleViewEvent that the subclass
 * returns from InitCycleEvent. The public add and remove methods place rows and keep _uiLink, the
 * ordered list of live rows, in step with the _uis pool of hidden ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public abstract class CycleScrollView<UI, D> : MonoBehaviour where UI : ScrollViewItem<D> where D : IData
{
    [SerializeField] private ScrollRect _scrollView;
    [SerializeField] private RectTransform _scrollViewRect;
    [SerializeField] protected RectTransform _contentRect;
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField][Range(1, 5)] private float _moveButtomSpeed;

    [SerializeField] private UI _prefab;
    [SerializeField] private float _width;
    [SerializeField] protected float _spacingTop;       //与上顶部的距离
    [SerializeField] private float _spacingBottom;      //距底部的距离
    [SerializeField] protected Vector2 _spacingSize;    //标题与文本之间的距离

    protected List<D> _showDatas;
    protected float _contentSizeHeight;
    /// <summary>
    /// Pool of deactivated rows: GetOneUI pops from it before instantiating, and BackToPool pushes
    /// onto it.
    /// </summary>
    private Stack<UI> _uis;
    /// <summary>
    /// Live rows top first, and each row's Index is its position in _showDatas, so neighbouring
    /// nodes hold neighbouring indices.
    /// </summary>
    protected LinkedList<UI> _uiLink;

    /// <summary>
    /// 添加数据中
    /// </summary>
    public bool IsAdding { get; protected set; } = false;

    private ICycleViewEvent<D> _cycleViewEvent;

    protected abstract ICycleViewEvent<D> InitCycleEvent();

    protected virtual void Awake()
    {
        // Runs first because GetOneUI hands this object to every new row.
        _cycleViewEvent = InitCycleEvent();
        _uis = new Stack<UI>();
        _uiLink = new LinkedList<UI>();

        // Init runs before the listener is added, so its GetComponent fallback for _scrollView is
        // already in place.
        Init();

        _scrollView.onValueChanged.AddListener(OnScroll);

        // The viewport's world corners are read once in Awake and reused by every scroll check.
        _scrollViewCorners = new Vector3[4];
        _showDatas = new List<D>();

        SetCanvasGroup(true);

        //获得世界坐标
        _scrollViewRect.GetWorldCorners(_scrollViewCorners);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void ResetContent()
    {
        _showDatas?.Clear();
        if (_uiLink != null && _uiLink.Count > 0)
        {
            // Rows are only hidden and pooled inside the loop; _uiLink is cleared afterwards so
            // the loop never changes the list it walks.
            foreach (var ui in _uiLink)
            {
                BackToPool(ui);
            }
        }
        _uiLink?.Clear();

        _contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
        _scrollView.verticalNormalizedPosition = 1;
        _contentSizeHeight = _spacingTop + _spacingBottom;
    }

    public void OnStartShow(List<D> datas)
    {
        _showDatas = datas.Copy();
        // Stops once the rows cover the viewport height, so only about as many rows as fit are
        // created; an empty list creates none.
        for (int i = 0; i < datas.Count; i++)
        {
            OnAddToLast();
            if (_contentSizeHeight >= _scrollViewRect.rect.height)
            {
                break;
            }
        }
    }

    private void SetCanvasGroup(bool canUse)
    {
        _canvasGroup.interactable = canUse;
        _canvasGroup.blocksRaycasts = canUse;
    }

    protected virtual void Init()
    {
        _contentSizeHeight = _spacingTop + _spacingBottom;
        _contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _contentSizeHeight);

        if (_scrollView == null)
        {
            _scrollView = GetComponent<ScrollRect>();
        }
    }

    protected virtual void OnScroll(Vector2 scrollPos)
    {
        if (_uiLink.Count > 0)
        {
            _uiLink.First.Value.ListenerCorners(_scrollViewCorners, true, _showDatas.Count);
            _uiLink.Last.Value.ListenerCorners(_scrollViewCorners, false, _showDatas.Count);
        }
    }

    /// <summary>
    /// Stacks a row below the last live row and adds its height, plus spacing after the first, to
    /// _contentSizeHeight, but neither resizes the content rect nor adds the row to _uiLink.
    /// </summary>
    protected void Add(UI ui, D data)
    {
        if (_uiLink.Count == 0)
        {
            ui.UpdateShowData(0, data);

            ui.Rect.anchoredPosition3D = Vector3.zero - new Vector3(0, _spacingTop + ui.Rect.rect.height / 2, 0);

            _contentSizeHeight += ui.Rect.rect.height;
        }
        else
        {
            int n = _showDatas.Count + 1;
            ui.UpdateShowData(n, data);

            var prevRect = _uiLink.Last.Value.Rect;
            var mRect = ui.Rect;

            mRect.anchoredPosition3D = prevRect.anchoredPosition3D - new Vector3(0, prevRect.rect.height / 2 + _spacingSize.y + ui.Rect.rect.height / 2, 0);
            _contentSizeHeight += ui.Rect.rect.height + _spacingSize.y;
        }
    }

    /// <summary>
    /// 添加到头部
    /// </summary>
    /// <param name="anchor"></param>
    public void OnAddOnToTop(UI anchor)
    {
        UI ui = GetOneUI();
        ui.Rect.SetAsFirstSibling();

        // Shows the item just before the current first row, so that row's Index must be above 0;
        // ListenerCorners checks this before raising OnAddHead.
        ui.UpdateShowData(_uiLink.First.Value.Index - 1, _showDatas[_uiLink.First.Value.Index - 1]);

        // Mirrors the tail placement: the new row sits half of each height plus the spacing above
        // the anchor.
        ui.Rect.localPosition = anchor.Rect.localPosition + new Vector3(0,
            (anchor.Rect.rect.height / 2) + _spacingSize.y + ui.Rect.rect.height/2);

        ui.gameObject.SetActive(true);
        _uiLink.AddFirst(ui);
    }
    /// <summary>
    /// 添加到尾部
    /// </summary>
    public void OnAddToLast()
    {
        UI ui = GetOneUI();
        ui.Rect.SetAsLastSibling();

        // The item after the last live row, or item 0 when none is live; ListenerCorners asks for
        // more only while Index < count - 1.
        int n = _uiLink.Count > 0 ? _uiLink.Last.Value.Index + 1 : 0;

        if (_uiLink.Count == 0)
        {
            ui.UpdateShowData(n, _showDatas[0]);

            // Top-centre anchoring puts the first centre below the top: with _spacingTop 20 and a
            // 100-high row, y = -(20 + 50) = -70.
            ui.Rect.anchoredPosition3D = Vector3.zero - new Vector3(0, _spacingTop + ui.Rect.rect.height / 2, 0);
        }
        else
        {
            ui.UpdateShowData(n, _showDatas[_uiLink.Last.Value.Index + 1]);

            var prevRect = _uiLink.Last.Value.Rect;
            // With 100-high rows and spacing 10, the next centre is -70 - (50 + 10 + 50) = -180.
            ui.Rect.anchoredPosition3D = prevRect.anchoredPosition3D -
                new Vector3(0, prevRect.rect.height / 2 + _spacingSize.y + ui.Rect.rect.height / 2);
        }

        //高度判断，确认是否需要变身区域
        var height = Mathf.Abs(ui.Rect.anchoredPosition3D.y) + _spacingBottom + ui.Rect.rect.height / 2;

        // Content must reach the row's bottom plus _spacingBottom: a 100-high row at -180 with
        // _spacingBottom 20 needs 180 + 50 + 20 = 250; the size only grows here.
        if (height >= _contentSizeHeight)
        {
            _contentSizeHeight = height;
            _contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _contentSizeHeight);
        }
        _uiLink.AddLast(ui);
    }

    /// <summary>
    /// 移除第一个
    /// </summary>
    /// <param name="anchor"></param>
    public virtual void RemoveFirst(UI anchor)
    {
        // Removes the first node whatever anchor is passed, so anchor is expected to be that row.
        _uiLink.RemoveFirst();
        BackToPool(anchor);
    }

    /// <summary>
    /// 移除最后一个
    /// </summary>
    /// <param name="anchor"></param>
    public virtual void RemoveLast(UI anchor)
    {
        _uiLink.RemoveLast();
        BackToPool(anchor);
    }

    /// <summary>
    /// Leaves _uiLink untouched; callers unlink the row themselves.
    /// </summary>
    public virtual void BackToPool(UI anchor)
    {
        anchor.gameObject.SetActive(false);
        _uis.Push(anchor);
    }

    private Vector3[] _scrollViewCorners;

    public UI GetOneUI()
    {
        if (_uis.Count > 0)
        {
            UI ui = _uis.Pop();
            ui.gameObject.SetActive(true);
            return ui;
        }

        //产出方法==========================================================
        UI ui_this = Instantiate(_prefab, _contentRect).GetComponent<UI>();
        ui_this.Rect.SetParent(_contentRect);
        ui_this.Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _width);
        ui_this.Rect.anchoredPosition3D = Vector3.zero;
        // With the anchor at the top centre, y becomes negative going down, which the placement
        // maths relies on.
        ui_this.Rect.anchorMin = new Vector2(0.5f, 1);
        ui_this.Rect.anchorMax = new Vector2(0.5f, 1);
        ui_this.Rect.localPosition = Vector3.zero;
        ui_this.Rect.localScale = Vector3.one;
        ui_this.Rect.localEulerAngles = Vector3.zero;

        ui_this.CycleEvent = _cycleViewEvent;

        return ui_this;
    }
}
