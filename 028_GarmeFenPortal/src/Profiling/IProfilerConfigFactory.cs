using GarmeFen.Core;

namespace GarmeFen.Portal.Profiling
{
	/// <summary>
	/// Provides config for profilers. Can be used in <see cref="IProfilerHandler"/>s to assist with 
	/// figuring out settings.
	/// </summary>
	public interface IProfilerConfigFactory
	{
		/// <summary>
		/// Builds the config for profiling.
		/// </summary>
		ProfilingConfig Create();
	}
}
