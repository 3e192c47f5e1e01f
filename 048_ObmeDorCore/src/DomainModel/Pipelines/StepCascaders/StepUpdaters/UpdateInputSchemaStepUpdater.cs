/*
 * Replaces one column in a step's input schema with a clone of the matching column from the
 * preceding step's schema. The column is matched by id. The SQL-step branch also marks its
 * hydrated statement state indeterminate, and the other branches only replace the column.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    [SingleInstance]
    public class UpdateInputSchemaStepUpdater
    {
        /// <summary>
        /// Works for a column whose definition changed upstream. It looks up the id in
        /// previousStepSchema and does nothing when that schema lacks the id.
        /// </summary>
        public void Update(IStep step, IPipelineTableSchema previousStepSchema, ColumnId columnId)
        {
            step.Switch(
                initialMapping => { ReplaceInputSchema(initialMapping, previousStepSchema, columnId); },
                initialPassThrough => { ReplaceInputSchema(initialPassThrough, previousStepSchema, columnId); },
                mapping => { ReplaceInputSchema(mapping, previousStepSchema, columnId); },
                sql =>
                {
                    // The hydrated statement state is marked indeterminate before the column is
                    // replaced, even when the replace step turns out to be a no-op.
                    sql.HydratedSqlStatementSettings.MarkStateAsIndeterminate();
                    ReplaceInputSchema(sql, previousStepSchema, columnId);
                },
                union => { ReplaceInputSchema(union, previousStepSchema, columnId); },
                aggregate => { ReplaceInputSchema(aggregate, previousStepSchema, columnId); },
                unpivot => { ReplaceInputSchema(unpivot, previousStepSchema, columnId); },
                history => { ReplaceInputSchema(history, previousStepSchema, columnId); },
                commonOutputStep => { ReplaceInputSchema(commonOutputStep, previousStepSchema, columnId); },
                classification => { ReplaceInputSchema(classification, previousStepSchema, columnId); },
                rest => { ReplaceInputSchema(rest, previousStepSchema, columnId); },
                forecasting => { ReplaceInputSchema(forecasting, previousStepSchema, columnId); }
            );
        }

        private static void ReplaceInputSchema(IStep step, IPipelineTableSchema previousStepSchema, ColumnId columnId)
        {

            IColumn? columnFromPreviousStep = previousStepSchema[columnId];
            if (columnFromPreviousStep != null)
            {
                // A clone is stored, so later edits to the previous step's column object do not
                // reach this step's schema.
                step.UpdateInputSchema(schema => { schema.Replace(columnFromPreviousStep.Id, columnFromPreviousStep.Clone()); });
            }
        }
    }
}
