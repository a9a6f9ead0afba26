/*
 * Keeps one multicast delegate per event type. Register combines a handler into it and returns a
 * handle that removes that handler again. Send invokes whatever delegate is stored for T.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Sends each event to the handlers registered for its type.
/// </summary>
public class EventSystemManager : MonoSingle<EventSystemManager>
{
    private readonly Dictionary<Type, Delegate> _handlers = new Dictionary<Type, Delegate>();

    public IUnRegister Register<T>(Action<T> action) where T : GameEvent
    {
        // A missing type leaves handlers null, and Delegate.Combine with null returns the action
        // itself.
        _handlers.TryGetValue(typeof(T), out Delegate handlers);
        _handlers[typeof(T)] = Delegate.Combine(handlers, action);
        return new UnRegisterAction(() => _handlers[typeof(T)] = Delegate.Remove(_handlers[typeof(T)], action));
    }

    public void Send<T>() where T : GameEvent, new()
    {
        Send(new T());
    }

    public void Send<T>(T e) where T : GameEvent
    {
        // Looked up by the static T, so a derived event sent as its base type reaches only the
        // handlers registered for that base type.
        if (_handlers.TryGetValue(typeof(T), out Delegate handlers))
        {
            (handlers as Action<T>)?.Invoke(e);
        }
    }

    private class UnRegisterAction : IUnRegister
    {
        private readonly Action _unRegister;

        public UnRegisterAction(Action unRegister)
        {
            _unRegister = unRegister;
        }

        public void UnRegister()
        {
            _unRegister();
        }
    }
}
