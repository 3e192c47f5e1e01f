using GarmeFen.Core.Resources;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Resources.Events;

/// <summary>
///     Base type info class for all events, defining the publication permission for them
/// </summary>
public abstract class EventTypeInfo : ResourceTypeInfo
{
    /// <summary>
    /// Every event type requires publication permission unless a subclass overrides it.
    /// </summary>
    public override PermissionRequirements PermissionRequirements { get { return new PublicationPermissionRequirements(); } }
}
