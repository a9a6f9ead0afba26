/*
 * Factory contract that creates T instances and accepts a parent Transform.
 */
using UnityEngine;

public interface IFactory<T>
{
    void SetParent(Transform parent);
    T Create();
}
