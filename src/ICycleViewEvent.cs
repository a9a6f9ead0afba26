/*
 * Hooks a cycling scroll view calls when items of data type D are added or removed at its head or
 * tail.
 */
using UnityEngine;

public interface ICycleViewEvent<D>
                     where D : IData
{ 
    void OnAddHead(ScrollViewItem<D> currFirst);
    void OnAddLast(ScrollViewItem<D> currLast);
    void OnRemoveHead(ScrollViewItem<D> head);
    void OnRemoveLast(ScrollViewItem<D> last);
}
