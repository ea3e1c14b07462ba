// Stand-in for the maker's Com.Common library: the event bus. Publish hands an event to every
// handler registered for its type, in the caller's thread; the start registers the handlers found
// in the event handler assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Com.Common
{
    public interface IEvent { }

    public interface IEventHandler<T>
    {
        void Handle(T evt);
    }

    public class EventBus
    {
        public static EventBus Instance { get; } = new EventBus();

        private readonly Dictionary<Type, List<object>> handlers = new Dictionary<Type, List<object>>();

        /// <summary>
        /// Creates one instance of each IEventHandler class of the assembly and registers it for
        /// the event types it handles.
        /// </summary>
        public void RegisterHandlers(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                var eventTypes = type.GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEventHandler<>))
                    .Select(i => i.GetGenericArguments()[0]).ToList();
                if (eventTypes.Count == 0)
                {
                    continue;
                }
                var handler = Activator.CreateInstance(type);
                lock (handlers)
                {
                    foreach (var eventType in eventTypes)
                    {
                        if (!handlers.ContainsKey(eventType))
                        {
                            handlers[eventType] = new List<object>();
                        }
                        handlers[eventType].Add(handler);
                    }
                }
            }
        }

        public void Publish<T>(T evt)
        {
            List<object> list;
            lock (handlers)
            {
                if (!handlers.TryGetValue(typeof(T), out list))
                {
                    return;
                }
                list = list.ToList();
            }
            foreach (IEventHandler<T> handler in list)
            {
                handler.Handle(evt);
            }
        }
    }
}
