using System.Linq;

namespace ObmeDor.SqlParser.Visitors;

/// <summary>
/// Selectable column as it is passed to next context
/// </summary>
public interface IQueryColumn
{
    /// <summary>
    /// The name given in the database the query selects from. Not an alias!
    /// </summary>
    public string DatabaseTableName { get; }
    /// <summary>
    /// Name of the database the table belongs to, if known.
    /// </summary>
    public string? DatabaseName { get; }
    /// <summary>
    /// Column name.
    /// </summary>
    public string Name { get; }
    /// <summary>
    /// Table Name lowest alias (if any context with table alias was applied)
    /// </summary>
    public string TableName { get; }
    /// <summary>
    /// The column has an alias and should be referenced only by alias
    /// </summary>
    public bool HasAlias { get; }
    /// <summary>
    /// Gives the column the alias it has from sql query via 'AS'.
    /// </summary>
    public IQueryColumn ApplyAlias(string alias);

    /// <summary>
    /// Only TableName follows the table alias. DatabaseTableName keeps the name used in the
    /// database, so the column can still be traced to its real table.
    /// </summary>
    public IQueryColumn ApplyTableAlias(string tableAlias);
}
