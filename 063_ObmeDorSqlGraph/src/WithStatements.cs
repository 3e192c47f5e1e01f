namespace ObmeDor.SqlGraph;

/// <summary>
/// The common table expressions a statement declares. T-SQL takes a single WITH clause at the start
/// of the statement, so those of nested queries are collected and lifted up to it.
/// </summary>
public class WithStatements
{
    private readonly List<QWithStatement> _statements = new List<QWithStatement>();

    public void Add(string name, ISelectSource expression) => _statements.Add(new QWithStatement(name, expression));

    /// <summary>
    /// Walks the own statements, each preceded by those of its expression, then those of the other
    /// sources; a name met again is skipped, as T-SQL rejects a repeated name.
    /// </summary>
    public IReadOnlyList<QWithStatement> Collect(IEnumerable<ISelectSource> otherSources)
    {
        var collected = new List<QWithStatement>();
        foreach (var statement in _statements)
        {
            AddUnique(collected, CollectFrom(statement.Expression));
            AddUnique(collected, [statement]);
        }

        foreach (var source in otherSources)
        {
            AddUnique(collected, CollectFrom(source));
        }

        return collected;
    }

    private static IEnumerable<QWithStatement> CollectFrom(ISelectSource source)
    {
        return source is IQuerySql query ? query.CollectWithStatements() : [];
    }

    private static void AddUnique(List<QWithStatement> collected, IEnumerable<QWithStatement> statements)
    {
        foreach (var statement in statements)
        {
            if (collected.All(s => s.Name != statement.Name))
            {
                collected.Add(statement);
            }
        }
    }
}
