using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Waits and timeouts, behind an interface so tests can substitute them.
    /// </summary>
    public interface IDelayer
    {
        Task Delay(TimeSpan delay, CancellationToken cancellationToken);

        /// <summary>A source that cancels itself after delay; the caller disposes it.</summary>
        CancellationTokenSource DelayCancellation(TimeSpan delay);
    }
}
