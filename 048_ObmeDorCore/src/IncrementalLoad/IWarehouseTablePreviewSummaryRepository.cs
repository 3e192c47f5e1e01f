/*
 * Contract for setting or clearing the pipeline setting summary held for one warehouse table,
 * keyed by its table id.
 */
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad;

public interface IWarehouseTablePreviewSummaryRepository
{
	void SetPipelineSettingSummary(IWarehouseTableId tableId, PipelineSettingSummary pipelineSettingSummary);

	void ClearSummary(IWarehouseTableId tableId);
}
