/*
 * Resolves the profiling folder paths from the App_Data helper each time they are read.
 * ClearSnapshotDir empties the snapshots folder by deleting it along with its contents and then
 * recreating it, so afterwards the folder always exists and is empty.
 */
using System.IO;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Profiling
{
    /// <summary>
    /// Profiling folders under the portal's App_Data: Profiling (the profiler) and Profiling/Snapshots (its results).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfilerSnapshotPathProvider) })]
    public class ProfilerSnapshotPathProvider : IProfilerSnapshotPathProvider
    {
        private readonly IAppDataPathHelper _appDataPathHelper;

        public ProfilerSnapshotPathProvider(IAppDataPathHelper appDataPathHelper)
        {
            _appDataPathHelper = appDataPathHelper;
        }

        public string ProfilerDir => _appDataPathHelper.GetFilePath("Profiling");

        public string SnapshotDir => Path.Combine(ProfilerDir, "Snapshots");

        public void ClearSnapshotDir()
        {
            // The delete is recursive, removing snapshot files and subfolders together.
            if (Directory.Exists(SnapshotDir))
                Directory.Delete(SnapshotDir, true);
            Directory.CreateDirectory(SnapshotDir);
        }
    }
}
