/*
 * Refreshes the schema-dependent settings of a pipeline's steps by cascading over them in iterator
 * order. For each step, a SQL step first has its expression re-applied, and that call is awaited.
 * Then every step, SQL or not, has its lookup data types reconciled against its pre-lookup schema.
 * An error in any step fails the whole job instead of being skipped.
 */
using System.Threading.Tasks;
using Serilog;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class RefreshStepSchemasJob : PipelineJob
    {
        private readonly ISqlStepExpressionApplier _sqlStepExpressionApplier;
        private readonly UpdateLookupStepUpdater _updateLookupStepUpdater;

        public RefreshStepSchemasJob(IPipeline pipeline, ISqlStepExpressionApplier sqlStepExpressionApplier, UpdateLookupStepUpdater updateLookupStepUpdater) : base(pipeline)
        {
            _sqlStepExpressionApplier = sqlStepExpressionApplier;
            _updateLookupStepUpdater = updateLookupStepUpdater;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
        {
            await new AsyncStepCascader(new PipelineStepIterator(Pipeline), async (step, schema, ct) =>
            {
                // Only the SQL branch does any work; the other eleven step kinds return an already
                // completed task. The cancellation token supplied by the cascader is passed on to
                // the applier.
                await step.Match<Task>(
                    initialMappingStep => Task.CompletedTask,
                    initialPassThroughStep => Task.CompletedTask,
                    mappingStep => Task.CompletedTask,
                    sql => _sqlStepExpressionApplier.Apply(Pipeline, sql, ct),
                    unionStep => Task.CompletedTask,
                    aggregateStep => Task.CompletedTask,
                    unpivotStep => Task.CompletedTask,
                    historyStep => Task.CompletedTask,
                    commonOutputStep => Task.CompletedTask,
                    classificationStep => Task.CompletedTask,
                    restStep => Task.CompletedTask,
                    forecastingStep => Task.CompletedTask
                ).ConfigureAwait(false);
                // Runs only after the SQL application has finished, and it runs for every step
                // kind, not just SQL steps.
                UpdateLookupStep(step);
            }).Update(cancellationToken);
        }

        private void UpdateLookupStep(IStep step)
        {
            _updateLookupStepUpdater.UpdateLookupDataTypes(Pipeline, step);
        }
    }
}
