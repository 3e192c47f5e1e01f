/*
 * Builds the column profile view model that the UI shows for one column of one pipeline step.
 * Generate guards the work: cancellation propagates, and other exceptions become an error view
 * model unless AlwaysThrow marks them to be rethrown. GenerateProfilingResults looks up the step
 * and column and runs a preview-and-profile job only when the step holds no data info for that
 * column yet. GetJobErrors turns job failures into messages, and the column data goes to the view
 * model factory.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Profiling;
using ObmeDor.UI.Models.Step;
using ColumnDataInfo = ObmeDor.Core.Relational.Profiling.ColumnDataInfo;

namespace ObmeDor.UI.Controllers.Helper
{
    public class ColumnProfilingGenerator
    {
        private IColumnDataInfoViewModelFactory _columnDataInfoViewModelFactory;
        private IPreviewAndProfileStepColumnJobFactory _previewAndProfileStepColumnJobFactory;
        private IProfileErrorMessageProviderFactory _profileErrorMessageProviderFactory;
        private IPreviewJobErrorMessageGenerator _previewJobErrorMessageGenerator;

        public ColumnProfilingGenerator(IColumnDataInfoViewModelFactory columnDataInfoViewModelFactory, IPreviewAndProfileStepColumnJobFactory previewAndProfileStepColumnJobFactory, IProfileErrorMessageProviderFactory profileErrorMessageProviderFactory, IPreviewJobErrorMessageGenerator previewJobErrorMessageGenerator)
        {
            _columnDataInfoViewModelFactory = columnDataInfoViewModelFactory;
            _previewAndProfileStepColumnJobFactory = previewAndProfileStepColumnJobFactory;
            _profileErrorMessageProviderFactory = profileErrorMessageProviderFactory;
            _previewJobErrorMessageGenerator = previewJobErrorMessageGenerator;
        }

        /// <summary>
        /// Callers get either a result view model or an error view model for ordinary failures;
        /// cancellation and exceptions flagged by AlwaysThrow still escape.
        /// </summary>
        public async Task<IProfilingResultViewModel> Generate(IPipeline pipeline, Guid stepId, ColumnId columnId, CancellationToken cancellationToken)
        {
            try
            {
                return await this.GenerateProfilingResults(pipeline, stepId, columnId, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.AlwaysThrow())
                {
                    throw;
                }
                return new ColumnProfilingErrorViewModel(PipelineText.ProfilingError.FormatLocal(ModellerText.Type_Unexpected, exception.Message));
            }
        }

        private async Task<IProfilingResultViewModel> GenerateProfilingResults(IPipeline pipeline, Guid stepId, ColumnId columnId, CancellationToken cancellationToken)
        {
            // The step is taken from the pipeline by id and the column from that step's schema; a
            // column missing from the schema yields null and ends in an error view model.
            var step = pipeline[stepId];
            var column = step.GetSchema()[columnId];

            if (column is null)
            {
                return new ColumnProfilingErrorViewModel(PipelineText.ProfilingError_Column);
            }

            // Profiling runs only when no data info is held for this column, so a repeat request
            // for an already profiled column skips the job entirely.
            if (step.DataInfo[columnId] == null)
            {
                var job = this.CreateProfilingJob(pipeline, columnId, step);
                await job.RunAsync(Log.Logger, cancellationToken).ConfigureAwait(false);
                var error = this.GetJobErrors(pipeline, step, job);

                if (error != null)
                {
                    return new ColumnProfilingErrorViewModel(error);
                }
            }
            // Read again after the job so that data info the job left on the step is used; if it
            // is still null, the column error is returned.
            var columnData = step.DataInfo[columnId];

            return columnData != null
                ? new ColumnProfilingResultViewModel(this._columnDataInfoViewModelFactory.Build(columnData, column.DataType))
                : new ColumnProfilingErrorViewModel(PipelineText.ProfilingError_Column);
        }

        private IPreviewAndProfileStepColumnJob CreateProfilingJob(IPipeline pipeline, ColumnId columnId, IStep step)
        {
            return this._previewAndProfileStepColumnJobFactory.CreateJob(pipeline, step.Id, columnId);
        }

        private string GetJobErrors(IPipeline pipeline, IStep step, IPreviewAndProfileStepColumnJob job)
        {
            // Preview errors are checked first and win: when the preview part of the job failed,
            // its message is returned and the profiling exception is not looked at.
            var errorMessageProvider = this._profileErrorMessageProviderFactory.Create(pipeline, step);
            var previewErrors = this._previewJobErrorMessageGenerator.CreateErrorMessage(job.PreviewStepsJob, errorMessageProvider);
            if (previewErrors != null)
            {
                return previewErrors;
            }
            if (job.ProfileColumnJob.Exception as Exception != null)
            {
                return PipelineText.ProfilingError.FormatLocal(PipelineText.Type_Warehouse, job.ProfileColumnJob.Exception.Message);
            }
            // Null means neither part of the job reported a failure, and the caller goes on to
            // read the data info.
            return null;
        }
    }
}
