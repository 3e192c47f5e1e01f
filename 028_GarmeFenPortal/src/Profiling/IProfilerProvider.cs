using System.Collections.Generic;
using GarmeFen.Core;

namespace GarmeFen.Portal.Profiling
{
	/// <summary>
	/// A tool to get registered <see cref="IProfiler"/>s		
	/// </summary>
	public interface IProfilerProvider
	{
		/// <summary>
		/// Every registered profiler.
		/// </summary>
		IEnumerable<IProfiler> All { get; }

		/// <summary>
		/// The profiler for the given type.
		/// </summary>
		IProfiler Get(ProfilingType type);
	}
}
