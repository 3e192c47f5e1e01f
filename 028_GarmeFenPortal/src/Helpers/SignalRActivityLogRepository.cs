/*
 * Pushes each activity record live to every client connected to ActivityLogHub through SignalR.
 * Add stores nothing and returns nothing.
 */
using Autofac.AttributeExtensions;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;
using Pelvazo.ActivityLogging;
using GarmeFen.Portal.ClientMessaging;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(ISignalRActivityLogRepository) })]
    public class SignalRActivityLogRepository : ISignalRActivityLogRepository
    {
        #region Fields ------------------------------------------------------------------------------------

        private IConnectionManager connectionManager;

        #endregion
        #region Constructor -------------------------------------------------------------------------------

        public SignalRActivityLogRepository(IConnectionManager connectionManager)
        {
            this.connectionManager = connectionManager;
        }

        #endregion
        #region Methods -----------------------------------------------------------------------------------

        public void Add(TimedActivityRecord timedActivityRecord)
        {
            // The hub context is fetched from the connection manager on every Add rather than kept
            // in a field.
            IHubContext activityLogHubContext = connectionManager.GetHubContext<ActivityLogHub>();
            // Clients.All is dynamic, so recordLogMessage is bound at run time and must match the
            // client-side handler name. A mismatch is not caught at compile time.
            activityLogHubContext.Clients.All.recordLogMessage(timedActivityRecord);
        }

        #endregion
    }
}
