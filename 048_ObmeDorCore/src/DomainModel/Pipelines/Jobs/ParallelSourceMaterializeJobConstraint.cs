/*
 * Concurrency constraint for source materialization whose maximum is read from
 * ModelProcessOptions.MaxParallelMaterializeSource on each access to MaxAllowed, so it follows the
 * options object passed in.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ParallelSourceMaterializeJobConstraint : JobConstraint
    {
        private ModelProcessOptions modelProcessOptions;

        public ParallelSourceMaterializeJobConstraint(ModelProcessOptions modelProcessOptions)
        {
            this.modelProcessOptions = modelProcessOptions;
        }

        protected override int MaxAllowed => modelProcessOptions.MaxParallelMaterializeSource;
    }
}
