/*
 * Routes game events to listeners registered for their exact type. AddListener and RemoveListener
 * keep one combined delegate per type in listeners, and QueueEvent stores events in queue. Update
 * later takes each event out and calls every listener of its runtime type through DynamicInvoke,
 * in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace Privador.GameEvents
{
    public class GameEvent
    {
    }

    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    /// <summary>
    /// Listeners by event type. Queued events go out on the next frame, in the order queued.
    /// </summary>
    public class EventManager : SingleTon<EventManager>
    {
        Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();
        Queue<GameEvent> queue = new Queue<GameEvent>();

        public void AddListener<T>(EventDelegate<T> listener) where T : GameEvent
        {
            Delegate d;
            listeners.TryGetValue(typeof(T), out d);
            // Combining with a null d, which is what a type not seen before gives, yields the
            // listener alone.
            listeners[typeof(T)] = Delegate.Combine(d, listener);
        }

        public void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent
        {
            Delegate d;
            if (listeners.TryGetValue(typeof(T), out d))
            {
                // Removing the last listener leaves a null value under the key instead of removing
                // the key.
                listeners[typeof(T)] = Delegate.Remove(d, listener);
            }
        }

        public void QueueEvent(GameEvent e)
        {
            queue.Enqueue(e);
        }

        void Update()
        {
            // Only the events present at this point are sent, so an event queued by a listener
            // waits for the next Update.
            int count = queue.Count;
            while (count-- > 0)
            {
                GameEvent e = queue.Dequeue();
                Delegate d;
                // The lookup uses the event's exact runtime type, so listeners of a base type
                // never receive derived events; the null test covers a type whose listeners were
                // all removed.
                if (listeners.TryGetValue(e.GetType(), out d) && d != null)
                {
                    d.DynamicInvoke(e);
                }
            }
        }
    }
}
