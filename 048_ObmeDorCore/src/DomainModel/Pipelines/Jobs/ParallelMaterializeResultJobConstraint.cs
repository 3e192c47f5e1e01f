/*
 * Concurrency constraint for materialize-result jobs whose allowed maximum is read from
 * ModelProcessOptions.MaxParallelMaterializeResult each time MaxAllowed is asked, so it follows
 * the options object it was given.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ParallelMaterializeResultJobConstraint : JobConstraint
    {
        private ModelProcessOptions modelProcessOptions;

        public ParallelMaterializeResultJobConstraint(ModelProcessOptions modelProcessOptions)
        {
            this.modelProcessOptions = modelProcessOptions;
        }

        protected override int MaxAllowed => modelProcessOptions.MaxParallelMaterializeResult;
    }
}
