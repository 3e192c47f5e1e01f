using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    /// <summary>
    /// Caps how many source materializations of one process run at once, across all data sources,
    /// at the run's MaxParallelMaterializeSource (written from ProcessWarehouseJob, its caller).
    /// </summary>
    public class MaterializeAllSourcesJobConstraint : JobConstraint
    {
        private readonly ProcessOptions processOptions;

        public MaterializeAllSourcesJobConstraint(ProcessOptions processOptions)
        {
            this.processOptions = processOptions;
        }

        protected override int MaxAllowed => processOptions.MaxParallelMaterializeSource;
    }
}
