/*
 * Defines the three operand kinds a filter clause can hold: a local column, a literal string, or a
 * parameter name. ClauseExpressionSqlExpressionCreator picks among them through Match. The literal
 * and parameter setters let an existing operand be re-pointed in place.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public class FilterColumnClauseExpression : ColumnClauseExpression<ILocalColumnReference>, IFilterClauseExpression
{
    public FilterColumnClauseExpression(ILocalColumnReference localColumnReference) : base(localColumnReference) { }
}

public sealed class FilterLiteralClauseExpression : LiteralClauseExpression, IFilterClauseExpression
{
    public FilterLiteralClauseExpression(string value) : base(value) { }

    public void SetValue(string value) => Value = value;
}

public sealed class FilterParameterClauseExpression : ParameterClauseExpression, IFilterClauseExpression
{
    public FilterParameterClauseExpression(ParameterName name) : base(name) { }

    public void SetParameter(ParameterName name) => Name = name;
}
