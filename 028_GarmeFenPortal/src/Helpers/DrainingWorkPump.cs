/*
 * Wraps another work pump so that nothing is pumped while draining mode is on; the mode is checked
 * again on every Run call.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IDrainingWorkPump) })]
    public class DrainingWorkPump : IDrainingWorkPump
    {
        private readonly IWorkPump _workPump;
        private readonly IDrainingModeManager _drainingModeManager;

        public DrainingWorkPump(IWorkPump innerPump, IDrainingModeManager drainingModeManager)
        {
            _workPump = innerPump;
            _drainingModeManager = drainingModeManager;
        }

        public Task Run(CancellationToken cancellationToken)
        {
            if (_drainingModeManager.IsDrainingModeEnabled())
            {
                // An already completed task means callers awaiting Run see neither work nor an
                // error.
                return Task.CompletedTask;
            }

            return _workPump.Run(cancellationToken);
        }
    }
}
