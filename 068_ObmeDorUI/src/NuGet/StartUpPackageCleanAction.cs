/*
 * Runs as a background action that removes old versions of all installed packages. When the
 * cleanup switch is off, it returns a completed task without calling the cleaner.
 */
using ObmeDor.NuGet;
using System.Threading;
using Pelvazo.Threading;

namespace ObmeDor.UI.NuGet
{
    public class StartUpPackageCleanAction : IBackgroundAction<NullConfig>
    {
        private readonly IPackageCleaner _packageCleaner;

        public StartUpPackageCleanAction(IPackageCleaner packageCleaner)
        {
            _packageCleaner = packageCleaner;
        }

        public System.Threading.Tasks.Task Run(NullConfig a)
        {
            if (ModellerSwitch.NugetPackageCleanUp.Enabled == false)
            {
                return System.Threading.Tasks.Task.CompletedTask;
            }

            // CancellationToken.None is never signalled, so nothing in this action can cancel the
            // cleanup once it starts.
            return _packageCleaner.UninstallOldVersionsForAllPackages(CancellationToken.None);
        }
    }
}
