using Microsoft.AspNet.SignalR;

namespace GarmeFen.Portal.ClientMessaging
{
    /// <summary>
    /// The portal's SignalR hub, the one browser pages connect to. Global limits hub discovery to
    /// the assembly holding it; no server method of it is called anywhere in the tree, so it has none.
    /// </summary>
    public class PortalHub : Hub
    {
    }
}
