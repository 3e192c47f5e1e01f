/*
 * Warning-severity rule that compares the data type of the filter clause's column with the column
 * named by a column-to-column filter expression. Both columns are resolved against the supplied
 * pipeline schema. Validate returns null when it gives no verdict, and true or false otherwise.
 */
using System;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Filter;

public class FilterClauseValueColumnDataTypeSameValidationRule : IValidationRule
{
    private readonly FilterColumnClauseExpression expression;
    private readonly IPipelineTableSchema schema;
    private readonly ICompatibleDataTypesForFilterJudge compatibleDataTypesJudge;

    public FilterClauseValueColumnDataTypeSameValidationRule(IValidationContext validationContext, FilterColumnClauseExpression expression, IPipelineTableSchema schema,
        ICompatibleDataTypesForFilterJudge compatibleDataTypesJudge)
    {
        this.expression = expression;
        this.schema = schema;
        this.compatibleDataTypesJudge = compatibleDataTypesJudge;

        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.FilterClauseValueColumnDataTypeDifferent;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;
    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        // Either column failing to resolve ends validation with null rather than a failure.
        var column = ValidationContext.FilterClause.Column.Safe(c => c.Resolve(schema));
        if (column == null)
        {
            return null;
        }

        var otherColumn = expression.Column.Resolve(schema);
        if (otherColumn == null)
        {
            return null;
        }

        // Unary operators, and type pairs the judge deems incompatible, are skipped with null, so
        // only compatible pairs reach the comparison.
        if (IsUnary() || !compatibleDataTypesJudge.AreCompatible(column.DataType, otherColumn.DataType))
        {
            return null;
        }

        // Sameness is decided by the runtime classes of the data type objects. Two compatible
        // types of different classes yield false and raise the warning. Properties inside
        // instances of the same class are not compared.
        return column.DataType.GetType() == otherColumn.DataType.GetType();
    }

    private bool IsUnary()
    {
        return ValidationContext.FilterClause.Operator.IsUnary();
    }
}
