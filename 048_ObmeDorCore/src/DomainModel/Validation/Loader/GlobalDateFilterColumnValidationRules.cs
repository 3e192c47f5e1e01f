/*
 * Two error-level rules check a loader's global date filter column against its source schema. One
 * checks that the named column exists; the other checks that its data type is date or date-time.
 * Both pass when no date column is configured.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

class GlobalDateFilterColumnExistsValidationRule : IValidationRule
{
    readonly IFromDataSourceLoader _loader;

    public GlobalDateFilterColumnExistsValidationRule(IValidationContext validationContext, IFromDataSourceLoader loader)
    {
        _loader = loader;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.GlobalFilterColumnDoesNotExist;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments(_loader.GlobalDateFilterSettings.DateColumn.Value);

    /// <summary>
    /// Passes when no date column is set; otherwise the schema lookup must find the column.
    /// </summary>
    public bool? Validate() => _loader.GlobalDateFilterSettings.DateColumn == null || _loader.SourceSchema[_loader.GlobalDateFilterSettings.DateColumn] != null;
}

class GlobalDateFilterColumnIsValidDataTypeValidationRule : IValidationRule
{
    readonly IFromDataSourceLoader _loader;

    public GlobalDateFilterColumnIsValidDataTypeValidationRule(IValidationContext validationContext, IFromDataSourceLoader loader)
    {
        _loader = loader;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.GlobalFilterColumnMustBeDateType;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        if (_loader.GlobalDateFilterSettings.DateColumn == null)
            return true;

        var column = _loader.SourceSchema[_loader.GlobalDateFilterSettings.DateColumn];

        // A missing column passes here, so only the existence rule reports it. A column of any
        // other type, such as text, fails.
        return column == null || column.DataType is DateDataType or DateTimeDataType;
    }
}
