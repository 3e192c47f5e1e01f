/*
 * Converts the data source's settings to their serialization model and hands them, with the source
 * and a 60-minute proxy timeout, to the client. It then maps the returned DTO to
 * MasterCurrencyCompany with the converter. It is registered once per lifetime scope under its
 * interface, so callers in one scope share an instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.CurrencyConversion
{
    /// <summary>
    /// Asks the data-source process for the master currency company with the data source's settings.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAx5MasterCurrencyCompanyProvider) })]
    public class DynamicsAx5MasterCurrencyCompanyProvider : IDynamicsAx5MasterCurrencyCompanyProvider
    {
        private readonly IDynamicsAx5MasterCurrencyCompanyClient _client;
        private readonly IDynamicsAx5MasterCurrencyCompanyConverter _converter;
        private readonly IDataSourceSettingsCollectionConverter _settingsConverter;

        public DynamicsAx5MasterCurrencyCompanyProvider(IDynamicsAx5MasterCurrencyCompanyClient client,
            IDynamicsAx5MasterCurrencyCompanyConverter converter, IDataSourceSettingsCollectionConverter settingsConverter)
        {
            _client = client;
            _converter = converter;
            _settingsConverter = settingsConverter;
        }

        public async Task<MasterCurrencyCompany> GetMasterCurrencyCompany(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var dto = await _client.GetMasterCurrencyCompany(dataSource, _settingsConverter.ToSerializationModel(dataSource.Settings),
                TimeSpan.FromMinutes(60), cancellationToken).ConfigureAwait(false);
            // A null DTO yields null without calling the converter, so callers must expect no
            // master currency company.
            return dto == null ? null : _converter.FromSerializationModel(dto);
        }
    }
}
