namespace ObmeDor.SqlGraph;

/// <summary>
/// Something a query can select from or join: a table, a sub-query, a common table expression or a
/// VALUES block.
/// </summary>
public interface ISelectSource
{
    /// <summary>
    /// The name the query refers to the source by; null or empty when it has none.
    /// </summary>
    string ResolveAlias(INamedTableIdResolver tableIdResolver);

    /// <summary>
    /// True for sources written in parentheses (sub-queries), which must then carry an alias.
    /// </summary>
    bool RequiresBrackets { get; }

    string GenerateSelectSourceSql(IQuerySqlGenerator generator);
}

/// <summary>
/// A query that can be run on its own or used as a source of another: a select or a union.
/// </summary>
public interface IQuerySql : ISelectSource
{
    string ExplicitAlias { get; set; }

    IReadOnlyList<QColumnBase> Columns { get; }

    /// <summary>
    /// Adds a common table expression the query refers to by name.
    /// </summary>
    void AddWithStatement(string name, ISelectSource expression);

    /// <summary>
    /// The common table expressions of this query and of every query beneath it, each after the ones
    /// it depends on, and each name once.
    /// </summary>
    IReadOnlyList<QWithStatement> CollectWithStatements();

    /// <summary>
    /// The SQL of the query as a statement of its own.
    /// </summary>
    string GenerateQuerySql(IQuerySqlGenerator generator);
}

/// <summary>
/// A named common table expression of a WITH clause.
/// </summary>
public class QWithStatement
{
    public QWithStatement(string name, ISelectSource expression)
    {
        Name = name;
        Expression = expression;
    }

    public string Name { get; }

    public ISelectSource Expression { get; }
}
