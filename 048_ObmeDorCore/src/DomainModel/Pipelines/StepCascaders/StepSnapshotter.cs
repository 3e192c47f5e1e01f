/*
 * Captures a step's state before changes: its id, its pre-calculation schema and its input schema,
 * each passed through Clone. For SQL steps it also keeps the hydrated statement text with its
 * tokens. Every other step kind gets a null statement.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

[SingleInstance(As = new[] { typeof(IStepSnapshotter) })]
public class StepSnapshotter : IStepSnapshotter
{
    // Match dispatches on the step kind with twelve handlers; only the sql handler builds a
    // statement.
    public StepSnapshot TakeSnapshot(IStep step) =>
        step.Match(
            initialMapping => CreateStepSnapshot(initialMapping, null),
            initialPassThrough => CreateStepSnapshot(initialPassThrough, null),
            mapping => CreateStepSnapshot(mapping, null),
            sql =>
            {
                var sqlStatement = sql.HydratedSqlStatementSettings.SqlStatement;

                // ToArray copies the token sequence into a new array, so the snapshot does not
                // hold the step's live token collection.
                return CreateStepSnapshot(
                    step,
                    new SqlStatement(
                        sqlStatement.Statement,
                        sqlStatement.Tokens.ToArray()));
            },
            union => CreateStepSnapshot(union, null),
            aggregate => CreateStepSnapshot(aggregate, null),
            unpivot => CreateStepSnapshot(unpivot, null),
            history => CreateStepSnapshot(history, null),
            commonOutputStep => CreateStepSnapshot(commonOutputStep, null),
            classification => CreateStepSnapshot(classification, null),
            rest => CreateStepSnapshot(rest, null),
            forecasting => CreateStepSnapshot(forecasting, null));

    private static StepSnapshot CreateStepSnapshot(IStep step, ITokenizedSqlStatement sqlStatement) =>
        new(
            step.Id,
            step.GetPreCalculationSchema().Clone(),
            step.InputSchema.Clone(),
            sqlStatement);
}
