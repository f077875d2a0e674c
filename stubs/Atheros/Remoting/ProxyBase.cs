// Stand-in for the maker's Atheros.Remoting IPC library, which can't be had: a small working one
// that talks to the helper over TCP on this machine, one UTF-8 JSON object a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Atheros.Remoting
{
    public enum IpcState
    {
        Inactive,
        Active
    }

    public interface IIpc
    {
        IpcState State { get; }
    }

    /// <summary>
    /// The connection's state and the writer that commands go out through while it is active.
    /// </summary>
    internal sealed class SocketIpc : IIpc
    {
        private readonly object sync = new object();
        private StreamWriter writer;

        public IpcState State
        {
            get
            {
                lock (sync)
                {
                    return writer == null ? IpcState.Inactive : IpcState.Active;
                }
            }
        }

        internal void Attach(StreamWriter streamWriter)
        {
            lock (sync)
            {
                writer = streamWriter;
            }
        }

        internal void WriteLine(string line)
        {
            lock (sync)
            {
                if (writer == null)
                {
                    return;
                }
                try
                {
                    writer.WriteLine(line);
                    writer.Flush();
                }
                catch (IOException)
                {
                    // The reading side sees the closed connection and detaches it.
                }
            }
        }
    }

    public abstract class ProxyBase<T> where T : class
    {
        private static readonly TimeSpan RetryInterval = TimeSpan.FromSeconds(1);
        private readonly int port;
        private readonly SocketIpc ipc = new SocketIpc();

        protected ProxyBase(int port)
        {
            this.port = port;
        }

        public IIpc Ipc
        {
            get { return ipc; }
        }

        protected CommandTransmitter<T> CommandTransmitter { get; private set; }

        protected EventProcessor<T> EventProcessor { get; private set; }

        protected abstract T Context { get; }

        protected abstract void ConfigureCommandTransmitter();

        protected abstract void ConfigureEventProcessor();

        /// <summary>
        /// Called on every connect and every disconnect.
        /// </summary>
        protected virtual void OnIpcStateChanged(IIpc ipc)
        {
        }

        /// <summary>
        /// Configures the transmitter and processor, then connects in the background; the first
        /// try comes one interval later, and a lost connection is tried again every interval.
        /// </summary>
        protected void Initialize()
        {
            CommandTransmitter = new CommandTransmitter<T>(ipc);
            EventProcessor = new EventProcessor<T>();
            ConfigureCommandTransmitter();
            ConfigureEventProcessor();
            Thread thread = new Thread(Connect);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Connect()
        {
            UTF8Encoding utf8 = new UTF8Encoding(false);
            while (true)
            {
                Thread.Sleep(RetryInterval);
                using (TcpClient client = new TcpClient())
                {
                    try
                    {
                        client.Connect(IPAddress.Loopback, port);
                    }
                    catch (SocketException)
                    {
                        continue;
                    }
                    NetworkStream stream = client.GetStream();
                    ipc.Attach(new StreamWriter(stream, utf8));
                    OnIpcStateChanged(ipc);
                    try
                    {
                        StreamReader reader = new StreamReader(stream, utf8);
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            EventProcessor.Process(line, Context);
                        }
                    }
                    catch (IOException)
                    {
                    }
                    ipc.Attach(null);
                    OnIpcStateChanged(ipc);
                }
            }
        }
    }

    public sealed class CommandTransmitter<T>
    {
        private readonly SocketIpc ipc;
        private readonly List<Func<IMarkupCommand, T, bool>> filters = new List<Func<IMarkupCommand, T, bool>>();

        internal CommandTransmitter(SocketIpc ipc)
        {
            this.ipc = ipc;
        }

        public void AddDataFilter(Func<IMarkupCommand, T, bool> filter)
        {
            filters.Add(filter);
        }

        /// <summary>
        /// Runs every filter; a false from any drops the command. While not connected it is
        /// dropped too.
        /// </summary>
        public void SendData(IMarkupCommand markupCommand, T context)
        {
            bool send = true;
            foreach (var filter in filters)
            {
                send &= filter(markupCommand, context);
            }
            if (send)
            {
                JObject json = JObject.FromObject(markupCommand);
                json.AddFirst(new JProperty("Name", markupCommand.GetType().GetCustomAttribute<MarkupCommandAttribute>().Name));
                ipc.WriteLine(json.ToString(Formatting.None));
            }
        }
    }

    public sealed class EventProcessor<T>
    {
        private readonly Dictionary<string, KeyValuePair<Type, Action<IMarkupEvent, T>>> handlers =
            new Dictionary<string, KeyValuePair<Type, Action<IMarkupEvent, T>>>();

        /// <summary>
        /// The event type comes from the handler method's MarkupEventHandler attribute, its name
        /// from that type's MarkupEvent attribute.
        /// </summary>
        public void AddEventHandler(Action<IMarkupEvent, T> handler)
        {
            Type eventType = handler.Method.GetCustomAttribute<MarkupEventHandlerAttribute>().EventType;
            handlers[eventType.GetCustomAttribute<MarkupEventAttribute>().Name] =
                new KeyValuePair<Type, Action<IMarkupEvent, T>>(eventType, handler);
        }

        /// <summary>
        /// Hands one received line to its handler; unknown names are skipped, and a line that
        /// can't be read or that its handler fails on is reported and dropped.
        /// </summary>
        internal void Process(string line, T context)
        {
            try
            {
                JObject json = JObject.Parse(line);
                KeyValuePair<Type, Action<IMarkupEvent, T>> handler;
                if (!handlers.TryGetValue((string)json["Name"] ?? string.Empty, out handler))
                {
                    return;
                }
                IMarkupEvent markupEvent = (IMarkupEvent)Activator.CreateInstance(handler.Key);
                PropertyInfo parameter = handler.Key.GetProperty("Parameter");
                JToken value = json["Parameter"];
                parameter.SetValue(markupEvent, value == null ? null : value.ToObject(parameter.PropertyType));
                handler.Value(markupEvent, context);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Atheros.Remoting: event dropped: " + ex.Message);
            }
        }
    }
}
