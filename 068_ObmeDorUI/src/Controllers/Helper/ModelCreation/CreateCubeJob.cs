/*
 * Creates the cube database for a model by opening a command executor for it and calling
 * CreateDatabase. Most failures are kept in Exception rather than thrown, so IsInError can report
 * them.
 */
using System;
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using ObmeDor.CubeClient;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

using SerilogLogger = Serilog.ILogger;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class CreateCubeJob : Job
    {
        private readonly ICubeConnectionProvider _cubeConnectionProvider;
        private readonly IReadOnlyDatabaseOwner _model;

        public CreateCubeJob(ICubeConnectionProvider cubeConnectionProvider, IReadOnlyDatabaseOwner model)
        {
            _cubeConnectionProvider = cubeConnectionProvider;
            _model = model;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

        protected override void PerformAction(SerilogLogger logger, CancellationToken cancellationToken)
        {
            try
            {
                // The using block disposes the executor before the catch block runs, whether
                // CreateDatabase succeeds or throws.
                using (var cubeClient = _cubeConnectionProvider.CreateCommandExecutor(_model))
                {
                    cubeClient.CreateDatabase();
                }
            }
            catch (Exception ex)
            {
                // Exceptions for which AlwaysThrow is true are rethrown with a bare throw, which
                // keeps their stack trace, and they are not logged here; all others are logged as
                // warnings with the model's database name and stored.
                if (ex.AlwaysThrow())
                    throw;

                logger.Warning(ex, "An error occurred whilst creating the cube for model: {Model}",
                    _model.DatabaseName);

                Exception = ex;
            }
        }

        [CanBeNull]
        public Exception Exception { get; private set; }

        protected override bool IsInError => Exception != null;
    }
}
