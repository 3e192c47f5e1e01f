/*
 * Produces a name string for a SQL graph collation.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse;

public interface ICollationNameGenerator
{
    string GenerateName(ObmeDor.SqlGraph.Collation collation);
}
