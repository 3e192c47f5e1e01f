/*
 * Builds the validation rules for a data source's company selection. It yields one availability
 * rule per selected company, plus, when a primary company is set, a rule that the primary company
 * is among the selected ones. Rules are yielded lazily, and all availability rules share one Lazy
 * list of available companies. The companies provider is therefore called at most once, and only
 * when a rule first reads the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Metadata;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.DataSource;
using Company = Pelvazo.DataSource.Api.Common.Dto.Company;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

internal class DataSourceCompanySettingRuleSet : IDataSourceCompanySettingRuleSet
{
    private readonly IDataSourceCompaniesProvider _dataSourceCompaniesProvider;

    public DataSourceCompanySettingRuleSet(IDataSourceCompaniesProvider dataSourceCompaniesProvider)
    {
        _dataSourceCompaniesProvider = dataSourceCompaniesProvider;
    }

    public IEnumerable<IValidationRule> CreateRules(
        IDataSourceOptionedStringListSetting selectedCompaniesSetting,
        IConfiguredDataSource dataSource,
        ValidationContext validationContext,
        CancellationToken cancellationToken)
    {
        // The Lazy blocks on the async provider. cancellationToken is captured here and used
        // whenever the list is first needed, which can be after CreateRules has been fully
        // enumerated.
        var availableCompanies = new Lazy<IReadOnlyList<Company>>(() => GetDataSourceCompanies(dataSource, cancellationToken)
            .GetAwaiter()
            .GetResult().ToList());

        foreach (var setting in selectedCompaniesSetting.Value)
        {
            // Each availability rule gets its own copy of the context, carrying the company it
            // checks.
            var contextWithSelectedCompany = validationContext with
            {
                DataSourceCompany = new CompanyValue(setting.Value)
            };
            
            yield return new SelectedCompanyIsAvailableValidationRule(contextWithSelectedCompany, setting,
                availableCompanies);
        }

        // If GetSetting gives null, or a setting of another type, the type test below fails and no
        // primary-company rule is yielded.
        var primaryCompanySetting = dataSource.Settings.GetSetting(GeneratedSettingKeys.PrimaryCompanySettingKey)!;

        // If there a primary company, make sure it is amount the selected companies
        if (primaryCompanySetting is IDataSourceOptionedStringSetting primaryCompanySelection)
        {
            yield return new PrimaryCompanyIsSelectedValidationRule(
                validationContext with { DataSourceCompany = new CompanyValue(primaryCompanySelection.Value) },
                primaryCompanySelection, selectedCompaniesSetting);
        }
    }

    private Task<IEnumerable<Company>> GetDataSourceCompanies(IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        return _dataSourceCompaniesProvider.GetAvailableCompanies(dataSource, cancellationToken);
    }
}
