/*
 * Base for one recycled row. It stores the data index and value it currently shows, and compares
 * its world corners with the viewport's to tell its CycleEvent when it has left the view or when a
 * gap has opened beyond it. The list calls ListenerCorners only for its first and last rows.
 */
using UnityEngine;


public abstract class ScrollViewItem<D> : MonoBehaviour where D : IData
{
    /// <summary>
    /// 索引
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    /// 显示的数据
    /// </summary>
    public D ShowData { get; private set; }

    protected RectTransform _rect;
    public RectTransform Rect => _rect;

    private Vector3[] selfCorners;

    /// <summary>
    /// 循环事件
    /// </summary>
    public ICycleViewEvent<D> CycleEvent;

    protected virtual void Awake()
    {
        selfCorners = new Vector3[4];
        if (_rect == null)
        {
            _rect = GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// 更新显示数据
    /// </summary>
    /// <param name="data"></param>
    public virtual void UpdateShowData(int index, D data)
    {
        Index = index;
        ShowData = data;
    }

    /// <summary>
    /// 监听边界
    /// </summary>
    /// <param name="scrollViewCorners"></param>
    /// <param name="isFirst"></param>
    public void ListenerCorners(Vector3[] scrollViewCorners, bool isFirst, int count)
    {
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 gives
        // the bottom edge and index 1 the top.
        _rect.GetWorldCorners(selfCorners);

        if (isFirst)//头部监听
        {
            // A head row whose bottom is above the viewport top is fully out; if its top drops
            // below the viewport top, there is space above to fill while earlier data exists.
            if (selfCorners[0].y > scrollViewCorners[1].y)
            {
                CycleEvent.OnRemoveHead(this);
            }
            if (selfCorners[1].y < scrollViewCorners[1].y && Index > 0)
            {
                CycleEvent.OnAddHead(this);
            }
        }
        else//尾部监听
        {
            // A tail row whose bottom rises above the viewport bottom asks for the next item while
            // one remains; if its top falls below the viewport bottom, it is fully out.
            if (selfCorners[0].y > scrollViewCorners[0].y && Index < count - 1)
            {
                CycleEvent.OnAddLast(this);
            }
            if (selfCorners[1].y < scrollViewCorners[0].y)
            {
                CycleEvent.OnRemoveLast(this);
            }
        }
    }

    public bool isFirst()
    { 
        // Skips inactive children such as pooled rows, and returns false if none is active.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (!transform.parent.GetChild(i).gameObject.activeSelf)
                continue;
            return transform.parent.GetChild(i) == transform;
        }
        return false;
    }

    public bool isLast()
    {
        for (int i = transform.parent.childCount - 1; i >= 0; i--)
        {
            if (!transform.parent.GetChild(i).gameObject.activeSelf)
                continue;
            return transform.parent.GetChild(i) == transform;
        }
        return false;
    }
}
