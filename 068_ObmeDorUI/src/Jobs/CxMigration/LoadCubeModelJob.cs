/*
 * Loads cube model information for the named CubeXpress database as a job step, using the given
 * server connection provider and locale id. The result is exposed afterwards through
 * CubeModelInformation for later jobs. A failure either propagates or is stored in Exception,
 * which marks the job as in error while CubeModelInformation stays null.
 */
using ObmeDor.Core.Jobs;
using System;
using System.Threading;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.MigrationAssistant;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public class LoadCubeModelJob : Job
    {
        private readonly IAmoServerConnectionProvider _amoConnectionProvider;
        private readonly string _databaseName;
        private readonly int _lcid;
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        private CubeModelInformation? _cubeModelInformation;

        [CanBeNull]
        public Exception? Exception { get; private set; }
        protected override bool IsInError => Exception != null;

        public LoadCubeModelJob(IAmoServerConnectionProvider amoConnectionProvider, string databaseName, int lcid)
        {
            _amoConnectionProvider = amoConnectionProvider;
            _databaseName = databaseName;
            _lcid = lcid;
        }

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                var provider = new CubeModelInformationProvider();
                _cubeModelInformation = provider.LoadCubeModelInformation(_amoConnectionProvider, _databaseName, _lcid);
            }
            catch (Exception exception)
            {
                // Exceptions for which AlwaysThrow is true are rethrown with throw;, which keeps
                // the original stack trace, and the catch handling below is skipped.
                if (exception.AlwaysThrow())
                {
                    throw;
                }
                
                logger.Warning(exception, "An error occurred whilst loading the CubeXpress cube: {Cube}", _databaseName);
                // Storing the exception makes IsInError true, and the job's error behavior of Fail
                // then applies. Readers of CubeModelInformation must therefore be ready for null.
                Exception = exception;
            }
        }

        public CubeModelInformation? CubeModelInformation => _cubeModelInformation;
    }
}
