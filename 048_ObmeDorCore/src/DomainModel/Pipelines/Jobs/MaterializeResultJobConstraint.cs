using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    /// <summary>
    /// Caps how many materialize-result jobs of one process run at once, at the run's
    /// MaxParallelMaterializeResult (written from ProcessWarehouseJob, its caller).
    /// </summary>
    public class MaterializeResultJobConstraint : JobConstraint
    {
        private readonly ProcessOptions processOptions;

        public MaterializeResultJobConstraint(ProcessOptions processOptions)
        {
            this.processOptions = processOptions;
        }

        protected override int MaxAllowed => processOptions.MaxParallelMaterializeResult;
    }
}
