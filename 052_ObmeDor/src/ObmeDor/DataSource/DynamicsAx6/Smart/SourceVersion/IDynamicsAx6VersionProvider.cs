// Written from its caller DynamicsAx6InitializeFinancialDimensionJobsFactory (which picks the RTM or R2/R3 dimension
// initializer by it) and the client and converter beside it: the AX 6 release of a data source, asked of the data
// source process.
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.SourceVersion
{
    public interface IDynamicsAx6VersionProvider
    {
        Task<DynamicsAx6Version> GetVersion(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }

    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAx6VersionProvider) })]
    public class DynamicsAx6VersionProvider : IDynamicsAx6VersionProvider
    {
        private readonly IDynamicsAx6VersionClient _client;
        private readonly IDynamicsAx6VersionConverter _converter;
        private readonly IDataSourceSettingsCollectionConverter _settingsConverter;

        public DynamicsAx6VersionProvider(IDynamicsAx6VersionClient client, IDynamicsAx6VersionConverter converter, IDataSourceSettingsCollectionConverter settingsConverter)
        {
            _client = client;
            _converter = converter;
            _settingsConverter = settingsConverter;
        }

        public async Task<DynamicsAx6Version> GetVersion(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var version = await _client.GetVersion(dataSource, _settingsConverter.ToSerializationModel(dataSource.Settings), TimeSpan.FromMinutes(60), cancellationToken)
                .ConfigureAwait(false);
            return _converter.FromSerializationModel(version);
        }
    }
}
