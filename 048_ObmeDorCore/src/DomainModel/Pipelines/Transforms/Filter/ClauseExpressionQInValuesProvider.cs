/*
 * Turns the right-hand side of an IN filter into a list of query expressions, each typed with the
 * given data type. Each public overload uses Match to pick one of three paths. A column reference
 * becomes a single typed query column. A literal string is split into several typed literals. A
 * parameter is resolved, and each value in its list becomes a typed literal. The three overloads
 * differ only in the expression interface they accept.
 */
#nullable disable
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public class ClauseExpressionQInValuesProvider
  {
    private readonly IColumnReferenceQColumnCreator queryColumnCreator;
    private readonly IParameterResolver parameterResolver;
    private readonly IParameterListValueProvider parameterListValueProvider;

    public ClauseExpressionQInValuesProvider(
      IColumnReferenceQColumnCreator queryColumnCreator,
      IParameterResolver parameterResolver,
      IParameterListValueProvider parameterListValueProvider)
    {
      this.queryColumnCreator = queryColumnCreator;
      this.parameterResolver = parameterResolver;
      this.parameterListValueProvider = parameterListValueProvider;
    }

    public IEnumerable<IExpression> GetInValueExpressions(
      IFilterClauseExpression expression,
      DataType dataType)
    {
      return expression.Match<IEnumerable<IExpression>>(column => this.ColumnValues(column.Column, dataType), literal => ClauseExpressionQInValuesProvider.LiteralValues(literal.Value, dataType), parameter => this.ParameterValues(parameter.Name, dataType));
    }

    public IEnumerable<IExpression> GetInValueExpressions(
      IFlexibleRelationshipForeignKeyClauseExpression expression,
      DataType dataType)
    {
      return expression.Match<IEnumerable<IExpression>>(column => this.ColumnValues(column.Column, dataType), literal => ClauseExpressionQInValuesProvider.LiteralValues(literal.Value, dataType), parameter => this.ParameterValues(parameter.Name, dataType));
    }

    public IEnumerable<IExpression> GetInValueExpressions(
      IFlexibleRelationshipPrimaryKeyClauseExpression expression,
      DataType dataType)
    {
      return expression.Match<IEnumerable<IExpression>>(column => this.ColumnValues(column.Column, dataType), literal => ClauseExpressionQInValuesProvider.LiteralValues(literal.Value, dataType), parameter => this.ParameterValues(parameter.Name, dataType));
    }

    private IEnumerable<IExpression> ColumnValues(
      IColumnReference columnReference,
      DataType dataType)
    {
      // The created column's type is overwritten with the target type, so the column carries the
      // same SQL type as the literal and parameter paths.
      QColumn qcolumn = this.queryColumnCreator.CreateQColumn(columnReference);
      ((QColumnBase) qcolumn).DataType = dataType.ToSqlDataType();
      // A column contributes exactly one IN item, whatever its contents.
      return new IExpression[] { qcolumn };
    }

    private static IEnumerable<IExpression> LiteralValues(string literal, DataType dataType)
    {
      InClauseExpressionValueSplitter expressionValueSplitter = new InClauseExpressionValueSplitter();
      // One literal string can yield several IN items, one for each piece the splitter returns,
      // all with the same SQL type. Select is lazy, so ToLiteral runs only when the result is
      // enumerated.
      return expressionValueSplitter.SplitExpressionValue(literal).Select<string, QLiteral>(v => ClauseExpressionQInValuesProvider.ToLiteral(v, dataType));
    }

    private IEnumerable<IExpression> ParameterValues(ParameterName parameter, DataType dataType)
    {
      // When the parameter name does not resolve, Or substitutes an empty array, so the caller
      // gets an empty IN list instead of an exception.
      return this.parameterResolver.Resolve(parameter).Select<IEnumerable<QLiteral>>(p => this.parameterListValueProvider.GetValues(p).Select<string, QLiteral>(v => ClauseExpressionQInValuesProvider.ToLiteral(v, dataType))).Or<IEnumerable<QLiteral>>(System.Array.Empty<QLiteral>());
    }

    private static QLiteral ToLiteral(string value, DataType dataType)
    {
      // The value stays a string and is tagged with the SQL type derived from dataType.
      return new QLiteral(dataType.ToSqlDataType(), (object) value);
    }
  }
}
