using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// A new profiling config for each run (ProfilingConfig carries no settings yet).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfilerConfigFactory) })]
    public class ProfilerConfigFactory : IProfilerConfigFactory
    {
        public ProfilingConfig Create() => new ProfilingConfig();
    }
}
