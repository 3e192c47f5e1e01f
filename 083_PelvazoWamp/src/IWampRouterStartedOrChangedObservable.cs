using System;
using System.Reactive;

namespace Pelvazo.Wamp
{
    /// <summary>
    /// Signals each time the portal's WAMP router has started or its configuration changed, so that
    /// the callees and channels registered on it can register again.
    /// </summary>
    public interface IWampRouterStartedOrChangedObservable : IObservable<Unit>
    {
    }
}
