/*
 * Exposes a database name and last known collation, alongside the inherited domain id.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel
{
    public interface IReadOnlyDatabaseOwner : IHasDomainId
    {
        string DatabaseName { get; }
        Collation LastKnownCollation { get; }
    }
}
