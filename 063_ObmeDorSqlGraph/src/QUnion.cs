namespace ObmeDor.SqlGraph;

public enum UnionType
{
    /// <summary>
    /// UNION: duplicate rows are dropped.
    /// </summary>
    Distinct,

    /// <summary>
    /// UNION ALL: every row of every member is kept.
    /// </summary>
    All,

    Union = Distinct,
    UnionAll = All,
}

/// <summary>
/// Queries joined by UNION or UNION ALL; its columns are those of the first member.
/// </summary>
public class QUnion : IQuerySql
{
    private readonly List<ISelectSource> _unions = new List<ISelectSource>();
    private readonly WithStatements _withStatements = new WithStatements();

    public QUnion(UnionType unionType)
    {
        UnionType = unionType;
    }

    public UnionType UnionType { get; }

    public string ExplicitAlias { get; set; }

    public IReadOnlyList<ISelectSource> Unions => _unions;

    public IReadOnlyList<QColumnBase> Columns => _unions.OfType<IQuerySql>().FirstOrDefault()?.Columns ?? [];

    public bool RequiresBrackets => true;

    public void AddUnion(ISelectSource query) => _unions.Add(query);

    public void AddWithStatement(string name, ISelectSource expression) => _withStatements.Add(name, expression);

    public IReadOnlyList<QWithStatement> CollectWithStatements() => _withStatements.Collect(_unions);

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => ExplicitAlias;

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => generator.GenerateSql(this, false);

    public string GenerateQuerySql(IQuerySqlGenerator generator) => generator.GenerateSql(this, true);
}
