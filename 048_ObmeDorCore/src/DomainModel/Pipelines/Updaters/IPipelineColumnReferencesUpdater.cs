/*
 * Declares a single update over a pipeline's column references.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IPipelineColumnReferencesUpdater
{
    void Update(IPipeline pipeline);
}
