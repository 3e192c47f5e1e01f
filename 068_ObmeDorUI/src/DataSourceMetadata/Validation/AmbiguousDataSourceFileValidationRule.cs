/*
 * A validation rule whose Validate returns false unconditionally, so merely creating it reports an
 * error. The error concerns an ambiguous data source file and names the data source.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public class AmbiguousDataSourceFileValidationRule : IValidationRule
{
    public AmbiguousDataSourceFileValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => DataSourceMetadataValidationCode.DataSourceFileIsAmbiguous;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(ValidationContext.DataSource.Name);

    public bool? Validate() => false;
}
