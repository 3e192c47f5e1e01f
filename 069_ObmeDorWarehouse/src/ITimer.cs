/*
 * A stopwatch-like timer that can be started and reset, and exposes elapsed time.
 */
using System;

namespace ObmeDor.Warehouse
{
    public interface ITimer
    {
        void Start();
        void Reset();
        TimeSpan Elapsed { get; }
    }
}
