/*
 * Reads the cube settings of the named CubeXpress database as a job step, using the injected
 * settings provider and the data source resource's Data. The result is exposed through
 * CubeSettingsInformation for later jobs, such as the pipeline import job that filters its tables.
 * The same error pattern as the cube model load applies: exceptions that AlwaysThrow flags
 * propagate, others are logged and stored in Exception so IsInError reports the failure.
 */
using ObmeDor.Core.Jobs;
using System;
using System.Linq;
using System.Threading;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.MigrationAssistant;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public class LoadCubeSettingsJob : Job
    {
        private readonly DataSourceResource _dataSource;
        private readonly IAmoServerConnectionProvider _amoConnectionProvider;
        private readonly string _databaseName;
        private readonly CubeSettingsInformationProvider _cubeSettingsInformationProvider;

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        [CanBeNull]
        public Exception? Exception { get; private set; }

        protected override bool IsInError => Exception != null;

        public LoadCubeSettingsJob(
            DataSourceResource dataSource,
            IAmoServerConnectionProvider amoConnectionProvider,
            string databaseName,
            CubeSettingsInformationProvider cubeSettingsInformationProvider)
        {
            _dataSource = dataSource;
            _amoConnectionProvider = amoConnectionProvider;
            _databaseName = databaseName;
            _cubeSettingsInformationProvider = cubeSettingsInformationProvider;
        }

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                // The provider comes from the constructor rather than being created here, so the
                // caller controls which instance does the loading.
                _cubeSettingsInformation = _cubeSettingsInformationProvider.LoadCubeSettingsInformation(_amoConnectionProvider, _databaseName, _dataSource.Data);
            }
            catch (Exception exception)
            {
                // Only exceptions that AlwaysThrow accepts escape the job. All others are recorded
                // below, and the job is not stopped.
                if (exception.AlwaysThrow())
                {
                    throw;
                }
                
                logger.Warning(exception, "An error occurred whilst cube settings from the CubeXpress cube: {Cube}", _databaseName);
                Exception = exception;
            }
        }

        /// <summary>
        /// This field stays null after a recorded failure or before PerformAction runs, so readers
        /// of CubeSettingsInformation need to check for null or check IsInError first.
        /// </summary>
        private CubeSettingsInformation? _cubeSettingsInformation;

        public CubeSettingsInformation? CubeSettingsInformation => _cubeSettingsInformation;
    }
}
