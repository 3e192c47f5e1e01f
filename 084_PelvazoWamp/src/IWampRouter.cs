/*
 * Contract for a router that can be started, stopped and disposed.
 */
using System;

namespace Pelvazo.Wamp
{
    public interface IWampRouter : IDisposable
    {
        void Start();
        void Stop();
    }
}
