/*
 * Implements IClock by passing straight through to the system clock. Wait blocks the calling
 * thread through Thread.Sleep.
 */
using System;
using System.Threading;

namespace Pelvazo.Time
{
    /// <summary>The system clock.</summary>
    public class Clock : IClock
    {
        public DateTime UtcNow => DateTime.UtcNow;

        public DateTime LocalTime => DateTime.Now;

        public void Wait(int milliseconds) => Thread.Sleep(milliseconds);
    }
}
