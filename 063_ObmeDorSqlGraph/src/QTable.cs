namespace ObmeDor.SqlGraph;

/// <summary>
/// A warehouse table as a select source. Without an explicit alias the query refers to it by its
/// physical table name.
/// </summary>
public record QTable : ISelectSource
{
    public QTable(ITableId id, string explicitAlias = null)
    {
        Id = id;
        ExplicitAlias = explicitAlias;
        Columns = [];
    }

    /// <summary>
    /// A table whose columns are known, so a query can select all of them by name.
    /// </summary>
    public QTable(ITableId id, IEnumerable<QColumn> columns, string explicitAlias = null) : this(id, explicitAlias)
    {
        Columns = columns.ToList();
    }

    public ITableId Id { get; init; }

    public string ExplicitAlias { get; init; }

    public IReadOnlyList<QColumn> Columns { get; init; }

    public bool RequiresBrackets => false;

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => ExplicitAlias ?? tableIdResolver.Resolve(Id).Table;

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Refers to a common table expression of the statement's WITH clause by its name.
/// </summary>
public class QCteIdentifier : ISelectSource
{
    public QCteIdentifier(string name, string alias = null)
    {
        Name = name;
        Alias = alias;
    }

    public string Name { get; }

    /// <summary>
    /// The name the query refers to the expression by; its own name when null.
    /// </summary>
    public string Alias { get; }

    public bool RequiresBrackets => false;

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => Alias ?? Name;

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => generator.GenerateSql(Name);
}

/// <summary>
/// One row of constant values as a select source, each value named by its column.
/// </summary>
public class QValues : ISelectSource
{
    public QValues(string alias, IEnumerable<QValue> values)
    {
        Alias = alias;
        Values = values.ToList();
    }

    public string Alias { get; }

    public IReadOnlyList<QValue> Values { get; }

    public IReadOnlyList<QColumn> Columns => Values.Select(v => new QColumn(v.ColumnName) { Table = this }).ToList();

    public bool RequiresBrackets => true;

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => Alias;

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

public class QValue
{
    public QValue(string columnName, IExpression expression)
    {
        ColumnName = columnName;
        Expression = expression;
    }

    public string ColumnName { get; }

    public IExpression Expression { get; }
}
