/*
 * Holds one shared online flag, registered once under both interfaces, so a write through the
 * updater is seen by every reader; it reads false until SetStatus first runs.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core
{
    [SingleInstance(As = new[] { typeof(IAppDatabaseOnlineStatus), typeof(IAppDatabaseOnlineStatusUpdater) })]
    public class AppDatabaseOnlineStatus : IAppDatabaseOnlineStatus, IAppDatabaseOnlineStatusUpdater
    {
        public bool IsOnline { get; private set; }

        public void SetStatus(bool isOnline)
        {
            IsOnline = isOnline;
        }
    }
}
