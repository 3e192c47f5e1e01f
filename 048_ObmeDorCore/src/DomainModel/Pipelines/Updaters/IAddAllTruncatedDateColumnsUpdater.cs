/*
 * Declares a void operation over a pipeline and a step, so its effect shows only as state changes.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddAllTruncatedDateColumnsUpdater
{
    void AddAllTruncatedDateColumns(IPipeline pipeline, IStep step);
}
