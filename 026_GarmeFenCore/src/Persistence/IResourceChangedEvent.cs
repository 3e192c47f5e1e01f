using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// An event that signals that a Resource has changed.
    ///
    /// Event consumers can use this to expire stale cached data related to this Resource.
    /// </summary>
    public interface IResourceChangedEvent : Pelvazo.ServiceBus.Api.IBusEvent
    {
        /// <summary>
        /// The identity of the Resource that changed.
        /// </summary>
        Guid ResourceId { get; }

        /// <summary>
        /// The parent and grandparent are included so that consumers can also expire the cached
        /// child lists above this resource.
        /// </summary>
        Guid ParentId { get; }

        Guid? GrandparentId { get; }

        string ResourceName { get; }

        string ResourceTypeName { get; }

        /// <summary>
        /// Row version after the change, for comparing against a cached copy.
        /// </summary>
        Binary Version { get; }

        string SourceMachine { get; }

        /// <summary>
        /// When set, cached permission data for the resource has to be expired as well.
        /// </summary>
        bool PolicyChanged { get; }
    }
}
