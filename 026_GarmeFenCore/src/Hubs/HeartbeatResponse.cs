using Pelvazo.Attributes;

namespace GarmeFen.Core.Hubs;

/// <summary>
/// What the portal answers a client's session heartbeat: the session lives on, or it has expired (the client then
/// signs in again).
/// </summary>
[TypeScriptEnum("Pelvazo")]
public enum HeartbeatResponse
{
    Ok,
    SessionExpired
}
