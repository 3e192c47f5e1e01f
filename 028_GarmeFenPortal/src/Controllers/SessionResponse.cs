/*
 * Wraps a heartbeat response from the hubs layer as a session reply's result.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Hubs;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public record SessionResponse(HeartbeatResponse Result);
