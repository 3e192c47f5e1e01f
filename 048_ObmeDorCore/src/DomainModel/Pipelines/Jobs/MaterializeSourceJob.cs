/*
 * Base for jobs that copy a pipeline's source data. Subclasses supply the loading step, the logger
 * setup and a visitor hook, while this class times and logs the step. An exception that implements
 * IExceptionToFailureContext is caught, logged as a warning, stored in Exception (which makes
 * IsInError true) and turned into the failure reason tagged with OriginOfFailure.Source. Any other
 * exception propagates. Whether a failure lets the run continue follows the pipeline's error mode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public abstract class MaterializeSourceJob : PipelineJob, IMaterializeSourceJob
    {
        private ITaskFailureContext? _failureReason;

        protected abstract ILogger GetConfiguredLogger(ILogger logger);

        public abstract T Accept<T>(IMaterializeSourceJobVisitor<T> visitor);

        protected MaterializeSourceJob(IPipeline pipeline) : base(pipeline)
        {
        }

        /// <summary>
        /// Only PipelineErrorMode.Continue maps to Continue. Every other mode makes the job fail.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => Pipeline.ErrorConfiguration.ErrorMode == PipelineErrorMode.Continue ? JobErrorBehavior.Continue : JobErrorBehavior.Fail;

        public Exception? Exception { get; private set; }
        public override IEnumerable<ITaskFailureContext> FailureReasons => _failureReason.ToEnumerableOrEmpty();
        protected override bool IsInError => Exception != null;

        protected override async Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
        {
            // The configured logger replaces the one passed in for the rest of the method,
            // including the failure warning.
            logger = GetConfiguredLogger(logger);

            logger.Debug("Migrating source data for Pipeline {PipelineName:l}", Pipeline.Name.Display);
            var watch = Stopwatch.StartNew();
            try
            {
                await MaterializeLoaderSource(logger, cancellationToken).ConfigureAwait(false);

                // The watch is stopped and reported only on success. On a handled failure the
                // elapsed time is not logged.
                watch.Stop();
                logger.Debug("Migrated source data from source for Pipeline {PipelineName:l} in {ElapsedTime}", Pipeline.Name.Display, watch.Elapsed);
            }
            catch (Exception ex) when (ex is IExceptionToFailureContext exceptionToFailureContext)
            {
                LogFailure(logger, ex);
                _failureReason = exceptionToFailureContext.GetContext(Pipeline, OriginOfFailure.Source);
            }
        }

        protected abstract Task MaterializeLoaderSource(ILogger logger, CancellationToken cancellationToken);

        private void LogFailure(ILogger logger, Exception ex)
        {
            logger.Warning(ex, "An error occurred whilst processing the staging table");
            Exception = ex;
        }
    }
}
