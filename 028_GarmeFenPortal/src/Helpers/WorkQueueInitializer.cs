/*
 * Reacts to application startup status. When startup reaches Complete, it turns draining mode off
 * and resets the work queue. Any other status is ignored.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IAppStartupStatusObserver) })]
    public class WorkQueueInitializer : IAppStartupStatusObserver
    {
        public WorkQueueInitializer(IWorkQueue workQueue, WebFarmEnabled webFarmEnabled, IDrainingModeManager drainingModeManager)
        {
            _workQueue = workQueue;
            _webFarmEnabled = webFarmEnabled;
            _drainingModeManager = drainingModeManager;
        }

        public void OnNext(InitializationStatus status)
        {
            if (status == InitializationStatus.Complete)
            {
                // Draining mode is turned off before the reset.
                _drainingModeManager.EnableDrainingMode(false);
                // In a web farm the narrower ResetOwnedItems call is used, since other nodes share
                // the queue; a single node resets the whole queue.
                if (_webFarmEnabled.Value)
                {
                    _workQueue.ResetOwnedItems();
                }
                else
                {
                    _workQueue.Reset();
                }
            }
        }

        private readonly IWorkQueue _workQueue;
        private readonly WebFarmEnabled _webFarmEnabled;
        private readonly IDrainingModeManager _drainingModeManager;
    }
}
