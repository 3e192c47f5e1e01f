/*
 * Declares refreshing column names across a whole pipeline or from a step given by Guid, each in a
 * single-id form and a list form. Unlike the display-and-database cascade, no StepSnapshot is
 * passed.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IChangeColumnNameUpdater
{
    void UpdateColumnNameInPipeline(IPipeline pipeline, ColumnId columnId);

    void UpdateColumnNamesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds);

    void UpdateColumnNameFromStep(IPipeline pipeline, Guid stepId, ColumnId columnId);

    void UpdateColumnNamesFromStep(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds);
}
