/*
 * Watches application startup status and, when initialization reports Complete, asks the
 * background runner to run the package clean action. Other statuses are ignored.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Initialization;
using Pelvazo.Threading;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance(As = new[] { typeof(IAppStartupStatusObserver) })]
    public class StartUpPackageCleaner : IAppStartupStatusObserver
    {
        private readonly IBackgroundRunner _backgroundRunner;

        public StartUpPackageCleaner(IBackgroundRunner backgroundRunner)
        {
            _backgroundRunner = backgroundRunner;
        }

        public void OnNext(InitializationStatus status)
        {
            // Each Complete notification queues the action again, so a repeated Complete would
            // start a second cleanup run.
            if (status == InitializationStatus.Complete)
            {
                _backgroundRunner.Run<StartUpPackageCleanAction>(false);
            }
        }
    }
}
