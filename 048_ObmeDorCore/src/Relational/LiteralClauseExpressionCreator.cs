namespace ObmeDor.Core.Relational;

using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel;
using Pelvazo.Serialization;
using Pelvazo.Attributes;

/// <summary>
/// Creates SQL literal expressions from invariant string values.
/// </summary>
[SingleInstance]
public class LiteralClauseExpressionCreator
{
	/// <summary>
	/// A query literal converter from a string.
	/// </summary>
	private IInvariantStringToDataTypeConverter invariantStringToDataTypeConverter;

    /// <summary>
    /// Initializes a new instance of the <see cref="LiteralClauseExpressionCreator"/> class.
    /// </summary>
    /// <param name="invariantStringToDataTypeConverter">A query string parse.</param>
    public LiteralClauseExpressionCreator(
        IInvariantStringToDataTypeConverter invariantStringToDataTypeConverter)
    {
        this.invariantStringToDataTypeConverter = invariantStringToDataTypeConverter;
    }

    /// <summary>
    /// Creates a <see cref="ObmeDor.SqlGraph.QLiteral"/> from a value expression.
    /// </summary>
    /// <param name="valueExpression">Literal expression.</param>
    /// <param name="dataType">Data type of literal.</param>
    /// <returns>A SQL AST expression.</returns>
    public ObmeDor.SqlGraph.QLiteral CreateQLiteral(string valueExpression, DataType dataType)
    {
        // Parse failures from the converter pass straight to the caller; no literal is built for
        // invalid text.
        var value = this.invariantStringToDataTypeConverter.ConvertValue(dataType, valueExpression);

        // The literal carries the SQL form of the type together with the parsed value, which may
        // be null.
        return new ObmeDor.SqlGraph.QLiteral(dataType.ToSqlDataType(), value);
    }
}
