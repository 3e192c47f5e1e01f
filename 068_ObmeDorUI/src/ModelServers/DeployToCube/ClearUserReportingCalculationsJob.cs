/*
 * Background job that deploys an empty list of reporting calculations to the cube through the
 * reporting-calculation deployer. A cube server that does not support deployment is logged as a
 * warning with a knowledge-base link. The exception is kept, which makes the job report itself as
 * in error instead of throwing.
 */
using System.Diagnostics;

using Autofac.AttributeExtensions;

using Serilog;

using ObmeDor.Core.Cube;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    [InstancePerDependency]
    public class ClearUserReportingCalculationsJob
        : ObmeDor.Core.DomainModel.Processing.Jobs.Job,
          IClearUserReportingCalculationsJob,
          IJob
    {
        private ICanDeployReportingCalculations canDeployReportingCalculations;

        public ClearUserReportingCalculationsJob(
            ICanDeployReportingCalculations canDeployReportingCalculations)
        {
            this.canDeployReportingCalculations = canDeployReportingCalculations;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                logger.Debug("Clearing reporting calculations");

                ClearCalculations();

                logger.Debug("Cleared reporting calculations in {ElapsedTime}", stopwatch.Elapsed);
            }
            catch (DeployToCubeNotSupportedException ex)
            {
                logger.Warning(
                    ex,
                    "Deploy reporting calculations not supported for this cube server. {KbArticle}",
                    GarmeFen.Core.HelpUrlGenerator.KnowledgeBase(ex.KbId));

                // Only this exception type is caught, and any other failure propagates out of
                // PerformAction. Storing the exception is the only thing that makes IsInError
                // true.
                NotSupportedException = ex;
            }
        }

        private void ClearCalculations()
        {
            // A new empty list is built on each run; nothing is read from the model or validated
            // here.
            this.canDeployReportingCalculations.DeployCalculationsToCube(new System.Collections.Generic.List<Pelvazo.Query.OlapResource>());
        }

        protected override bool IsInError => NotSupportedException != null;

        public DeployToCubeNotSupportedException NotSupportedException { get; private set; }
    }
}
