/*
 * Hands out rate limits for source reads that count either rows per second or bytes per second,
 * each read from a setting. With DistributedRateLimiting on, one inner limiter per setting key is
 * cached so every reader draws on the same budget. A settings change evicts the cached entry, so
 * the next request builds a limiter from the new value. With the switch off, each call gets its
 * own limiter.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(SourceReadRateLimitProvider), typeof(ISettingsChangedObserver) })]
    public class SourceReadRateLimitProvider : ISettingsChangedObserver
    {
        private readonly DataSourceProcess.SourceReadKilobytesPerSecond _maxKbPerSecond;
        private readonly DataSourceProcess.SourceReadRowsPerSecond _maxRowsPerSecond;
        private readonly IRateLimitProvider _rateLimitProvider;

        // Keyed by the setting's Key, and filled only while DistributedRateLimiting is enabled.
        private readonly ConcurrentDictionary<string, IRateLimit> _sharedRateLimits;

        public SourceReadRateLimitProvider(DataSourceProcess.SourceReadKilobytesPerSecond maxKbPerSecond, DataSourceProcess.SourceReadRowsPerSecond maxRowsPerSecond, IRateLimitProvider rateLimitProvider)
        {
            _maxKbPerSecond = maxKbPerSecond;
            _maxRowsPerSecond = maxRowsPerSecond;
            _rateLimitProvider = rateLimitProvider;

            _sharedRateLimits = new ConcurrentDictionary<string, IRateLimit>();
        }

        public ISourceReadRateLimit GetRowCountRateLimit()
        {
            // GetOrAdd may run the factory more than once under contention, but only one result is
            // stored and shared.
            var innerRateLimit = ModellerSwitch.DistributedRateLimiting.Enabled
                ? _sharedRateLimits.GetOrAdd(_maxRowsPerSecond.Key, _ => CreateInnerRateLimit((int)_maxRowsPerSecond))
                : CreateInnerRateLimit((int)_maxRowsPerSecond);
            return new SourceReadRowRateLimit(innerRateLimit);
        }

        public ISourceReadRateLimit GetRowSizeRateLimit(long bytesPerRow)
        {
            // The setting is in kilobytes and the limiter counts bytes, so for example 50 becomes
            // 51200 per second.
            var innerRateLimit = ModellerSwitch.DistributedRateLimiting.Enabled
                ? _sharedRateLimits.GetOrAdd(_maxKbPerSecond.Key, _ => CreateInnerRateLimit((int)_maxKbPerSecond * 1024))
                : CreateInnerRateLimit((int)_maxKbPerSecond * 1024);
            return new SourceReadSizeRateLimit(innerRateLimit, bytesPerRow);
        }

        private IRateLimit CreateInnerRateLimit(int requestsPerSecond)
        {
            // A setting of zero or less means unlimited, so reads are not throttled.
            if (requestsPerSecond <= 0)
            {
                return new NoRateLimit();
            }
            return _rateLimitProvider.CreateRateLimit(requestsPerSecond);
        }

        // Keys that are not cached are ignored. Wrappers already handed out keep their old inner
        // limiter, and only later requests see the new value.
        public void OnNext(IList<string> changedSettings)
        {
            changedSettings.ForEach(key =>
            {
                _sharedRateLimits.TryRemove(key, out var _);
            });
        }

        // Each Limit call counts as a single request, which is one row.
        class SourceReadRowRateLimit : ISourceReadRateLimit
        {
            private readonly IRateLimit _innerRateLimit;
            public SourceReadRowRateLimit(IRateLimit innerRateLimit)
            {
                _innerRateLimit = innerRateLimit;
            }
            public Task Limit(CancellationToken cancellationToken)
            {
                return _innerRateLimit.Limit(cancellationToken);
            }
        }

        class SourceReadSizeRateLimit : ISourceReadRateLimit
        {
            private readonly IRateLimit _innerRateLimit;

            private readonly long _bytesPerRow;
            internal SourceReadSizeRateLimit(IRateLimit innerRateLimit, long bytesPerRow)
            {
                _innerRateLimit = innerRateLimit;
                _bytesPerRow = bytesPerRow;
            }

            public Task Limit(CancellationToken cancellationToken)
            {
                // Each call charges the row's byte size against the bytes-per-second budget,
                // narrowed to int.
                return _innerRateLimit.Limit((int)_bytesPerRow, cancellationToken);
            }
        }
    }

    /// <summary>
    /// A limiter that never waits: it completes at once, or returns a canceled task if the token is
    /// already canceled.
    /// </summary>
    public class NoRateLimit : IRateLimit, ISourceReadRateLimit
    {
        public Task Limit(CancellationToken cancellationToken)
        {
            return cancellationToken.IsCancellationRequested ? Task.FromCanceled(cancellationToken) : Task.CompletedTask;
        }

        /// <summary>
        /// The request size is ignored, since nothing is being counted.
        /// </summary>
        Task IRateLimit.Limit(int requestSize, CancellationToken cancellationToken)
        {
            return Limit(cancellationToken);
        }
    }
}
