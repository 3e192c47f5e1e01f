using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// An event that signals that a Policy has changed.
    ///
    /// Event consumers can use this to expire stale cached data related to this Policy.
    /// </summary>
    public interface IPolicyChangedEvent : Pelvazo.ServiceBus.Api.IBusEvent
    {
        /// <summary>
        /// The identity of the Policy that changed.
        /// </summary>
        Guid PolicyId { get; }
        /// <summary>
        /// Row version after the change, for comparing against a cached copy.
        /// </summary>
        Binary Version { get; }
        /// <summary>
        /// Tells consumers whether the policy belongs to an organization, so they can choose which
        /// cache to expire.
        /// </summary>
        bool IsOrganizationPolicy { get; }
        /// <summary>
        /// Lets a consumer recognise and skip events its own machine published.
        /// </summary>
        string SourceMachine { get; }
    }
}
