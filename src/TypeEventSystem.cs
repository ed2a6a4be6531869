/*
 * Keeps one multicast delegate per event type: Register combines handlers, UnRegister removes one,
 * and SendEvent calls them all with a new T.
 */
using System;
using System.Collections.Generic;

public static class TypeEventSystem
{
    private static readonly Dictionary<Type, Delegate> events = new Dictionary<Type, Delegate>();

    public static void Register<T>(Action<T> onEvent)
    {
        events.TryGetValue(typeof(T), out var registered);
        // Delegate.Combine with a null first argument returns onEvent itself, so the first
        // registration needs no special case; registering one handler twice makes it run twice.
        events[typeof(T)] = Delegate.Combine(registered, onEvent);
    }

    public static void UnRegister<T>(Action<T> onEvent)
    {
        if (events.TryGetValue(typeof(T), out var registered))
        {
            // Removing the last handler leaves null stored, which SendEvent then skips.
            events[typeof(T)] = Delegate.Remove(registered, onEvent);
        }
    }

    public static void SendEvent<T>() where T : new()
    {
        if (events.TryGetValue(typeof(T), out var registered))
        {
            (registered as Action<T>)?.Invoke(new T());
        }
    }
}
