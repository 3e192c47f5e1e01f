// Part of the WampSharp stand-in (not served here): a message connection between a client and the
// router, whatever carries it (in memory, WebSocket).
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace WampSharp.Core.Listener
{
    /// <summary>One end of a connection that carries protocol messages (see <see cref="WampMessages"/>).</summary>
    public interface IWampConnection : IDisposable
    {
        /// <summary>Sends a message; throws <see cref="InvalidOperationException"/> when the connection is closed.</summary>
        void Send(JObject message);

        /// <summary>Raised for each message from the other end, in the order they were sent.</summary>
        event Action<JObject> MessageArrived;

        /// <summary>Raised once when the connection ends: with the fault, or null when it was closed in order.</summary>
        event Action<Exception> ConnectionClosed;
    }

    /// <summary>The client end of a connection, which the client opens (and may open again after it closed).</summary>
    public interface IControlledWampConnection : IWampConnection
    {
        Task Connect();
    }

    public class WampConnectionErrorEventArgs : EventArgs
    {
        public WampConnectionErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
