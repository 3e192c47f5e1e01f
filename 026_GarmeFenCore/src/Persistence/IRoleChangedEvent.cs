using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    ///  An event that signals that a Security Role has changed.
    ///
    /// Event consumers can use this to expire stale cached data related to this Security Role.
    /// </summary>
    public interface IRoleChangedEvent : Pelvazo.ServiceBus.Api.IBusEvent
    {
        /// <summary>
        /// The identity of the Security Role that changed.
        /// </summary>
        Guid RoleId { get; }
        /// <summary>
        /// Null when the role does not belong to any organization.
        /// </summary>
        Guid? OrganizationId { get; }
        Binary Version { get; }
        string SourceMachine { get; }
    }
}
