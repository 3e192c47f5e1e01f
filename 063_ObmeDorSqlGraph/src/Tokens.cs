namespace ObmeDor.SqlGraph;

/// <summary>
/// The tables a tokenized statement refers to by position: token i replaces the {i} placeholder.
/// </summary>
public interface ITokensProvider
{
    IEnumerable<ITableId> Tokens { get; }
}

/// <summary>
/// Replaces the named tokens of a statement, such as a source table or a parameter, with SQL.
/// </summary>
public interface ISqlTokenReplacer
{
    string ReplaceTokensWithExpression(string statement, IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver);
}

/// <summary>
/// Statement text written by a user, with positional table tokens and named tokens still to replace.
/// </summary>
public interface ITokenizedQuery
{
    string Statement { get; }

    ITokensProvider PipelineTokensProvider { get; }

    IEnumerable<ISqlTokenReplacer> TokenReplacers { get; }
}

/// <summary>
/// Base of the statements given as text.
/// </summary>
public abstract class QStatement : ITokenizedQuery
{
    protected QStatement(string statement, ITokensProvider pipelineTokensProvider, IEnumerable<ISqlTokenReplacer> tokenReplacers)
    {
        Statement = statement;
        PipelineTokensProvider = pipelineTokensProvider;
        TokenReplacers = tokenReplacers;
    }

    public string Statement { get; }

    public ITokensProvider PipelineTokensProvider { get; }

    public IEnumerable<ISqlTokenReplacer> TokenReplacers { get; }
}

/// <summary>
/// A query given as text, such as a SQL transform's statement or the query of a common table
/// expression.
/// </summary>
public class QStatementQuery : QStatement, IQuerySql
{
    public QStatementQuery(string statement, ITokensProvider pipelineTokensProvider, IEnumerable<ISqlTokenReplacer> tokenReplacers)
        : base(statement, pipelineTokensProvider, tokenReplacers)
    {
    }

    public string ExplicitAlias { get; set; }

    /// <summary>
    /// The columns of user SQL are not known.
    /// </summary>
    public IReadOnlyList<QColumnBase> Columns => [];

    public bool RequiresBrackets => true;

    /// <summary>
    /// The statement is written as the user gave it, with no place for further common table
    /// expressions.
    /// </summary>
    public void AddWithStatement(string name, ISelectSource expression) =>
        throw new NotSupportedException("A statement query can't take common table expressions");

    public IReadOnlyList<QWithStatement> CollectWithStatements() => [];

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => ExplicitAlias;

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);

    public string GenerateQuerySql(IQuerySqlGenerator generator) => generator.GenerateSql(this);
}

/// <summary>
/// Finished SQL text, run as a query or as a statement as it is.
/// </summary>
public class QTextQuery : IQuerySql, IModifySql
{
    public QTextQuery(string text)
    {
        Text = text;
    }

    public string Text { get; }

    public string ExplicitAlias { get; set; }

    /// <summary>
    /// The columns of text are not known.
    /// </summary>
    public IReadOnlyList<QColumnBase> Columns => [];

    public bool RequiresBrackets => true;

    /// <summary>
    /// Finished text has no place for common table expressions.
    /// </summary>
    public void AddWithStatement(string name, ISelectSource expression) =>
        throw new NotSupportedException("A text query can't take common table expressions");

    public IReadOnlyList<QWithStatement> CollectWithStatements() => [];

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => ExplicitAlias;

    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => Text;

    public string GenerateQuerySql(IQuerySqlGenerator generator) => Text;

    public string GenerateSql(IModifySqlGenerator generator) => Text;
}
