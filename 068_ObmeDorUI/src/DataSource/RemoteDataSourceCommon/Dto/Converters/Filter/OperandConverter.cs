/*
 * Converts filter operands between domain column or literal operands and FilterClauseExpression
 * DTOs. Column operands carry only the column name. Literal values pass through the injected
 * source value converter in both directions.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

[SingleInstance(As = [typeof(IOperandConverter)])]
public class OperandConverter:IOperandConverter
{
    private readonly ISourceValueConverter sourceValueConverter;

    public OperandConverter(ISourceValueConverter sourceValueConverter)
    {
        this.sourceValueConverter = sourceValueConverter;
    }

    /// <summary>
    /// A literal is written as a one-element LiteralExpression array, which is the shape
    /// FromSerializationModel expects.
    /// </summary>
    public FilterClauseExpression ToSerializationModel(IOperand expression) =>
        expression.Match(column => new FilterClauseExpression
        {
            ExpressionType = FilterClauseExpressionType.Column,
            ColumnExpression = new ColumnFilterClauseExpression { ColumnName = column.ColumnName }
        }, literal => new FilterClauseExpression
        {
            ExpressionType = FilterClauseExpressionType.Literal,
            LiteralExpression = new[]
            {
                new LiteralFilterClauseExpression { Value = sourceValueConverter.ToSerializationModel(literal.Value) }
            }
        });

    /// <summary>
    /// Reading a literal uses Single, so an empty or longer LiteralExpression array throws; an
    /// expression type other than Column or Literal throws NotImplementedException.
    /// </summary>
    public IOperand FromSerializationModel(FilterClauseExpression expression) =>
        expression.ExpressionType switch
        {
            FilterClauseExpressionType.Column => new ColumnOperand(expression.ColumnExpression.ColumnName),
            FilterClauseExpressionType.Literal => new LiteralOperand(sourceValueConverter.FromSerializationModel(expression.LiteralExpression.Single().Value)),
            _ => throw new NotImplementedException(),
        };
}
