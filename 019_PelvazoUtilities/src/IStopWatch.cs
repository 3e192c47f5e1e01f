using System;
using System.Diagnostics;

namespace Pelvazo.Utilities
{
    public interface IStopWatch
    {
        /// <summary>Starts measuring; does nothing when already running.</summary>
        void Start();

        /// <summary>Starts again from zero.</summary>
        void Restart();

        TimeSpan Elapsed { get; }
    }

    /// <summary>
    /// IStopWatch over System.Diagnostics.Stopwatch.
    /// </summary>
    public class RealStopWatch : IStopWatch
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public void Start() => _stopwatch.Start();

        public void Restart() => _stopwatch.Restart();

        public TimeSpan Elapsed => _stopwatch.Elapsed;
    }
}
