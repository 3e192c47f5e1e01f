/*
 * Reports an Error with code DataSourceDoesNotExist when the referenced data source is not valid,
 * and passes the data source's name as the only message argument.
 */
using System;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class DataSourceExistsValidationRule : IValidationRule
{
    private readonly IDataSourceReference _dataSourceReference;

    public DataSourceExistsValidationRule(IValidationContext validationContext,
        IDataSourceReference dataSourceReference)
    {
        _dataSourceReference = dataSourceReference;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.DataSourceDoesNotExist;

    public IValidationContext ValidationContext { get; }

    public IStringFormatArguments MessageArguments => new StringFormatArguments(_dataSourceReference.Name);

    public Severity Severity => Severity.Error;

    /// <summary>
    /// Returns the reference's IsValid flag unchanged, so the result depends only on the reference
    /// given to the constructor.
    /// </summary>
    public bool? Validate()
    {
        return _dataSourceReference.IsValid;
    }
}
