/*
 * Applies column input-schema changes to a step and then updates its SQL statement. The SQL update
 * is compared against a snapshot from before those changes. A snapshot passed in is reused only
 * when it belongs to the same step.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

public class UpdateInputSchemaAndSqlStatementStepUpdater
{
    private readonly IStepSnapshotter _stepSnapshotter;
    private readonly UpdateInputSchemaStepUpdater _updateInputSchemaStepUpdater;
    private readonly UpdateSqlStatementStepUpdater _updateSqlStatementStepUpdater;

    public UpdateInputSchemaAndSqlStatementStepUpdater(
        IStepSnapshotter stepSnapshotter,
        UpdateInputSchemaStepUpdater updateInputSchemaStepUpdater,
        UpdateSqlStatementStepUpdater updateSqlStatementStepUpdater)
    {
        _stepSnapshotter = stepSnapshotter;
        _updateInputSchemaStepUpdater = updateInputSchemaStepUpdater;
        _updateSqlStatementStepUpdater = updateSqlStatementStepUpdater;
    }

    public void Update(
        IStep currentStep, 
        IPipelineTableSchema previousStepSchema,
        IReadOnlyList<ColumnId> columnIds,
        StepSnapshot stepSnapshot) 
    {
        // When the ids differ, a fresh snapshot is taken here, before any schema change, so it
        // records the step's state before this update.
        var initialStepSnapshot = currentStep.Id == stepSnapshot.Id 
            ? stepSnapshot 
            : _stepSnapshotter.TakeSnapshot(currentStep);
        
        // Input schemas are refreshed column by column against the previous step's schema.
        foreach (var columnId in columnIds)
        {
            _updateInputSchemaStepUpdater.Update(currentStep, previousStepSchema, columnId);
        }

        // Runs once with all columns together, after every input-schema update, and is given the
        // earlier snapshot.
        _updateSqlStatementStepUpdater.Update(
            currentStep,
            columnIds,
            initialStepSnapshot);
    }
}
