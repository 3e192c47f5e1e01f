/*
 * Real-clock IDelayer. Delay wraps Task.Delay, and DelayCancellation returns a new
 * CancellationTokenSource that cancels itself after the given delay and belongs to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Utilities
{
    public class Delayer : IDelayer
    {
        public static readonly Delayer Default = new Delayer();

        public Task Delay(TimeSpan delay, CancellationToken cancellationToken)
        {
            return Task.Delay(delay, cancellationToken);
        }

        public CancellationTokenSource DelayCancellation(TimeSpan delay)
        {
            return new CancellationTokenSource(delay);
        }
    }
}
