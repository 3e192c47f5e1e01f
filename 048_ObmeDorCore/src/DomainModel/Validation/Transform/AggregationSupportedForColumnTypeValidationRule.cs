/*
 * Checks whether a column aggregation can be applied to a column's SQL data type. The rule looks
 * up the input column named by the settings, converts its type with ToSqlDataType, and passes it
 * to the static helper, which branches over seven data type cases through Match.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal static class AggregationTypeSupportedForDataType
{
    public static bool IsSupported(SqlDataType dataType, ColumnAggregationType value)
    {
        // Match takes one handler per case, in order. The first and fourth cases accept every
        // aggregation, the fifth rejects Sum, Min, Max and First, and the other four reject only
        // Sum. For example, Min passes the second case but fails the fifth.
        return dataType.Match(
            _ => true,
            _ => !ArithmeticAggregation(value),
            _ => !ArithmeticAggregation(value),
            _ => true,
            _ => !ArithmeticAggregation(value) && !ComparativeAggregation(value) && !FirstAggregation(value),
            _ => !ArithmeticAggregation(value),
            _ => !ArithmeticAggregation(value));
    }

    private static bool ComparativeAggregation(ColumnAggregationType aggregationType) =>
        aggregationType is ColumnAggregationType.Min or ColumnAggregationType.Max;

    private static bool ArithmeticAggregation(ColumnAggregationType aggregationType) =>
        aggregationType == ColumnAggregationType.Sum;

    private static bool FirstAggregation(ColumnAggregationType aggregationType) =>
        aggregationType == ColumnAggregationType.First;
}

internal class AggregationSupportedForColumnTypeValidationRule : IValidationRule
{
    private readonly AggregationColumnSettings _settings;

    public AggregationSupportedForColumnTypeValidationRule(
        IValidationContext validationContext,
        AggregationColumnSettings settings)
    {
        _settings = settings;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.AggregationNotSupportedForDataType;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get
        {
            // The message carries the localized aggregation name, then the friendly name of the
            // column's data type, read from the same schema entry that Validate checks.
            return new StringFormatArguments(_settings.ColumnAggregationType.GetLocalized())
                .Add(ValidationContext.Step.InputSchema[_settings.OutputColumnId].DataType.FriendlyName);
        }
    }

    public bool? Validate()
    {
        IColumn? inputColumn = ValidationContext.Step.InputSchema[_settings.OutputColumnId];

        // A column absent from the input schema passes, so this rule never yields null.
        if (inputColumn == null)
        {
            return true;
        }

        return AggregationTypeSupportedForDataType.IsSupported(inputColumn.DataType.ToSqlDataType(), _settings.ColumnAggregationType);
    }
}
