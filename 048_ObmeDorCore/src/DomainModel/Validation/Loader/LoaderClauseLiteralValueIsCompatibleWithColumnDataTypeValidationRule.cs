/*
 * Checks that a literal value in a loader filter clause can be converted to the data type of the
 * column the clause names, taking the clause operator into account. When conversion fails,
 * Validate records the offending value and a friendly type name. MessageArguments reads those two
 * fields, so they hold values only after a failed Validate call.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

class LoaderClauseLiteralValueIsCompatibleWithColumnDataTypeValidationRule : IValidationRule
{
    readonly LoaderClause _loaderFilterClause;
    readonly LiteralLoaderClauseExpression _expression;
    readonly ISourceSchema _schema;
    readonly IOperatorAwareCanConvertSourceValueJudge _judge;
    readonly IFriendlySourceDataTypeNameProvider _sourceDataTypeNameProvider;
    string? _failedValue;
    string? _dataType;

    public LoaderClauseLiteralValueIsCompatibleWithColumnDataTypeValidationRule(
        IValidationContext validationContext,
        LoaderClause loaderFilterClause,
        LiteralLoaderClauseExpression expression,
        ISourceSchema schema,
        IOperatorAwareCanConvertSourceValueJudge judge,
        IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider)
    {
        _loaderFilterClause = loaderFilterClause;
        _expression = expression;
        _schema = schema;
        _judge = judge;
        _sourceDataTypeNameProvider = sourceDataTypeNameProvider;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.SourceFilterClauseLiteralValueIncompatibleWithColumnDataType;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => StringFormatArguments.Empty.Add(_failedValue!).Add(_dataType!);

    public bool? Validate()
    {
        // Returns null rather than false when the check cannot be made, that is, when no column is
        // named or the value is empty.
        if (_loaderFilterClause.ColumnName == null || _expression.Value.IsNullOrEmpty())
            return null;

        var column = _schema.GetColumn(_loaderFilterClause.ColumnName);
        // A column missing from the schema is also left undecided rather than failed.
        if (column == null)
            return null;

        var verdict = _judge.CanConvertValue(_expression.Value, column.DataType, _loaderFilterClause.Operator);
        if (!verdict.CanConvert)
        {
            _dataType = _sourceDataTypeNameProvider.GenerateDataTypeName(column.DataType);
            // The value reported is the one in the judge's verdict, which need not be the raw
            // literal.
            _failedValue = verdict.Value;
        }

        return verdict.CanConvert;
    }
}
