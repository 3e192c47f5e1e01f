/*
 * Declares enabling and disabling a pipeline's measure group.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IPipelineMeasureGroupUpdater
{
    void EnableMeasureGroup(IPipeline pipeline);

    void DisableMeasureGroup(IPipeline pipeline);
}
