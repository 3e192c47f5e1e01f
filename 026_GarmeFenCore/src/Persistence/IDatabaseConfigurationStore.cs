/*
 * Holds the database configuration; DisallowNull on the setter marks null as not allowed when
 * assigning.
 */
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Core.Persistence;

public interface IDatabaseConfigurationStore
{
    DatabaseConfiguration DatabaseConfiguration { get; [param: DisallowNull] set; }
}
