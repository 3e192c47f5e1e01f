namespace ObmeDor.SqlGraph;

/// <summary>
/// Quotes identifiers and table names in the warehouse dialect.
/// </summary>
public interface IIdentifierSqlGenerator
{
    string GenerateSql(string identifier);

    string GenerateSql(NamedTableId table);
}
