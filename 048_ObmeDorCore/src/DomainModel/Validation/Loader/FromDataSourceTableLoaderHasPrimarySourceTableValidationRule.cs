/*
 * Validation rule that reports an error when a table loader has no primary source table set.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

class FromDataSourceTableLoaderHasPrimarySourceTableValidationRule : IValidationRule
{
    readonly IFromDataSourceTableLoader _loader;

    public FromDataSourceTableLoaderHasPrimarySourceTableValidationRule(IValidationContext validationContext, IFromDataSourceTableLoader loader)
    {
        _loader = loader;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.PrimarySourceTableRequired;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    /// <summary>
    /// True when a primary source table is present. It never returns null, so this rule always
    /// gives a definite answer.
    /// </summary>
    public bool? Validate() => _loader.PrimarySourceTable != null;
}
