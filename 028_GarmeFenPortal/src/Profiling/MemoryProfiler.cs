using System;
using System.Diagnostics;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// Memory profiling: the managed heap after a full collection, the process's working set and private memory, and
    /// the collections run so far, at the start and the stop.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfiler) })]
    public class MemoryProfiler : ProcessProfiler
    {
        public MemoryProfiler(IProfilerSnapshotPathProvider snapshotPathProvider) : base(snapshotPathProvider)
        {
        }

        public override ProfilingType Type => ProfilingType.Memory;

        protected override string Measure(Process process) =>
            $"managed heap {GC.GetTotalMemory(true)} bytes, working set {process.WorkingSet64} bytes, private {process.PrivateMemorySize64} bytes, " +
            $"collections gen0 {GC.CollectionCount(0)} gen1 {GC.CollectionCount(1)} gen2 {GC.CollectionCount(2)}";
    }
}
