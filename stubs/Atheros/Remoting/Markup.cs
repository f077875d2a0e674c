// Stand-in for the maker's Atheros.Remoting IPC library, which can't be had: the markup types
// that the project's commands and events derive from.
using System;

namespace Atheros.Remoting
{
    public interface IMarkupCommand
    {
        string Source { get; set; }
    }

    /// <summary>
    /// A command written as one JSON line: its markup name, Source and Parameter.
    /// </summary>
    public abstract class MarkupCommandBase<TParam> : IMarkupCommand
    {
        public string Source { get; set; }

        public TParam Parameter { get; set; }
    }

    /// <summary>
    /// The parameter type of a command that carries none.
    /// </summary>
    public sealed class Nil
    {
        private Nil()
        {
        }
    }

    public interface IMarkupEvent
    {
    }

    public abstract class MarkupEventBase<TParam> : IMarkupEvent
    {
        public TParam Parameter { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MarkupCommandAttribute : Attribute
    {
        public MarkupCommandAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MarkupEventAttribute : Attribute
    {
        public MarkupEventAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Names the event type that a handler method takes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MarkupEventHandlerAttribute : Attribute
    {
        public MarkupEventHandlerAttribute(Type eventType)
        {
            EventType = eventType;
        }

        public Type EventType { get; private set; }
    }
}
