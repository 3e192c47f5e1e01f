using System;
using System.Diagnostics;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// Timeline profiling: every second while it runs, the processor time used, the working set and the managed heap.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfiler) })]
    public class TimelineProfiler : ProcessProfiler
    {
        public TimelineProfiler(IProfilerSnapshotPathProvider snapshotPathProvider) : base(snapshotPathProvider)
        {
        }

        public override ProfilingType Type => ProfilingType.Timeline;

        protected override TimeSpan? Interval => TimeSpan.FromSeconds(1);

        protected override string Measure(Process process) =>
            $"processor time {process.TotalProcessorTime:g}, working set {process.WorkingSet64} bytes, managed heap {GC.GetTotalMemory(false)} bytes";
    }
}
