/*
 * Fetches a data source's currency information through its proxy and turns it into the domain
 * model. The data source settings are first serialized to the API form. The currency client then
 * sends them to the proxy, and the returned object goes to the converter. One instance exists per
 * lifetime scope, exposed as ICurrencyInformationProvider.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    [InstancePerLifetimeScope(As = new[] { typeof(ICurrencyInformationProvider) })]
    public class CurrencyInformationProvider : ICurrencyInformationProvider
    {
        private readonly IDynamicsAxCurrencyInformationClient currencyInformationClient;
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private readonly ICurrencyInformationConverter currencyInformationConverter;

        public CurrencyInformationProvider(IDynamicsAxCurrencyInformationClient client, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter, ICurrencyInformationConverter currencyInformationConverter)
        {
            currencyInformationClient = client;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.currencyInformationConverter = currencyInformationConverter;
        }

        public async Task<CurrencyInformation> GetCurrencyInformation(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // This must run before the client call, because the serialized settings are the
            // payload handed to the proxy.
            var dataSourceSettingsDto = dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            // A fixed 60-minute proxy timeout is passed alongside the caller's cancellation token.
            var serializationModel = await currencyInformationClient.GetCurrencyInformation(dataSource, dataSourceSettingsDto, TimeSpan.FromMinutes(60), cancellationToken).ConfigureAwait(false);
            return currencyInformationConverter.FromSerializationModel(serializationModel);
        }
    }
}
