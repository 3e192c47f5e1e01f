using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// The profilers registered in the container (IProfiler implementations), found by type.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfilerProvider) })]
    public class ProfilerProvider : IProfilerProvider
    {
        public ProfilerProvider(IEnumerable<IProfiler> profilers)
        {
            All = profilers.ToList();
        }

        public IEnumerable<IProfiler> All { get; }

        public IProfiler Get(ProfilingType type) => All.First(p => p.Type == type);
    }
}
