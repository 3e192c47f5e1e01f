namespace ObmeDor.SqlGraph;

public enum QSelectType
{
    Select,
    Distinct,

    /// <summary>
    /// A plain query: the same as <see cref="Select"/>.
    /// </summary>
    Query = Select,
}

/// <summary>
/// A SELECT statement: columns from a source with joins, unpivots, conditions, grouping, ordering, a
/// row limit and query hints. Without columns it selects every column.
/// </summary>
public class QSelect : IQuerySql
{
    private readonly List<QColumnBase> _columns = new List<QColumnBase>();
    private readonly List<QJoin> _joinStatements = new List<QJoin>();
    private readonly List<QUnpivot> _unpivots = new List<QUnpivot>();
    private readonly List<IConstraint> _constraints = new List<IConstraint>();
    private readonly List<QColumn> _groupBy = new List<QColumn>();
    private readonly List<QOrderBy> _orderBys = new List<QOrderBy>();
    private readonly List<string> _hints = new List<string>();
    private readonly WithStatements _withStatements = new WithStatements();

    public QSelect()
    {
    }

    public QSelect(ISelectSource from)
    {
        From = from;
    }

    public QSelect(ITableId from) : this(new QTable(from))
    {
    }

    public QSelect(ISelectSource from, IEnumerable<QColumnBase> columns) : this(from)
    {
        AddColumns(columns);
    }

    public QSelect(ISelectSource from, params QColumnBase[] columns) : this(from, (IEnumerable<QColumnBase>)columns)
    {
    }

    public ISelectSource From { get; set; }

    public string ExplicitAlias { get; set; }

    public QSelectType SelectType { get; set; } = QSelectType.Select;

    /// <summary>
    /// The number of rows to return at most; null for all.
    /// </summary>
    public int? Top { get; set; }

    public QHaving Having { get; set; }

    public IReadOnlyList<QColumnBase> Columns => _columns;

    public IReadOnlyList<QJoin> JoinStatements => _joinStatements;

    public IReadOnlyList<QUnpivot> Unpivots => _unpivots;

    /// <summary>
    /// The WHERE conditions, all of which must hold.
    /// </summary>
    public IReadOnlyList<IConstraint> Constraints => _constraints;

    public IReadOnlyList<QColumn> GroupBy => _groupBy;

    public IReadOnlyList<QOrderBy> OrderBys => _orderBys;

    public IReadOnlyList<string> Hints => _hints;

    public bool RequiresBrackets => true;

    public void AddColumn(QColumnBase column) => _columns.Add(column);

    public void AddColumns(IEnumerable<QColumnBase> columns) => _columns.AddRange(columns);
    public void AddColumns(params QColumnBase[] columns) => _columns.AddRange(columns);

    public void AddJoinStatement(QJoin join) => _joinStatements.Add(join);

    public void AddUnpivot(QUnpivot unpivot) => _unpivots.Add(unpivot);

    public void AddConstraint(IConstraint constraint) => _constraints.Add(constraint);

    public void AddGroupBy(QColumn column) => _groupBy.Add(column);

    public void AddOrderBy(QOrderBy orderBy) => _orderBys.Add(orderBy);

    public void AddHint(string hint) => _hints.Add(hint);

    public void AddWithStatement(string name, ISelectSource expression) => _withStatements.Add(name, expression);

    public IReadOnlyList<QWithStatement> CollectWithStatements() =>
        _withStatements.Collect(new[] { From }.Concat(_joinStatements.Select(j => j.JoinTable)).Where(s => s != null));

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => ExplicitAlias;

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => generator.GenerateSql(this, false);

    public string GenerateQuerySql(IQuerySqlGenerator generator) => generator.GenerateSql(this, true);
}

/// <summary>
/// Operations on whole query graphs.
/// </summary>
public static class QuerySqlExtensions
{
    /// <summary>
    /// T-SQL takes ORDER BY in a view, sub-query or common table expression only together with TOP, so
    /// every ordered select of the graph without a row limit gets the largest one.
    /// </summary>
    public static void EnsureOrderedSelectsHaveTop(this IQuerySql query)
    {
        switch (query)
        {
            case QSelect select:
                if (select.OrderBys.Any() && select.Top == null)
                {
                    select.Top = int.MaxValue;
                }

                select.From.EnsureOrderedSelectsHaveTop();
                foreach (var join in select.JoinStatements)
                {
                    join.JoinTable.EnsureOrderedSelectsHaveTop();
                }

                break;
            case QUnion union:
                foreach (var member in union.Unions)
                {
                    member.EnsureOrderedSelectsHaveTop();
                }

                break;
        }

        foreach (var withStatement in query.CollectWithStatements())
        {
            withStatement.Expression.EnsureOrderedSelectsHaveTop();
        }
    }

    private static void EnsureOrderedSelectsHaveTop(this ISelectSource source)
    {
        if (source is IQuerySql query)
        {
            query.EnsureOrderedSelectsHaveTop();
        }
    }
}
