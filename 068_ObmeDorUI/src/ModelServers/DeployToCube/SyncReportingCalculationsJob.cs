/*
 * Runs reporting calculation maintenance as an aggregate of child jobs. Depending on the model's
 * DeployCalculations flag, it either deploys or clears user calculations, then syncs system
 * calculations in both cases.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    /// <summary>
    /// Autofac creates a new instance for each resolution, so child jobs are not shared between
    /// runs.
    /// </summary>
    [InstancePerDependency]
    public class SyncReportingCalculationsJob : AggregateJob, ISyncReportingCalculationsJob
    {
        private IReadOnlyModel model;

        public SyncReportingCalculationsJob(IDeployUserReportingCalculationsJob deployUserReportingCalculationsJob, ISyncSystemReportingCalculationsJob syncSystemReportingCalculationsJob, IClearUserReportingCalculationsJob clearUserReportingCalculationsJob, IReadOnlyModel model)
        {
            this.model = model;
            this.SyncSystemReportingCalculationsJob = syncSystemReportingCalculationsJob;
            this.DeployUserReportingCalculationsJob = deployUserReportingCalculationsJob;
            this.ClearUserReportingCalculationsJob = clearUserReportingCalculationsJob;
        }

        /// <summary>
        /// Continue lets the remaining children run when an earlier one fails, so system
        /// calculations are still synced after a failed user deploy or clear.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior { get; } = JobErrorBehavior.Continue;

        public ISyncSystemReportingCalculationsJob SyncSystemReportingCalculationsJob { get; }
        public IDeployUserReportingCalculationsJob DeployUserReportingCalculationsJob { get; }
        public IClearUserReportingCalculationsJob ClearUserReportingCalculationsJob { get; }

        /// <summary>
        /// The flag is read from the model on every access, so it reflects the model state at the
        /// time Children is enumerated.
        /// </summary>
        public bool DeployCalculations => this.model.DeployCalculations.Value;

        /// <summary>
        /// Lazy iteration means the deploy-or-clear choice is made when the aggregate enumerates
        /// its children, not at construction. User calculations are handled before the system sync.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                if (this.DeployCalculations)
                {
                    yield return this.DeployUserReportingCalculationsJob;
                }
                else
                {
                    yield return this.ClearUserReportingCalculationsJob;
                }

                yield return this.SyncSystemReportingCalculationsJob;
            }
        }
    }
}
