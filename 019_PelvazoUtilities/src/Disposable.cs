/*
 * Turns an action into an IDisposable whose Dispose invokes it. The private constructor routes all
 * creation through Create, and Empty is one shared instance that does nothing.
 */
using System;

namespace Pelvazo.Utilities
{
    public class Disposable : IDisposable
    {
        public static readonly IDisposable Empty = Create(() => { });

        readonly Action _dispose;

        public static IDisposable Create(Action dispose)
        {
            return new Disposable(dispose);
        }

        Disposable(Action dispose)
        {
            _dispose = dispose;
        }

        public void Dispose()
        {
            _dispose();
        }
    }
}
