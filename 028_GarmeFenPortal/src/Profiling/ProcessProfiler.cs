using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// The host's own profilers: each measures this process when started and when stopped (and, with an interval, in
    /// between), one line a measure with the time since the start; detaching writes the lines into the snapshot folder
    /// (App_Data/Profiling/Snapshots) and gives that file.
    /// </summary>
    public abstract class ProcessProfiler : IProfiler
    {
        private readonly IProfilerSnapshotPathProvider _snapshotPathProvider;
        private readonly StringBuilder _results = new StringBuilder();
        private readonly Stopwatch _elapsed = new Stopwatch();
        private DateTime _started;
        private Timer _timer;

        protected ProcessProfiler(IProfilerSnapshotPathProvider snapshotPathProvider)
        {
            _snapshotPathProvider = snapshotPathProvider;
        }

        public abstract ProfilingType Type { get; }

        public bool IsActive { get; private set; }

        public bool CanDetach => true;

        /// <summary>
        /// How often the process is measured while profiling; none: only at the start and the stop.
        /// </summary>
        protected virtual TimeSpan? Interval => null;

        protected abstract string Measure(Process process);

        public Task EnsurePrerequisites(ProfilingConfig profilingConfig)
        {
            Directory.CreateDirectory(_snapshotPathProvider.SnapshotDir);
            return Task.CompletedTask;
        }

        public void Attach(ProfilingConfig profilingConfig)
        {
            lock (_results)
                _results.Clear();
        }

        public void Start()
        {
            _started = DateTime.UtcNow;
            _elapsed.Restart();
            Record();
            IsActive = true;
            if (Interval is { } interval)
                _timer = new Timer(_ => Record(), null, interval, interval);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
            IsActive = false;
            Record();
        }

        public string Detach()
        {
            var path = Path.Combine(_snapshotPathProvider.SnapshotDir, $"{Type}-{_started:yyyyMMdd-HHmmss}.txt");
            lock (_results)
                File.WriteAllText(path, _results.ToString());
            return path;
        }

        private void Record()
        {
            using var process = Process.GetCurrentProcess();
            var line = $"{_elapsed.Elapsed:g}\t{Measure(process)}";
            lock (_results)
                _results.AppendLine(line);
        }
    }
}
