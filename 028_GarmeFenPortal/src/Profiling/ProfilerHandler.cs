using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// Runs one registered profiler at a time: Start prepares, attaches and starts the profiler of the type asked
    /// for; Stop stops and detaches it and gives where its results are. One instance for the host, as it holds the
    /// running profiler between requests.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfilerHandler) })]
    public class ProfilerHandler : IProfilerHandler
    {
        private readonly IProfilerProvider _profilerProvider;
        private readonly IProfilerConfigFactory _configFactory;
        private readonly IProfilerSnapshotPathProvider _snapshotPathProvider;
        private IProfiler _running;

        public ProfilerHandler(IProfilerProvider profilerProvider, IProfilerConfigFactory configFactory, IProfilerSnapshotPathProvider snapshotPathProvider)
        {
            _profilerProvider = profilerProvider;
            _configFactory = configFactory;
            _snapshotPathProvider = snapshotPathProvider;
        }

        public bool IsProfiling => _running != null && _running.IsActive;

        public IEnumerable<ProfilingType> SupportedTypes => _profilerProvider.All.Select(p => p.Type).Distinct();

        public async Task Start(ProfilingType profilingType)
        {
            var profiler = _profilerProvider.Get(profilingType);
            var config = _configFactory.Create();
            await profiler.EnsurePrerequisites(config).ConfigureAwait(false);
            profiler.Attach(config);
            profiler.Start();
            _running = profiler;
        }

        public string Stop()
        {
            var profiler = _running;
            if (profiler == null)
                return null;

            _running = null;
            profiler.Stop();
            return profiler.CanDetach ? profiler.Detach() : _snapshotPathProvider.SnapshotDir;
        }

        public void ClearSnapshot() => _snapshotPathProvider.ClearSnapshotDir();
    }
}
