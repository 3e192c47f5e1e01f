/*
 * A column reference found in a query, with its table and database names and its source location.
 */
namespace ObmeDor.SqlParser.Visitors;


public interface IExplicitlyUsedColumn
{
    string DatabaseTableName { get; }

    string DatabaseName { get; }

    string Name { get; }

    string TableName { get; }

    int Line { get; }

    int Position { get; }

    string ColumnText { get; }
}
