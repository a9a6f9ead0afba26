using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out active items, reusing returned ones and making new ones through Product.
/// </summary>
public abstract class MonoPool<T> : MonoBehaviour where T : Component
{
    [SerializeField] protected T _prefab;

    private readonly Stack<T> _free = new Stack<T>();

    public T GetChild()
    {
        T item = _free.Count > 0 ? _free.Pop() : Product();
        item.gameObject.SetActive(true);
        return item;
    }

    public void BackPool(T item)
    {
        item.gameObject.SetActive(false);
        _free.Push(item);
    }

    protected abstract T Product();
}
