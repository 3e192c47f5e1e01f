/*
 * An error rule checking that the chosen primary company's value appears among the values in the
 * selected companies list. The message reports the primary company's caption.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

internal class PrimaryCompanyIsSelectedValidationRule : IValidationRule
{
    private readonly IDataSourceOptionedStringSetting _primaryCompany;
    private readonly IDataSourceOptionedStringListSetting _selectedCompanies;

    public PrimaryCompanyIsSelectedValidationRule(IValidationContext validationContext,
        IDataSourceOptionedStringSetting primaryCompany, IDataSourceOptionedStringListSetting selectedCompanies)
    {
        _primaryCompany = primaryCompany;
        _selectedCompanies = selectedCompanies;
        ValidationContext = validationContext;
    }

    public Enum Code => DataSourceMetadataValidationCode.PrimaryCompanyNotInSelectedCompaniesList;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_primaryCompany.Caption);

    /// <summary>
    /// Matches on Value, not Caption. With no selected companies, Any returns false and the rule
    /// fails.
    /// </summary>
    public bool? Validate() => _selectedCompanies.Value.Any(c => c.Value == _primaryCompany.Value);
}
