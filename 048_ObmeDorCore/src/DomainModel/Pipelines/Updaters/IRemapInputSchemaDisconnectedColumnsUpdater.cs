/*
 * Declares remapping disconnected columns across a whole pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemapInputSchemaDisconnectedColumnsUpdater
{
    void RemapDisconnectedColumns(IPipeline pipeline);
}
