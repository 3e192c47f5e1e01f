/*
 * Finalizes a pipeline preview in the warehouse as a pipeline job. It logs the preview source,
 * gets a preview table id for the pipeline, lets a subclass build the finalized preview under that
 * id, and then registers the id as a view in the shared preview context. A WarehouseException is
 * caught and kept in Exception rather than escaping, which makes IsInError true. On success,
 * PreviewResult is built from that same preview context. Whether the job materializes follows the
 * pipeline's derived materialization mode.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using PreviewResult = ObmeDor.Core.DomainModel.Processing.PreviewResult;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal abstract class FinalizePreviewJob : PipelineJob, IFinalizePreviewJob
    {
        private IPreviewTableIdGenerator _previewTableIdGenerator;
        protected readonly IPreviewContext PreviewContext;
        protected readonly IWarehouseOperationContext WarehouseOperationContext;

        public abstract bool NeedsSteps { get; }
        protected abstract PreviewSource PreviewSource { get; }
        public PreviewResult PreviewResult { get; private set; }
        public WarehouseException Exception { get; private set; }

        /// <summary>
        /// Subclasses build the finalized preview under the generated id. A WarehouseException
        /// thrown here is caught and recorded by PerformActionForPipeline.
        /// </summary>
        protected abstract void CreateFinalizedPreview(IPreviewTableId previewWarehouseTableId, Serilog.ILogger logger,
            CancellationToken cancellationToken);

        public bool DoesMaterialize
        {
            get
            {
                // Only Table mode counts as materializing, while View and TrackChanges do not. Any
                // other mode value throws rather than falling back to a default.
                switch (Pipeline.GetDerivedMaterializationMode())
                {
                    case WarehouseMaterializationMode.Table:
                        return true;
                    case WarehouseMaterializationMode.View:
                        return false;
                    case WarehouseMaterializationMode.TrackChanges:
                        return false;
                    default:
                        throw new System.ArgumentOutOfRangeException("GetDerivedMaterializationMode");
                }
            }
        }

        public WarehouseMaterializationMode MaterializationMode
        {
            get { return Pipeline.GetDerivedMaterializationMode(); }
        }

        public override JobErrorBehavior ErrorBehavior
        {
            get { return JobErrorBehavior.Fail; }
        }

        protected override bool IsInError
        {
            get { return Exception != null; }
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. Only WarehouseException is
        /// caught: it is logged at Information level and stored, so PreviewResult stays null and
        /// IsInError reports true. Any other exception type propagates to the caller.
        /// </summary>
        protected override Task PerformActionForPipeline(Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                FinalizePreview(logger, cancellationToken);

                // Set only after FinalizePreview returned normally, so a non-null PreviewResult
                // means the view was registered in the preview context.
                PreviewResult = new PreviewResult(PreviewContext);
            }
            catch (WarehouseException wex)
            {
                logger.Information(wex, "An error occurred whilst finalizing the preview for pipeline: {Pipeline}",
                    Pipeline.Name.Display);

                Exception = wex;
            }

            return Task.CompletedTask;
        }

        private void FinalizePreview(Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            logger.LogPreviewSource(PreviewLocation.Warehouse, PreviewSource);

            IPreviewTableId previewWarehouseTableId =
                _previewTableIdGenerator.CreatePreviewWarehouseTableId(Pipeline,
                    WarehouseOperationContext.CommandExecutor);

            CreateFinalizedPreview(previewWarehouseTableId, logger, cancellationToken);

            // Runs only after the subclass finished creating the preview, so if creation throws,
            // the context never references this id.
            PreviewContext.AddView(previewWarehouseTableId);
        }

        protected FinalizePreviewJob(IPipeline pipeline, IPreviewContext previewContext,
            IWarehouseOperationContext warehouseOperationContext, IPreviewTableIdGenerator previewTableIdGenerator)
            : base(pipeline)
        {
            _previewTableIdGenerator = previewTableIdGenerator;
            PreviewContext = previewContext;
            WarehouseOperationContext = warehouseOperationContext;
        }
    }
}
