using GarmeFen.Core;

namespace GarmeFen.Portal.Profiling
{
	/// <summary>
	/// Tool for centralizing snapshot folder location and clearing methods
	/// </summary>
	public interface IProfilerSnapshotPathProvider
	{
		/// <summary>
		/// Folder where snapshots are written.
		/// </summary>
		string SnapshotDir { get; }

		/// <summary>
		/// Folder the profiler itself lives in.
		/// </summary>
		string ProfilerDir { get; }

		/// <summary>
		/// Clears out the snapshot folder.
		/// </summary>
		void ClearSnapshotDir();
	}
}
