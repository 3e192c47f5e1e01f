// Part of the WampSharp stand-in (not served here): a transport accepts client connections and hands
// them to the router.
using System;
using System.Collections.Generic;
using WampSharp.Core.Listener;

namespace WampSharp.V2.Binding.Transports
{
    public interface IWampTransport : IDisposable
    {
        /// <summary>
        /// Hands each connection accepted in one of <paramref name="bindings"/> to <paramref name="accepted"/>
        /// until the returned handle is disposed.
        /// </summary>
        IDisposable Listen(IEnumerable<IWampBinding> bindings, Action<IWampConnection, IWampBinding> accepted);

        /// <summary>Starts accepting connections.</summary>
        void Open();
    }
}
