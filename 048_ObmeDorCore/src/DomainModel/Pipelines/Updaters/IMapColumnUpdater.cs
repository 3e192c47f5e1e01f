/*
 * Declares mapping one column id to another at a step given by Guid, and resetting that mapping
 * from the source column id alone.
 */
using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IMapColumnUpdater
{
    void MapColumn(IPipeline pipeline, Guid stepId, ColumnId fromColumnId, ColumnId toColumnId);
    void ResetMapping(IPipeline pipeline, Guid stepId, ColumnId fromColumnId);
}
