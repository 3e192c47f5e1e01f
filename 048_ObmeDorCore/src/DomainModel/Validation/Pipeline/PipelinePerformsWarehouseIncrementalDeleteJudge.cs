/*
 * Decides whether a pipeline deletes warehouse rows incrementally. Autofac registers it as a
 * single instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	[SingleInstance(As = new[] { typeof(IPipelinePerformsWarehouseIncrementalDeleteJudge) })]
	public class PipelinePerformsWarehouseIncrementalDeleteJudge : IPipelinePerformsWarehouseIncrementalDeleteJudge
	{
		private IPipelinePerformsWarehouseIncrementalMergeJudge _pipelinePerformsWarehouseIncrementalMergeJudge;

		public PipelinePerformsWarehouseIncrementalDeleteJudge(IPipelinePerformsWarehouseIncrementalMergeJudge pipelinePerformsWarehouseIncrementalMergeJudge)
		{
			_pipelinePerformsWarehouseIncrementalMergeJudge = pipelinePerformsWarehouseIncrementalMergeJudge;
		}

		public bool PerformsWarehouseIncrementalDelete(IPipeline pipeline)
		{
			// Both conditions must hold: the pipeline performs an incremental merge and
			// synchronizes deletes. Because && short-circuits, SynchronizeDeletes is not read when
			// there is no merge. A pipeline with SynchronizeDeletes set but no merge gets false.
			return _pipelinePerformsWarehouseIncrementalMergeJudge.PerformsWarehouseIncrementalMerge(pipeline) && pipeline.SynchronizeDeletes;
		}
	}
}
