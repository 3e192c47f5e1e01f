/*
 * Captures a point-in-time copy of a pipeline step so later edits to the step do not alter it.
 * TakeSnapshot branches on the step's kind, and every branch ends in CreateStepSnapshot, which
 * records the step's id and calls Clone on its pre-calculation and input schemas. Only the SQL
 * branch also rebuilds the SQL statement from its text and a copied token list. The result is a
 * private read-only StepSnapshot returned as IStepSnapshot.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.UI.Resources.Serialization
{
    public class StepSnapshotter: IStepSnapshotter
    {
        public IStepSnapshot TakeSnapshot(IStep step)
        {
            // Match calls exactly one branch, chosen by the step's kind; every non-SQL branch
            // leaves SqlStatement null.
            return step.Match<StepSnapshot>(
                initialMapping: initialMapping => CreateStepSnapshot(step: initialMapping),
                initialPassThrough: initialPassThrough => CreateStepSnapshot(step: initialPassThrough),
                mapping: mapping => CreateStepSnapshot(step: mapping),
                sql:
                sql =>
                    {
                        // Need to deep-clone SQL statements that are mutable
                        ITokenizedSqlStatement sqlStatement = sql.HydratedSqlStatementSettings.SqlStatement;
                        // ToList builds a new list, so tokens added to or removed from the step
                        // afterwards do not show in the snapshot, though the token objects
                        // themselves are shared.
                        return CreateStepSnapshot
                        (
                            step: step,
                            sqlStatement: new ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.SqlStatement
                            (
                                statement: sqlStatement.Statement,
                                tokens: sqlStatement.Tokens.ToList()
                            )
                        );
                    },
                union: union => CreateStepSnapshot(step: union),
                aggregate: aggregate => CreateStepSnapshot(step: aggregate),
                unpivot: unpivot => CreateStepSnapshot(step: unpivot),
                history: history => CreateStepSnapshot(step: history),
                commonOutputStep: commonOutputStep => CreateStepSnapshot(step: commonOutputStep),
                classification: classification => CreateStepSnapshot(step: classification)
            );
        }


        /// <summary>
        /// sqlStatement defaults to null, which is what every non-SQL step stores.
        /// </summary>
        private static StepSnapshot CreateStepSnapshot(IStep step, ITokenizedSqlStatement sqlStatement = null)
        {
            return new StepSnapshot
            (
                id: step.Id,
                preCalculationSchema: step.GetPreCalculationSchema().Clone(),
                inputSchema: step.InputSchema.Clone(),
                sqlStatement: sqlStatement
            );
        }

        /// <summary>
        /// Properties are get-only and set once in the constructor, so the snapshot cannot be
        /// reassigned through this type.
        /// </summary>
        private class StepSnapshot : IStepSnapshot
        {
            public StepSnapshot(Guid id, IPipelineTableSchema preCalculationSchema, IPipelineTableSchema inputSchema, ITokenizedSqlStatement sqlStatement)
            {
                Id = id;
                PreCalculationSchema = preCalculationSchema;
                InputSchema = inputSchema;
                SqlStatement = sqlStatement;
            }

            public Guid Id { get; }
            public IPipelineTableSchema PreCalculationSchema { get; }
            public IPipelineTableSchema InputSchema { get; }
            public ITokenizedSqlStatement SqlStatement { get; }
        }
    }
}
