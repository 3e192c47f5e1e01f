/*
 * Declares cascading column name changes through a pipeline, with separate methods for display
 * names and for database names. Each kind has a whole-pipeline form and a form that starts from a
 * step given by Guid. All four take the affected column ids and a StepSnapshot.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IChangeColumnDisplayAndDatabaseNameUpdater
{
    void CascadeColumnNameChangesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds, StepSnapshot stepSnapshot);

    void CascadeColumnDatabaseNameChangesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds, StepSnapshot stepSnapshot);

    void CascadeColumnNameChanges(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds, StepSnapshot stepSnapshot);

    void CascadeColumnDatabaseNameChanges(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds, StepSnapshot stepSnapshot);
}
