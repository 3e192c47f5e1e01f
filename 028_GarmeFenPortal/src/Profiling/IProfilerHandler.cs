using System.Collections.Generic;
using System.Threading.Tasks;
using GarmeFen.Core;

namespace GarmeFen.Portal.Profiling
{
	/// <summary>
	/// Handler that wraps up an individual profiler or multiple profilers' behavior.
	/// </summary>
	public interface IProfilerHandler
	{
		/// <summary>
		/// Should stop profiling when it learns another host instance is profiling and should start when it finds no other host instance is profiling.
		/// </summary>
		bool IsProfiling { get; }

		/// <summary>
		/// The types of profiling supported.
		/// </summary>
		IEnumerable<ProfilingType> SupportedTypes { get; }

		/// <summary>
		/// Starts the passed <paramref name="profilingType"/>. This may be an internal profiler or an attachment point for <see cref="IProfiler"/>s.
		/// </summary>
		/// <remarks>
		/// It is expected callers will handling any exceptions. There maybe additional prerequisites we cannot check for here (eg. npm install done to download utilities used for collecting memory snapshots)
		/// </remarks>
		Task Start(ProfilingType profilingType);

		/// <summary>
		/// Stops profiling. 
		/// </summary>
		/// <returns> Path to profiling results</returns>
		string Stop();

		/// <summary>
		/// Clears the snapshot directory used for storing profiling data.
		/// </summary>
		void ClearSnapshot();
	}
}
