using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// An event that signals that a Profile has changed.
    ///
    /// Event consumers can use this to expire stale cached data related to this Profile.
    /// </summary>
    public interface IProfileChangedEvent : Pelvazo.ServiceBus.Api.IBusEvent
    {
        /// <summary>
        /// The type of change that has happened
        /// </summary>
        PersistenceChangeType ChangeType { get; }

        /// <summary>
        /// The identity of the Profile that changed.
        /// </summary>
        Guid ProfileId { get; }

        /// <summary>
        /// Carried as a string so that any kind of principal key fits in the message.
        /// </summary>
        string SecurityPrincipalId { get; }

        /// <summary>
        /// Row version after the change, for comparing against a cached copy.
        /// </summary>
        Binary Version { get; }

        /// <summary>
        /// The machine that published the message.
        /// </summary>
        string SourceMachine { get; }
    }
}
