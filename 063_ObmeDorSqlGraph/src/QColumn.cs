using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.SqlGraph;

/// <summary>
/// A column of a select list. A data type and <see cref="ExplicitCast"/> cast the column to that
/// type; a collation is applied to string columns.
/// </summary>
public abstract record QColumnBase : IExpression
{
    /// <summary>
    /// The name the column has in the result of the query.
    /// </summary>
    public abstract string ColumnName { get; }

    public SqlDataType DataType { get; set; }

    public bool ExplicitCast { get; set; }

    public string Collation { get; set; }

    /// <summary>
    /// The column as an item of a select list, with its alias where it needs one.
    /// </summary>
    public abstract string GenerateSql(IQuerySqlGenerator generator);

    /// <summary>
    /// The column as a value inside another expression, without an alias.
    /// </summary>
    public abstract string GenerateSqlForExpression(IQuerySqlGenerator generator);

    /// <summary>
    /// Used as an expression (in a condition, a function or a calculation) a column never carries its
    /// alias.
    /// </summary>
    string IExpression.GenerateSql(IQuerySqlGenerator generator) => GenerateSqlForExpression(generator);
}

/// <summary>
/// A column taken by name from a select source, or unqualified when it has no table; an alias renames
/// it in the result.
/// </summary>
public record QColumn : QColumnBase
{
    public QColumn(string sourceName)
    {
        SourceName = sourceName;
    }

    public QColumn(string sourceName, string alias) : this(sourceName)
    {
        Alias = alias;
    }

    /// <summary>
    /// The name of the column in its source.
    /// </summary>
    public string SourceName { get; init; }

    public string Alias { get; set; }

    public ISelectSource Table { get; set; }

    public bool IsAliasDefined => !string.IsNullOrEmpty(Alias);

    public override string ColumnName => IsAliasDefined ? Alias : SourceName;

    public override string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this);

    /// <summary>
    /// The generator writes a cast column with an alias, so a cast column used as a value is written
    /// as a cast of the plain column instead.
    /// </summary>
    public override string GenerateSqlForExpression(IQuerySqlGenerator generator) =>
        ExplicitCast
            ? generator.GenerateSql(new QCast(this with { Alias = null, ExplicitCast = false }, DataType))
            : generator.GenerateSql(this with { Alias = null });
}

/// <summary>
/// An expression selected under an alias, such as an aggregate or a calculation.
/// </summary>
public record QExpressionColumn : QColumnBase
{
    public QExpressionColumn(IExpression expression, string alias)
    {
        Expression = expression;
        Alias = alias;
    }

    public IExpression Expression { get; init; }

    public string Alias { get; init; }

    public override string ColumnName => Alias;

    public override string GenerateSql(IQuerySqlGenerator generator) => generator.GenerateSql(this, false);

    public override string GenerateSqlForExpression(IQuerySqlGenerator generator) => generator.GenerateSql(this, true);
}
