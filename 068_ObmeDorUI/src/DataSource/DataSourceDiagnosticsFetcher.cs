/*
 * Fetches diagnostics for a configured data source from its data source process and turns them
 * into core Diagnostic objects. The settings are converted to their serialization model and sent
 * through the diagnostics client. Each returned DTO is converted back and then rewrapped from its
 * Key and Value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.Threading.Tasks;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.Source;
using System.Linq;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceDiagnosticsFetcher) })]
    public class DataSourceDiagnosticsFetcher : IDataSourceDiagnosticsFetcher
    {
        private readonly IHasDiagnosticsClient _dataSourceClient;
        private readonly IDiagnosticConverter _diagnosticConverter;
        private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

        public DataSourceDiagnosticsFetcher(
            IHasDiagnosticsClient dataSourceClient,
            IDiagnosticConverter diagnosticConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _dataSourceClient = dataSourceClient;
            _diagnosticConverter = diagnosticConverter;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        public async Task<IReadOnlyList<Core.Source.Diagnostic>> FetchDiagnostics(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // The client takes the DTO form of the settings, so they are converted before the
            // call.
            var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            // The inner Select maps the awaited list through the diagnostic converter, and each
            // converted item becomes a new Core.Source.Diagnostic built from its Key and Value.
            // Order is kept, so three DTOs give a three-item list in the same order. The 60-minute
            // value goes in as the proxy timeout, separately from cancellationToken.
            return (await _dataSourceClient.GetDiagnostics(
                dataSource,
                dataSourceSettingsDto,
                TimeSpan.FromMinutes(60),
                cancellationToken)
            .Select(diagnostics => diagnostics.Select(_diagnosticConverter.FromSerializationModel))
            .ConfigureAwait(false))
            .Select(d => new Core.Source.Diagnostic(d.Key, d.Value))
            .ToList();
        }
    }
}
