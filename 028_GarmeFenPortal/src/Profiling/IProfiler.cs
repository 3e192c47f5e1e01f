/*
 * Exposes a profiler's type, its active state and whether it can detach. It also offers async
 * prerequisite setup, plus attach, start, stop and a detach that returns a string.
 */
using GarmeFen.Core;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Profiling
{
	public interface IProfiler
	{
		ProfilingType Type { get; }
		bool IsActive { get; }
		bool CanDetach { get; }

		Task EnsurePrerequisites(ProfilingConfig profilingConfig);
		void Attach(ProfilingConfig profilingConfig);
		void Start();
		void Stop();
		string Detach();
	}
}
