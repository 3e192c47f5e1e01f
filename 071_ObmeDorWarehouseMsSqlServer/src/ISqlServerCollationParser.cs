/*
 * Turns a SQL Server collation name string into a Collation value.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.MsSqlServer;

public interface ISqlServerCollationParser
{
    Collation Parse(string collation);
}
