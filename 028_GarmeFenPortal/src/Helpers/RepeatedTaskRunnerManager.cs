/*
 * Starts the repeated-task background runner when the container starts, then pauses or resumes it
 * as application startup status changes. One control object, created in the constructor, is shared
 * with the runner and is the only way to steer it after Start.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Initialization;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IStartable), typeof(IAppStartupStatusObserver) })]
    public class RepeatedTaskRunnerManager : IStartable, IAppStartupStatusObserver
    {
        private IBackgroundRunner _backgroundRunner;

        public RepeatedTaskRunnerManager(IBackgroundRunner backgroundRunner)
        {
            _backgroundRunner = backgroundRunner;
            _control = new RepeatedTaskRunnerControl();
        }

        public void Start()
        {
            // The runner gets the same control instance that OnNext later calls, so Pause and
            // Continue reach the running loop.
            _backgroundRunner.Run<RepeatedTaskBackgroundRunner, RepeatedTaskRunnerControl>(_control, false);
        }

        public void OnNext(InitializationStatus status)
        {
            // Only Complete resumes the runner; every other status, including one reported after
            // Complete, pauses it.
            if (status == InitializationStatus.Complete)
            {
                _control.Continue();
            }
            else
            {
                _control.Pause();
            }
        }

        private readonly RepeatedTaskRunnerControl _control;
    }
}
