/*
 * Propagates column name changes through a pipeline's steps so that each step's input schema and
 * SQL statement reflect the new names. Two entry points cascade over the whole pipeline with a
 * pipeline step iterator. The other two start from a given step: they update that step's SQL
 * statement alone, then cascade with an iterator created for that step id. The variants that also
 * cover display names run the database-name cascade first, then refresh pipeline column
 * references, then column translations, so both later passes run after every step has been
 * rewritten.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class ChangeColumnDisplayAndDatabaseNameUpdater : IChangeColumnDisplayAndDatabaseNameUpdater
    {
        private readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
        private readonly IColumnTranslationsUpdater columnTranslationsUpdater;
        private readonly UpdateInputSchemaAndSqlStatementStepUpdater updateInputSchemaAndSqlStatementStepUpdater;
        private readonly UpdateSqlStatementStepUpdater updateSqlStatementStepUpdater;

        public ChangeColumnDisplayAndDatabaseNameUpdater(IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
            IColumnTranslationsUpdater columnTranslationsUpdater,
            UpdateInputSchemaAndSqlStatementStepUpdater updateInputSchemaAndSqlStatementStepUpdater,
            UpdateSqlStatementStepUpdater updateSqlStatementStepUpdater)
        {
            this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
            this.columnTranslationsUpdater = columnTranslationsUpdater;
            this.updateInputSchemaAndSqlStatementStepUpdater = updateInputSchemaAndSqlStatementStepUpdater;
            this.updateSqlStatementStepUpdater = updateSqlStatementStepUpdater;
        }

        /// <summary>
        /// Order matters here: references and translations are refreshed only after the
        /// database-name cascade has finished.
        /// </summary>
        public void CascadeColumnNameChangesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds, StepCascaders.StepSnapshot stepSnapshot)
        {
            CascadeColumnDatabaseNameChangesInPipeline(pipeline, columnIds, stepSnapshot);
            pipelineColumnReferencesUpdater.Update(pipeline);
            columnTranslationsUpdater.Update(pipeline);
        }

        public void CascadeColumnDatabaseNameChangesInPipeline(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds, StepCascaders.StepSnapshot stepSnapshot)
        {
            // For each step it visits, the cascader supplies the step and the schema that comes
            // before it; the lambda captures the column ids and snapshot so that every step gets
            // the same change set.
            var stepCascader = new StepCascaders.StepCascader(new StepCascaders.Iterators.PipelineStepIterator(pipeline), (step, previousSchema) =>
            {
                updateInputSchemaAndSqlStatementStepUpdater.Update(step, previousSchema, columnIds, stepSnapshot);
            });
            stepCascader.Update();
        }

        /// <summary>
        /// Same sequence as CascadeColumnNameChangesInPipeline, but the cascade starts at the given
        /// step instead of covering the whole pipeline.
        /// </summary>
        public void CascadeColumnNameChanges(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds, StepCascaders.StepSnapshot stepSnapshot)
        {
            CascadeColumnDatabaseNameChanges(pipeline, stepId, columnIds, stepSnapshot);
            pipelineColumnReferencesUpdater.Update(pipeline);
            columnTranslationsUpdater.Update(pipeline);
        }

        public void CascadeColumnDatabaseNameChanges(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds, StepCascaders.StepSnapshot stepSnapshot)
        {
            // The named step gets only its SQL statement updated, with no previous schema; the
            // steps reached by the cascade get both their input schema and their SQL updated.
            var step = pipeline[stepId];
            updateSqlStatementStepUpdater.Update(step, columnIds, stepSnapshot);
            var stepCascader = new StepCascaders.StepCascader(new StepIteratorFactory(pipeline).CreateStepIterator(stepId), (nextStep, previousSchema) =>
            {
                updateInputSchemaAndSqlStatementStepUpdater.Update(nextStep, previousSchema, columnIds, stepSnapshot);
            });
            stepCascader.Update();
        }
    }
}
