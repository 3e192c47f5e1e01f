/*
 * Declares refreshing one union step within the pipeline that holds it.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IUnionStepRefresher
    {
        void RefreshUnion(IPipeline pipeline, IUnionStep step);
    }
}
