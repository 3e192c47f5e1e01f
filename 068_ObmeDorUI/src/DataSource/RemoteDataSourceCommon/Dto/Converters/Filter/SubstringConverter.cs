/*
 * Converts substring filter arguments between the domain FromColumnSubstring or LiteralSubstring
 * and FilterClauseExpression DTOs. A column substring carries its name and its data type, and the
 * type goes through the injected converter in both directions. A literal substring carries only a
 * string value.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using ObmeDor.DataSource.Filter;
using DataSourceProcessDto = Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

[SingleInstance(As = [typeof(ISubstringConverter)])]
public class SubstringConverter : ISubstringConverter
{
    private readonly IDataTypeConverter dataTypeConverter;

    public SubstringConverter(IDataTypeConverter dataTypeConverter)
    {
        this.dataTypeConverter = dataTypeConverter;
    }

    public FilterClauseExpression ToSerializationModel(ISubstring substring) =>
        substring.Match(
            CreateFromColumnFilterExpression,
            CreateLiteralFilterExpression
            );

    /// <summary>
    /// Any expression type other than Column is read as a literal, so an unknown type does not
    /// throw here; the literal path needs exactly one LiteralExpression element, because Single is
    /// called, and reads only its String value.
    /// </summary>
    public ISubstring FromSerializationModel(FilterClauseExpression expression) => expression.ExpressionType == FilterClauseExpressionType.Column
        ? new FromColumnSubstring(expression.ColumnExpression.ColumnName, dataTypeConverter.FromSerializationModel(expression.ColumnExpression.ColumnDataType))
        : new LiteralSubstring(expression.LiteralExpression.Single().Value.String);

    private FilterClauseExpression CreateFromColumnFilterExpression(FromColumnSubstring fromColumn) => new()
    {
        ExpressionType = FilterClauseExpressionType.Column,
        ColumnExpression = new ColumnFilterClauseExpression
        {
            ColumnName = fromColumn.ColumnName,
            ColumnDataType = dataTypeConverter.ToSerializationModel(fromColumn.ColumnDataType)
        }
    };

    /// <summary>
    /// Needs no converter, so it is static; it sets only the String member of the value, inside a
    /// one-element array, which matches what FromSerializationModel reads.
    /// </summary>
    private static FilterClauseExpression CreateLiteralFilterExpression(LiteralSubstring literal) => new()
    {
        ExpressionType = FilterClauseExpressionType.Literal,
        LiteralExpression = new[]
        {
            new LiteralFilterClauseExpression
            {
                Value = new DataSourceProcessDto.SourceValue { String = literal.Value }
            }
        }
    };
}
