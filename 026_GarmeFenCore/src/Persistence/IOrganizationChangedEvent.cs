using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// An event that signals that an Organization has changed.
    ///
    /// Event consumers can use this to expire stale cached data related to this Organization.
    /// </summary>
    public interface IOrganizationChangedEvent : Pelvazo.ServiceBus.Api.IBusEvent
    {
        /// <summary>
        /// The identity of the Organization that changed.
        /// </summary>
        Guid OrganizationId { get; }

        /// <summary>
        /// Row version of the organization after the change; consumers can compare it with a cached
        /// copy to skip stale or repeated events.
        /// </summary>
        Binary Version { get; }

        /// <summary>
        /// The machine that published the message.
        /// </summary>
        string SourceMachine { get; }
    }
}
