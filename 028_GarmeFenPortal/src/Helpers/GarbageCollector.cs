/*
 * Runs on a repeating schedule, every configured number of minutes. When the background collection
 * switch is on, it forces a full blocking collection and then logs a warning if the application
 * pool's memory is above a configured megabyte threshold. The settings, logger and system
 * information are injected once and only read afterwards.
 */
using System;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IRepeatedTask) })]
    class GarbageCollector : IRepeatedTask
    {
        public GarbageCollector(GarbageCollectionMinutes garbageCollectionMinutes, MemoryUsageWarningThresholdMB memoryUsageWarningThresholdMb, ILogger logger, Pelvazo.SystemInfo.ISystemInformation systemInformation)
        {
            _garbageCollectionMinutes = garbageCollectionMinutes;
            _memoryUsageWarningThresholdMb = memoryUsageWarningThresholdMb;
            _logger = logger;
            _systemInformation = systemInformation;
        }

        public Task Run(CancellationToken cancellationToken)
        {
            // With the switch off the task does nothing but still completes, so the scheduler
            // keeps calling it.
            if (CoreSwitch.BackgroundGarbageCollection.Enabled)
            {
                ForceGarbageCollection();
                LogMemoryUsageIfOverThreshold();
            }

            return Task.CompletedTask;
        }

        public static void ForceGarbageCollection()
        {
            // The setting makes the next blocking full collection also compact the large object
            // heap, after which the runtime resets it to the default.
            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
            GC.Collect();
            // Finalizers queued by the collection run before this returns, so memory they release
            // counts toward the following usage check.
            GC.WaitForPendingFinalizers();
        }

        private void LogMemoryUsageIfOverThreshold()
        {
            // The setting is in megabytes but the reading is in gigabytes, for example 2048 MB
            // becomes 2.0 GB.
            var thresholdGb = _memoryUsageWarningThresholdMb.Value / 1024.0;
            if (_systemInformation.ApplicationPoolMemoryGB > thresholdGb)
            {
                // Both values go into the log as "N" formatted text, with two decimals in the
                // current culture, such as "1.50".
                _logger
                    .ForContext("PerformanceLogContext", PerformanceLogContext.Memory)
                    .Warning("Total memory usage of application pool is {AppPoolMemoryUsage} GB, over the warning threshold {MemoryUsageWarningThreshold} GB", _systemInformation.ApplicationPoolMemoryGB.ToString("N"), thresholdGb.ToString("N"));
            }
        }

        // Read on each access, so the interval follows the current setting value.
        public TimeSpan Interval => TimeSpan.FromMinutes(_garbageCollectionMinutes.Value);

        private readonly GarbageCollectionMinutes _garbageCollectionMinutes;
        private readonly MemoryUsageWarningThresholdMB _memoryUsageWarningThresholdMb;
        private readonly ILogger _logger;
        private readonly Pelvazo.SystemInfo.ISystemInformation _systemInformation;
    }
}
