/*
 * Tests the connection of the configured data source as an async command inside a validation run,
 * and on success refreshes the state stored on the data source. The steps run in order: the
 * connection is tested, the read-only flag is recorded, the global cache for the data source is
 * invalidated and the latest metadata is fetched. Diagnostics are fetched and stored only when
 * that metadata reports any.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class TestConnectionCommand : IAsyncCommand
    {
        private readonly IDataSourceResource dataSourceResource;
        private readonly IValidationRunner validationRunner;
        private readonly IUpdatesDataSourceConnectionStatus updatesDataSourceConnectionStatus;
        private readonly ICacheInvalidator cacheInvalidator;
        private readonly IConfiguredDataSource dataSource;
        private readonly ILatestDataSourceMetadataProvider metadataProvider;
        private readonly IDataSourceDiagnosticsFetcher dataSourceDiagnosticsFetcher;
        /// <summary>
        /// Decides from the data source resource's properties whether solution editing is disabled,
        /// and that answer is stored as the read-only flag.
        /// </summary>
        private readonly Controllers.SolutionUpgrade.IReadOnlySolutionAccess readOnlySolutionAccess;

        public TestConnectionCommand(IDataSourceResource dataSourceResource, IValidationRunner validationRunner,
            IUpdatesDataSourceConnectionStatus updatesDataSourceConnectionStatus, ICacheInvalidator cacheInvalidator,
            IConfiguredDataSource dataSource, ILatestDataSourceMetadataProvider metadataProvider,
            IDataSourceDiagnosticsFetcher dataSourceDiagnosticsFetcher, Controllers.SolutionUpgrade.IReadOnlySolutionAccess readOnlySolutionAccess)
        {
            this.dataSourceResource = dataSourceResource;
            this.validationRunner = validationRunner;
            this.updatesDataSourceConnectionStatus = updatesDataSourceConnectionStatus;
            this.cacheInvalidator = cacheInvalidator;
            this.dataSource = dataSource;
            this.metadataProvider = metadataProvider;
            this.dataSourceDiagnosticsFetcher = dataSourceDiagnosticsFetcher;
            this.readOnlySolutionAccess = readOnlySolutionAccess;
        }

        public Task Execute()
        {
            // The async lambda is awaited through RunAndValidateAsync, so validation covers the
            // whole sequence, including the awaited calls.
            return validationRunner.RunAndValidateAsync(async () =>
            {
                // When the test fails, the method returns before any state is touched, so the
                // read-only flag, the cache and the diagnostics keep their previous values.
                if (!await updatesDataSourceConnectionStatus.TestConnection(dataSource, CancellationToken.None))
                {
                    return;
                }
                // This is recorded only after a successful connection, so it reflects the
                // connection that was just made.
                dataSource.LastConnectionWasInReadOnlyMode = readOnlySolutionAccess.SolutionEditingIsDisabled(dataSourceResource.Properties);
                // The cache is invalidated before the metadata request that follows, and only
                // after the connection test succeeded.
                cacheInvalidator.InvalidateGlobal(dataSource);
                try
                {
                    var metadata = await metadataProvider.GetMetadataAsync(dataSource.PackageId, CancellationToken.None);
                    // With no diagnostics in the metadata, the method returns and
                    // LastKnownDiagnostics keeps its previous value.
                    if (metadata.Diagnostics.None())
                    {
                        return;
                    }
                    // Diagnostics are fetched separately from the data source and replace the
                    // stored ones.
                    dataSource.LastKnownDiagnostics = await dataSourceDiagnosticsFetcher.FetchDiagnostics(dataSource, CancellationToken.None);

                }
                catch (Exception)
                {
                }

            });
        }
    }
}
