/*
 * Background job that deploys the model's history-pipeline reporting calculations to the cube
 * under a fixed script id. The calculations are read and deployed without any per-calculation
 * validation, and the whole step runs inside a thread web context. A cube server that does not
 * support deployment is logged as a warning with a knowledge-base link and recorded, which makes
 * the job report an error. Any other exception propagates.
 */
using System.Diagnostics;
using System.Linq;

using Autofac.AttributeExtensions;

using Serilog;

using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.Cube;
using ObmeDor.Core.Jobs;
using Pelvazo.Query;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    [InstancePerDependency]
    public class SyncSystemReportingCalculationsJob
        : ObmeDor.Core.DomainModel.Processing.Jobs.Job,
          ISyncSystemReportingCalculationsJob,
          IJob
    {
        private ICanDeployReportingCalculations canDeployReportingCalculations;
        private IAvailableReportingCalculations availableReportingCalculations;
        private IThreadWebContext webContext;

        public SyncSystemReportingCalculationsJob(
            ICanDeployReportingCalculations canDeployReportingCalculations,
            IAvailableReportingCalculations availableReportingCalculations,
            IThreadWebContext webContext)
        {
            this.canDeployReportingCalculations = canDeployReportingCalculations;
            this.availableReportingCalculations = availableReportingCalculations;
            this.webContext = webContext;
        }
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                logger.Debug("Deploying reporting calculations for History pipeline");

                DeployHistoryPipelineCalculations();

                logger.Debug("Deployed reporting calculations for History pipeline in {ElapsedTime}", stopwatch.Elapsed);
            }
            catch (DeployToCubeNotSupportedException ex)
            {
                logger.Warning(
                    ex,
                    "Deploy reporting calculations not supported for this cube server. {KbArticle}",
                    GarmeFen.Core.HelpUrlGenerator.KnowledgeBase(ex.KbId));

                // Keeping the exception here is the only way IsInError becomes true for this job.
                NotSupportedException = ex;
            }
        }

        private void DeployHistoryPipelineCalculations()
        {
            // The context spans both the read and the deploy, and ToList materializes the
            // calculations before they are handed to the deployer.
            using(this.webContext.Context())
            {
                var historyCalculations = this.availableReportingCalculations
                    .GetHistoryPipelineCalculations()
                    .ToList();

                // The fixed id keeps these calculations under their own script, separate from the
                // empty id used when callers pass no id.
                this.canDeployReportingCalculations.DeployCalculationsToCube(historyCalculations, "HistoryCalculations");
            }
        }

        public DeployToCubeNotSupportedException NotSupportedException { get; private set; }

        protected override bool IsInError => NotSupportedException != null;
    }
}
