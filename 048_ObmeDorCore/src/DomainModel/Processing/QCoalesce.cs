/*
 * SQL expression that yields the first non-null value of two columns read through two table
 * aliases, preferring the outer one.
 */
namespace ObmeDor.Core.DomainModel.Processing
{
using System.Diagnostics.CodeAnalysis;

using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

internal class QCoalesce : IExpression
{
    readonly QColumn m_outer;
    readonly QColumn m_inner;

    [SuppressMessage("Security", "CA1062:Validate arguments of public methods", Justification = "Error throught to caller rather that early detection")]
    public QCoalesce(QColumn outer, QColumn inner, string outerAlias, string innerAlias)
    {
        m_outer = outer;
        m_inner = inner;
        OuterAlias = outerAlias;
        InnerAlias = innerAlias;
    }

    /// <summary>
    /// Maps both column types to modeller types, takes their common type and converts it back, so
    /// one type describes values from either column.
    /// </summary>
    [SuppressMessage("Security", "CA1062:Validate arguments of public methods", Justification = "Error throught to caller rather that early detection")]
    public SqlDataType DataType => Relational.DataTypeExtensions.ToModellerType(m_outer.DataType).GetCommonDataType(Relational.DataTypeExtensions.ToModellerType(m_inner.DataType)).ToSqlDataType();

    string OuterAlias { get; }

    string InnerAlias { get; }

    /// <summary>
    /// Each alias and column name is passed through the generator. For example, an outer value of
    /// NULL and an inner value of 5 yields 5.
    /// </summary>
    public string GenerateSql(IQuerySqlGenerator generator) =>
        $"COALESCE ({generator.GenerateSql(OuterAlias)}.{generator.GenerateSql(m_outer.ColumnName)}, {generator.GenerateSql(InnerAlias)}.{generator.GenerateSql(m_inner.ColumnName)})";
}
}
