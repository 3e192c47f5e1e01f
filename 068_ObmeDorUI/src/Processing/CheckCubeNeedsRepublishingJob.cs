/*
 * Runs a republish check only when the options ask to process the cube without publishing it, and
 * reports the outcome through NeedsRepublishing and Exception. IsInError combines the two, so
 * either a positive verdict or a failed check counts as an error.
 */
namespace ObmeDor.UI.Processing
{
    using Serilog;
    using System;
    using System.Threading;
    using ObmeDor.Core.Analytics;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;

    public class CheckCubeNeedsRepublishingJob : Job
    {
        private readonly ICubeNeedsRepublishingJudge _cubeNeedsRepublishingJudge;
        private readonly ProcessOptions _processOptions;
        private readonly IReadOnlyModel _model;

        public CheckCubeNeedsRepublishingJob(ICubeNeedsRepublishingJudge cubeNeedsRepublishingJudge, ProcessOptions processOptions, IReadOnlyModel model)
        {
            _cubeNeedsRepublishingJudge = cubeNeedsRepublishingJudge;
            _processOptions = processOptions;
            _model = model;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        public bool NeedsRepublishing { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>
        /// With ProcessCube true and PublishCube false the judge is called. With PublishCube true,
        /// or ProcessCube false, the method returns at once, both results keep their defaults and
        /// IsInError stays false.
        /// </summary>
        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            if (!ProcessingCubeWithoutPublish())
            {
                return;
            }

            try
            {
                if (_cubeNeedsRepublishingJudge.NeedsRepublishing(_model, retryOnTransientFailure: true, logger, cancellationToken))
                {
                    logger.Information("The cube needs to be republished, please republish model {Model}", _model.Name.Display);
                    NeedsRepublishing = true;
                }
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "An error occurred whilst checking whether the cube needs to be republished");
                Exception = ex;
            }
        }

        private bool ProcessingCubeWithoutPublish()
        {
            return _processOptions.ProcessCube && !_processOptions.PublishCube;
        }

        protected override bool IsInError => Exception != null || NeedsRepublishing;
    }
}
