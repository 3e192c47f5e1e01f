/*
 * Fills in the exchange-rate user parameters of the configured data source for the package with
 * the NAV package id. InitializeParameters does nothing if the DisableNavParameterInitialization
 * switch is enabled. Otherwise it asks for the master currency company name and writes it, plus
 * three fixed values, into string parameters, creating any parameter the source lacks.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.CurrencyConversion;
using Pelvazo.Primitives;
using ANavPackages = ObmeDor.DataSource.DynamicsNav.Smart.DynamicsNavPackages;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceParameterInitializer) })]
    public class DynamicsNavDataSourceParameterInitializer : IDataSourceParameterInitializer
    {
        private IConfiguredDataSource _dataSource;
        private IDynamicsNavMasterCurrencyCompany _dynamicsNavMasterCurrencyCompany;

        public DynamicsNavDataSourceParameterInitializer(IConfiguredDataSource dataSource, IDynamicsNavMasterCurrencyCompany dynamicsNavMasterCurrencyCompany)
        {
            _dataSource = dataSource;
            _dynamicsNavMasterCurrencyCompany = dynamicsNavMasterCurrencyCompany;
        }

        public DataSourcePackageId AppliesTo { get => ANavPackages.NavPackageId; }
        
        public async Task InitializeParameters(CancellationToken cancellationToken)
        {
            if (ModellerCoreSwitch.DisableNavParameterInitialization.Enabled)
                return;

            // The company lookup is awaited before any parameter is touched, so a failure or
            // cancellation here leaves all four parameters unchanged.
            var companyName = await _dynamicsNavMasterCurrencyCompany.Get(_dataSource, cancellationToken).ConfigureAwait(false);

            SetUserParameterValue("ExchangeRateCompany", companyName);
            SetUserParameterValue("RateType", "Default");
            SetUserParameterValue("PivotCurrency", "USD");
            SetUserParameterValue("ReportingCurrency", "USD");
        }

        private void SetUserParameterValue(string name, string value)
        {
            GetOrCreateUserParameter(new ParameterName(name), StringDataType.Max).Value = value;
        }

        private UserParameter GetOrCreateUserParameter(ParameterName name, DataType dataType)
        {
            // Matching is by ParameterName equality. If several parameters share the name, only
            // the first is reused, and its data type is overwritten with the requested one.
            var existing = _dataSource.UserParameters.FirstOrDefault(p => p.Name == name);
            if (existing != null)
            {
                existing.DataType = dataType;
                return existing;
            }

            return AddUserParameter(name, dataType);
        }

        private UserParameter AddUserParameter(ParameterName name, DataType dataType)
        {
            // A new parameter gets a fresh ParameterId and is added to the data source before
            // being returned, so SetUserParameterValue sets its Value right after creation.
            var result = new UserParameter(ParameterId.New())
            {
                Name = name,
                DataType = dataType,
            };

            _dataSource.AddParameter(result);

            return result;
        }
    }
}
