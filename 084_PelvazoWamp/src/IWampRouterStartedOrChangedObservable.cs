using System;
using System.Reactive;

namespace Pelvazo.Wamp
{
    /// <summary>
    /// Fires each time the portal's router has started or its tokens changed: in-memory channels
    /// (the logging channel, the data gateway proxies) open or reopen on it then.
    /// </summary>
    public interface IWampRouterStartedOrChangedObservable : IObservable<Unit>
    {
    }
}
