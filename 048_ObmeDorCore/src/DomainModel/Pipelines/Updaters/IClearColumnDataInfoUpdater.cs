/*
 * Declares clearing stored data info for one column at a step given by Guid.
 */
using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IClearColumnDataInfoUpdater
{
    void ClearColumnDataInfo(IPipeline pipeline, ColumnId columnId, Guid stepId);
}
