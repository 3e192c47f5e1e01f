using Microsoft.AspNet.SignalR;

namespace GarmeFen.Portal.ClientMessaging
{
    /// <summary>
    /// SignalR hub of the activity log: SignalRActivityLogRepository pushes each timed activity
    /// record to all its clients (recordLogMessage). Clients only listen, so it has no server methods.
    /// </summary>
    public class ActivityLogHub : Hub
    {
    }
}
