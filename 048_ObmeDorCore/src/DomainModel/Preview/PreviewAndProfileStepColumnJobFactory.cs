/*
 * Builds the combined preview-and-profile job for one column of one pipeline step, from a
 * validating step preview and a profile job built on that preview's inner job.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Preview
{
    public class PreviewAndProfileStepColumnJobFactory : IPreviewAndProfileStepColumnJobFactory
    {
        private IReadOnlyModel _model;
        private IValidatingPreviewPipelineStepJobFactory _previewPipelineStepJobFactory;
        private IColumnProfiler _columnProfiler;
        private IWarehouseOperationContext _warehouseOperationContext;

        public PreviewAndProfileStepColumnJobFactory(IReadOnlyModel model,
            IValidatingPreviewPipelineStepJobFactory previewPipelineStepJobFactory, IColumnProfiler columnProfiler, IWarehouseOperationContext warehouseOperationContext)
        {
            _model = model;
            _previewPipelineStepJobFactory = previewPipelineStepJobFactory;
            _columnProfiler = columnProfiler;
            _warehouseOperationContext = warehouseOperationContext;
        }

        public IPreviewAndProfileStepColumnJob CreateJob(IPipeline pipeline, System.Guid stepId, ColumnId columnId)
        {
            // The step is looked up by id through the pipeline's indexer. The preview uses the
            // regular preview size, follows the model's profile option on using processed data,
            // and is given no pipeline references.
            var step = pipeline[stepId];

            var previewStepsJobValidation = _previewPipelineStepJobFactory.CreateJob(pipeline, step,
                SourcePreviewSize.Regular, _model.ProfileOptions.UseProcessedDataIfAvailable, Array.Empty<IPipelineReference>());

            // Additionally profile.
            var profileJob = new ProfileStepColumnJob(step, columnId, previewStepsJobValidation.PreviewJob,
                _warehouseOperationContext, _columnProfiler);

            // The aggregate receives the validating wrapper itself, while the profile job was
            // given only the wrapper's inner PreviewJob.
            return new PreviewAndProfileStepColumnJob(previewStepsJobValidation, profileJob);
        }
    }
}
