/*
 * Fills the user parameters that the DynamicsAx5 package needs for currency conversion. It asks
 * the master-currency provider for the configured data source's company and currency, then writes
 * ExchangeRateCompany, PivotCurrency and ReportingCurrency as string user parameters. Missing
 * values fall back to defaults.
 */
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion;
using ObmeDor.DataSource.DynamicsAx5.Smart.CurrencyConversion;

namespace ObmeDor.DataSource.DynamicsAx5.Smart;

[InstancePerLifetimeScope(As = new[] {typeof(IDataSourceParameterInitializer)}
)]
public class DynamicsAx5DataSourceParameterInitializer(
    ParameterInitializer parameterInitializer,
    IConfiguredDataSource dataSource,
    IDynamicsAx5MasterCurrencyCompanyProvider masterCurrencyCompanyProvider
) : IDataSourceParameterInitializer
{
    private readonly ParameterInitializer _parameterInitializer = parameterInitializer;

    private readonly IConfiguredDataSource _dataSource = dataSource;

    private readonly IDynamicsAx5MasterCurrencyCompanyProvider _masterCurrencyCompanyProvider =
        masterCurrencyCompanyProvider;

    public DataSourcePackageId AppliesTo => DynamicsAxPackages.DynamicsAx5PackageId;

    public async Task InitializeParameters(System.Threading.CancellationToken cancellationToken)
    {
        // When this switch is on, no provider call is made and no parameter is created or changed.
        if (ModellerCoreSwitch.DisableAx5ParameterInitialization.Enabled)
        {
            return;
        }

        var masterCurrencyCompany = await _masterCurrencyCompanyProvider
            .GetMasterCurrencyCompany(_dataSource, cancellationToken)
            .ConfigureAwait(false);

        // A null result or a null Currency gives "USD". A currency of EUR would set both
        // PivotCurrency and ReportingCurrency to EUR.
        var masterCurrency = masterCurrencyCompany?.Currency is { } currency ? (string) currency : "USD";

        // With no company found, ExchangeRateCompany is set to an empty string rather than left
        // unset.
        SetUserParameterValue("ExchangeRateCompany",
            masterCurrencyCompany?.Company is { } company ? (string) company : string.Empty);
        SetUserParameterValue("PivotCurrency", masterCurrency);
        SetUserParameterValue("ReportingCurrency", masterCurrency);
    }

    private void SetUserParameterValue(string name, string value)
    {
        // The parameter is created if it is absent and then overwritten, so each run replaces the
        // earlier value.
        _parameterInitializer.GetOrCreateUserParameter(_dataSource, new ParameterName(name), StringDataType.Max)
            .Value = value;
    }
}
