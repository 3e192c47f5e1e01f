using System.Collections.Generic;
using System.Linq;
using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.SqlParser.Visitors;

/// <summary>
/// Lists the source columns a whole SQL statement names outright: those of each WITH query, in order,
/// then those of the main query (what 048's SQL step updaters ask of a parsed statement). Each query
/// is walked by ExplicitlyUsedSourceColumnsProvider over the same source table.
/// </summary>
public class StatementExplicitlyUsedSourceColumnsProvider
{
    private readonly ExplicitlyUsedSourceColumnsProvider _queryColumnsProvider;

    public StatementExplicitlyUsedSourceColumnsProvider(string fromTable, ITableNameProvider tableNameProvider,
        ITableColumnsProvider tableColumnsProvider)
    {
        _queryColumnsProvider = new ExplicitlyUsedSourceColumnsProvider(fromTable, tableNameProvider, tableColumnsProvider);
    }

    public IReadOnlyList<ExplicitlyUsedColumn> GetColumns(StatementNode statement)
        => statement.With
            .SelectMany(with => _queryColumnsProvider.GetExplicitlyUsedColumns(with.Query))
            .Concat(_queryColumnsProvider.GetExplicitlyUsedColumns(statement.Query))
            .ToList();
}
