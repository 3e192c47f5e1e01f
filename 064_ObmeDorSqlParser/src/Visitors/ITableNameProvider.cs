using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.SqlParser.Visitors;

/// <summary>
/// Turns a table reference into one name string, which may be an alias.
/// </summary>
public interface ITableNameProvider
{
    /// <summary>
    /// Get the name of the table. Either the direct name or name of alias.
    /// </summary>
    public string GetTableName(ITableNode table);
}
