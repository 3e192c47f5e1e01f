/*
 * Adapts a general preview-tables repository to the warehouse interface and passes each call
 * straight through with the same table id.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad
{
	[NoAutomaticRegistration]
	internal class WarehousePreviewTablesRepository :
		IWarehousePreviewTablesRepository
	{
		private IPreviewTablesRepository
			_previewTablesRepository;

		public WarehousePreviewTablesRepository(IPreviewTablesRepository previewTablesRepository)
		{
			_previewTablesRepository = previewTablesRepository;
		}

		public void SetPipelineSettingSummary(
			IWarehouseTableId tableId, 
			PipelineSettingSummary pipelineSettingSummary)
		{
			// The warehouse interface has no third argument to forward, so this call always passes
			// null in that position.
			_previewTablesRepository.SetPipelineSettingSummary(
				tableId,
				pipelineSettingSummary,
				null);
		}
		
		public void ClearSummary(IWarehouseTableId tableId)
		{
			_previewTablesRepository.ClearSummary(tableId);
		}
	}
}
