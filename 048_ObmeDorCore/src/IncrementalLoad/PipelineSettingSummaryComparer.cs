/*
 * Checks whether a pipeline's current settings summary matches the one stored for its warehouse
 * table. The provider builds the current summary. The stored record is fetched through a
 * preview-tables repository created for the given command executor. The two summaries are then
 * compared as JSON.
 */
using System.Threading;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public class PipelineSettingSummaryComparer
    {
        private readonly IPreviewTablesRepositoryFactory _previewTablesRepositoryFactory;
        private readonly IPipelineSettingSummaryProvider _pipelineSettingSummaryProvider;

        public PipelineSettingSummaryComparer(IPreviewTablesRepositoryFactory previewTablesRepositoryFactory, IPipelineSettingSummaryProvider pipelineSettingSummaryProvider)
        {
            _previewTablesRepositoryFactory = previewTablesRepositoryFactory;
            _pipelineSettingSummaryProvider = pipelineSettingSummaryProvider;
        }

        public bool SummariesEqual(IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
        {
            var pipelineSettingSummary = _pipelineSettingSummaryProvider.SummarizeSettings(pipeline, cancellationToken);
            return IsPipelineSettingSummaryCurrent(pipeline.WarehouseTableId, pipelineSettingSummary, commandExecutor, cancellationToken);
        }

        private bool IsPipelineSettingSummaryCurrent(IWarehouseTableId tableId, 
            global::ObmeDor.SummaryModel.PipelineSettingSummary pipelineSettingSummary,
            IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
        {
            // A new repository is created on every call, bound to the command executor the caller
            // passes in.
            var result = _previewTablesRepositoryFactory.Create(commandExecutor)
                .GetSummary(tableId, cancellationToken);

            // The result is true only when a stored record exists, its PreviewSize is null, and
            // its JSON equals the new summary. For example, a stored record with a PreviewSize of
            // 100 gives false even when the summaries agree, and a missing record also gives
            // false.
            return result != null && result.PreviewSize == null && result.Summary.JsonEqual(pipelineSettingSummary.PelvazoToCleanJson());
        }
    }
}
