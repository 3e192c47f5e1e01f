/*
 * Turns failed preview jobs into error records for reporting. Pipeline job groups are kept only if
 * at least one of their jobs ended with JobResult.Error. Each kept group becomes one
 * PipelinePreviewError that carries an exception message per stage, or null where that stage had
 * none. Script jobs are flattened, so each failed statement becomes its own
 * ProcessScriptPreviewError.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview
{
    [SingleInstance(As = new[] { typeof (IPipelinePreviewErrorGenerator) })]
    public class PipelinePreviewErrorGenerator : IPipelinePreviewErrorGenerator
    {
        public IEnumerable<PipelinePreviewError> CreatePipelinePreviewErrors(
            IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobGroups)
        {
            // Lazy: the groups are filtered and mapped only when the result is enumerated. For
            // example, with three groups where only the second has an errored job, the result is a
            // single error for the second group's pipeline.
            return previewPipelineJobGroups
                .Where(g => g.Jobs.Any(j => j.Result == JobResult.Error))
                .Select(CreatePreviewError);
        }

        private PipelinePreviewError CreatePreviewError(IPreviewPipelineJobGroup jobGroup)
        {
            // A whole-pipeline group reports loader, steps and finalize messages. A finalize-only
            // group has just a finalize job, so only FinalizeError can be set.
            return jobGroup.Match(
                wholePipeline => new PipelinePreviewError(wholePipeline.Pipeline)
                {
                    LoaderDataSourceError = wholePipeline.PreviewLoaderJob.DataSourceException?.Message,
                    LoaderWarehouseError = wholePipeline.PreviewLoaderJob.WarehouseException?.Message,
                    StepError = CreateStepError(MaybeEx.Maybe<IPreviewStepsJob>(wholePipeline.PreviewStepsJob)),
                    FinalizeError = wholePipeline.FinalizePreviewJob.Exception?.Message
                },
                finalizeOnly => new PipelinePreviewError(finalizeOnly.Pipeline)
                {
                    FinalizeError = finalizeOnly.FinalizePreviewJob.Exception?.Message
                });
        }

        // When there is no loader job, OrNull leaves both loader messages null.
        public PipelinePreviewError CreatePreviewError(IPipeline pipeline, Maybe<IPreviewLoaderJob> previewLoaderJob)
        {
            return new PipelinePreviewError(pipeline)
            {
                LoaderDataSourceError = previewLoaderJob.Select(j => j.DataSourceException?.Message).OrNull(),
                LoaderWarehouseError = previewLoaderJob.Select(j => j.WarehouseException?.Message).OrNull()
            };
        }

        // Returns null both when there is no steps job and when the steps job has no exception.
        // Otherwise it pairs the step the job recorded as failing with the exception message.
        public StepPreviewError CreateStepError(Maybe<IPreviewStepsJob> previewStepsJob)
        {
            return previewStepsJob.Select(j =>
                j.Exception == null
                    ? null
                    : new StepPreviewError(j.StepWithError, j.Exception.Message)).OrNull();
        }

        public IEnumerable<ProcessScriptPreviewError> CreateScriptPreviewErrors(
            IEnumerable<IProcessScriptJob<IDataScript>> processScriptJobs)
        {
            // For example, a script whose statements 2 and 4 errored out of four yields two errors
            // with that script's name and statement numbers 2 and 4.
            return processScriptJobs.SelectMany(scriptJob =>
                scriptJob.ProcessScriptStatementJobs
                    .Where(j => j.Result == JobResult.Error)
                    .Select(j => CreatePreviewError(scriptJob.ProcessScript.Name, j)));
        }

        private static ProcessScriptPreviewError CreatePreviewError(string scriptName,
            IProcessScriptStatementJob processScriptStatementJob)
        {
            // Reads WarehouseException.Message with no null check, so each errored statement job
            // is expected to hold a warehouse exception.
            return new ProcessScriptPreviewError(scriptName, processScriptStatementJob.StatementNumber)
            {
                Error = processScriptStatementJob.WarehouseException.Message
            };
        }
    }
}
