using System.Diagnostics;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// Performance profiling: the processor time the process has used (in all, in user and in kernel mode), at the
    /// start and the stop.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfiler) })]
    public class PerformanceProfiler : ProcessProfiler
    {
        public PerformanceProfiler(IProfilerSnapshotPathProvider snapshotPathProvider) : base(snapshotPathProvider)
        {
        }

        public override ProfilingType Type => ProfilingType.Performance;

        protected override string Measure(Process process) =>
            $"processor time {process.TotalProcessorTime:g}, user {process.UserProcessorTime:g}, kernel {process.PrivilegedProcessorTime:g}";
    }
}
