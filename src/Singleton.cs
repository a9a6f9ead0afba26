/*
 * Two singleton bases. MonoSingle keeps the first component of type T to run Awake and destroys
 * the game object of any later, different one. SingleBase exposes one instance of a plain class,
 * held in a static readonly field of a nested class.
 */
using UnityEngine;

/// <summary>
/// 单例模式
/// </summary>
/// <typeparam name="T">继承自MonoBehaviour</typeparam>
public abstract class MonoSingle<T> : MonoBehaviour where T : MonoSingle<T>
{
    private static T _Instance;
    public static T Instance
    {
        get { return _Instance; }
        set
        {
            if (_Instance == null)
            {
                _Instance = value;
            }
            else if (_Instance != value)
            {
                Debug.Log(string.Format("{0} have two Instance, Destory last one where name is {1}", typeof(T), value.name));
                Destroy(value.gameObject);
            }
        }
    }


    protected virtual void Awake()
    {
        // Subclasses that override Awake must call base.Awake, or Instance is never set for them.
        Instance = this as T;
    }
}

public class SingleBase<T> where T : class, new()
{
    public static T Instance
    {
        get { return SingleClass.Instance; }
    }

    private class SingleClass
    {
        public static readonly T Instance = new T();
    }
}
