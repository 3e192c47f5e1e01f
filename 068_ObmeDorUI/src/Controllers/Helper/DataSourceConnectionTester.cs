/*
 * Runs a connection test for a configured data source and turns the outcome into a composite
 * result of keyed success, warning or failure entries. When a feature switch is on and the data
 * source's gateway is found and reported offline, the test fails at once without contacting the
 * proxy. Otherwise the settings are converted to their transfer form and tested through the
 * connection client with a sixty-minute proxy timeout. The answer is converted back and flattened
 * by a private visitor that logs each entry. Expected data source errors become a single failed
 * entry; any other exception is logged and rethrown.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using Serilog;
    using Pelvazo.Async;
    using ObmeDor.Core.Actions;
    using ObmeDor.Core.DataSources;
    using ObmeDor.Core.DataGateways;
    using ObmeDor.Core.Exceptions;
    using ObmeDor.Core.Source;
    using ObmeDor.DataSource.TestConnection;
    using ObmeDor.UI.DataGateways;
    using ObmeDor.ModelUpdating;
    using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
    using CompositeTestConnectionResult = ObmeDor.Core.Source.CompositeTestConnectionResult;
    using DataSourceCompositeTestConnectionResult = ObmeDor.DataSource.TestConnection.CompositeTestConnectionResult;
    using DataSourceTestConnectionResult = ObmeDor.DataSource.TestConnection.TestConnectionResult;
    using DataSourceText = ObmeDor.UI.Localization.DataSourceText;
    using TestConnectionResult = ObmeDor.Core.Source.TestConnectionResult;

    /// <summary>
    /// Autofac creates one instance per lifetime scope.
    /// </summary>
    [InstancePerLifetimeScope]
    public class DataSourceConnectionTester : IDataSourceConnectionTester
    {
        private readonly IDataGatewayRepository gateways;
        private readonly GarmeFen.Core.Security.IOrganization organization;
        private readonly IDataSourceConnectionClient dataSourceClient;
        private readonly ModelUpdating.IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private readonly IDataGatewayStatusRefresher gatewayRefresher;
        private readonly ILogger logger;
        private readonly ITestConnectionResultConverter testConnectionResultConverter;

        public DataSourceConnectionTester(
            IDataGatewayRepository gateways,
            IDataGatewayStatusRefresher gatewayRefresher,
            GarmeFen.Core.Security.IOrganization organization,
            IDataSourceConnectionClient dataSourceClient,
            ITestConnectionResultConverter testConnectionResultConverter,
            ModelUpdating.IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            ILogger logger)
        {
            this.gateways = gateways;
            this.gatewayRefresher = gatewayRefresher;
            this.organization = organization;
            this.dataSourceClient = dataSourceClient;
            this.testConnectionResultConverter = testConnectionResultConverter;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.logger = logger;
        }

        public async Task<CompositeTestConnectionResult> TestConnectionStatus(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            try
            {
                // The offline check runs only while the switch is enabled. With it off, the
                // gateway status is not refreshed here and the test is always sent.
                if (ModellerSwitch.SkipDataSourceConnectionTestForOfflineGateways.Enabled
                    && await dataSource.DataGatewayId.AnyAsync(this.IsDataGatewayOffline, cancellationToken).ConfigureAwait(false))
                {
                    // Returns a single failed entry with an empty key, carrying the localized
                    // offline message.
                    return CreateError(DataSourceText.DataSource_DataGatewayOfflineMessage);
                }

                var dataSourceSettingsDto = this.dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);

                var result = await this.dataSourceClient.TestConnection(
                    dataSource,
                    dataSourceSettingsDto,
                    TimeSpan.FromMinutes(60),
                    cancellationToken).ConfigureAwait(false);
                
                var dto = this.testConnectionResultConverter.FromSerializationModel(result);
                // The visitor picks its overload by result kind. A plain result becomes one entry
                // with an empty key; a composite one becomes one entry per key.
                return dto.Accept(new TestConnectionResultConverter(this.logger, dataSource));
            }
            catch (DataSourceException error)
            {
                // Expected data source failures are logged at Information, not Error, and are
                // reported to the caller as a failed result instead of an exception.
                this.logger.Information(error, "Test Connection for {DataSourceName} failed: {Message}", dataSource.Name, error.Message);
                return CreateError(error.Message);
            }
            catch (Exception error)
            {
                // Any other exception is logged at Error and rethrown with a bare throw, which
                // keeps its original stack trace.
                this.logger.Error(error, "Test Connection for {DataSourceName} failed with an unexpected error", dataSource.Name);
                throw;
            }
        }

        private async ValueTask<bool> IsDataGatewayOffline(DataGatewayId gatewayId, CancellationToken cancellationToken)
        {
            // Looks up the gateway within the current organization. An unknown id yields false, so
            // a missing gateway does not block the test.
            var gateway = this.gateways.Get(gatewayId, this.organization.Id, cancellationToken);
            // Offline means the status refresh returned false. For example, a found gateway whose
            // refresh reports false makes this true, and the test returns the offline error.
            return gateway is not null
                && !await this.gatewayRefresher.RefreshGatewayStatus(gateway, this.organization.Id, cancellationToken).ConfigureAwait(false);
        }

        private static CompositeTestConnectionResult CreateError(string message)
        {
            // Uses ActionResultType.Failed with an empty key, the same shape a single unkeyed
            // failure from the visitor would have.
            return new CompositeTestConnectionResult(new[] { new TestConnectionResult(ActionResultType.Failed, string.Empty, message) });
        }

        /// <summary>
        /// Visitor that turns the data source's single or composite test result into the core
        /// composite result, logging each entry against the data source's name.
        /// </summary>
        private class TestConnectionResultConverter : ITestConnectionResultVisitor<CompositeTestConnectionResult>
        {
            private readonly ILogger logger;
            private readonly IConfiguredDataSource dataSource;

            public TestConnectionResultConverter(
                ILogger logger,
                IConfiguredDataSource dataSource)
            {
                this.logger = logger;
                this.dataSource = dataSource;
            }

            public CompositeTestConnectionResult Visit(DataSourceTestConnectionResult result)
            {
                return new CompositeTestConnectionResult(new[] { this.LogAndConvertToActionResult(result, string.Empty) });
            }

            public CompositeTestConnectionResult Visit(DataSourceCompositeTestConnectionResult result)
            {
                // The keys of the composite's pairs become the entry keys, and the entries keep
                // the order of Results.
                return new CompositeTestConnectionResult(result.Results.Select(p => this.LogAndConvertToActionResult(p.Value, p.Key)));
            }

            private TestConnectionResult LogAndConvertToActionResult(DataSourceTestConnectionResult testConnectionResult, string key)
            {
                // Warning is logged at Information and Success at Debug. Every other result type,
                // not only explicit failures, is logged and returned as Failed. The message is
                // carried through in all three cases.
                switch (testConnectionResult.ResultType)
                {
                    case TestConnectionResultType.Warning:
                        this.logger.Information(
                            "Test Connection for {DataSourceName} with key {ConnectionKey} succeded with warnings: {Message}",
                            this.dataSource.Name,
                            key,
                            testConnectionResult.Message);
                        return new TestConnectionResult(ActionResultType.Warning, key, testConnectionResult.Message);

                    case TestConnectionResultType.Success:
                        this.logger.Debug(
                            "Test Connection for {DataSourceName} with key {ConnectionKey} was successful",
                            this.dataSource.Name,
                            key);
                        return new TestConnectionResult(ActionResultType.Success, key, testConnectionResult.Message);

                    default:
                        this.logger.Information(
                            "Test Connection for {DataSourceName} with key {ConnectionKey} failed: {Message}",
                            this.dataSource.Name,
                            key,
                            testConnectionResult.Message);
                        return new TestConnectionResult(ActionResultType.Failed, key, testConnectionResult.Message);
                }
            }
        }
    }
}
