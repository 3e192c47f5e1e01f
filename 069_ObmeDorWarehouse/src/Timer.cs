/*
 * Measures elapsed time by delegating to a private Stopwatch. Reset stops it and clears the
 * accumulated time.
 */
using System;
using System.Diagnostics;
namespace ObmeDor.Warehouse
{
    internal class Timer : ITimer
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        public void Start()
        {
            _stopwatch.Start();
        }

        public void Reset()
        {
            _stopwatch.Reset();
        }

        public TimeSpan Elapsed => _stopwatch.Elapsed;
    }
}
