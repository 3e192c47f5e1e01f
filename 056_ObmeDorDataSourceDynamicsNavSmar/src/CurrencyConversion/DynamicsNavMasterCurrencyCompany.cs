// Written from the interface's caller and the host's IDynamicsNavMasterCurrencyCompanyProxy (038): asked of the
// data-source process with the data source's settings, as the AX 5 connector's master currency company is.
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsNav.Api.Capabilities;

namespace ObmeDor.DataSource.DynamicsNav.Smart.CurrencyConversion
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsNavMasterCurrencyCompany) })]
    public class DynamicsNavMasterCurrencyCompany : IDynamicsNavMasterCurrencyCompany
    {
        private readonly IDataSourceClient _client;
        private readonly IDataSourceSettingsCollectionConverter _settingsConverter;

        public DynamicsNavMasterCurrencyCompany(IDataSourceClient client, IDataSourceSettingsCollectionConverter settingsConverter)
        {
            _client = client;
            _settingsConverter = settingsConverter;
        }

        public Task<string> Get(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var settings = _settingsConverter.ToSerializationModel(dataSource.Settings);
            return _client.Get<string, IDynamicsNavMasterCurrencyCompanyProxy>(dataSource,
                (proxy, ct) => proxy.GetMasterCurrencyCompany(settings, ct), TimeSpan.FromMinutes(60), cancellationToken);
        }
    }
}
