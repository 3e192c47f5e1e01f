using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// An event that signals that the descendants of a Resource have changed.
    ///
    /// Event consumers can use this to expire stale cached data related to the descendants of
    /// this Resource.
    /// </summary>
    public interface IResourceDescendantsChangedEvent : Pelvazo.ServiceBus.Api.IBusEvent
    {
        /// <summary>
        /// Identifies the parent whose child listing is stale; no single resource id is carried.
        /// </summary>
        Guid ParentId { get; }

        Guid? GrandparentId { get; }

        string ResourceName { get; }

        string ResourceTypeName { get; }

        /// <summary>
        /// Lets a consumer recognise and skip events its own machine published.
        /// </summary>
        string SourceMachine { get; }
    }
}
