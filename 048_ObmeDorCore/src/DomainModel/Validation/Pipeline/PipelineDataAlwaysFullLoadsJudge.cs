/*
 * Decides whether a pipeline's data is always fully reloaded. Autofac registers it as a single
 * instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	[SingleInstance(As = new[] { typeof(IPipelineDataAlwaysFullLoadsJudge) })]
	public class PipelineDataAlwaysFullLoadsJudge : IPipelineDataAlwaysFullLoadsJudge
	{
		private IPipelinePerformsWarehouseIncrementalMergeJudge _pipelinePerformsWarehouseIncrementalMergeJudge;
		private ILoaderDataAlwaysFullLoadsJudge _loaderDataAlwaysFullLoadsJudge;

		public PipelineDataAlwaysFullLoadsJudge(IPipelinePerformsWarehouseIncrementalMergeJudge pipelinePerformsWarehouseIncrementalMergeJudge, ILoaderDataAlwaysFullLoadsJudge loaderDataAlwaysFullLoadsJudge)
		{
			_pipelinePerformsWarehouseIncrementalMergeJudge = pipelinePerformsWarehouseIncrementalMergeJudge;
			_loaderDataAlwaysFullLoadsJudge = loaderDataAlwaysFullLoadsJudge;
		}

		public bool? DataAlwaysFullLoads(IPipeline pipeline)
		{
			// A pipeline that performs an incremental warehouse merge is answered false without
			// consulting its loader. Otherwise the loader judge decides, and its nullable result
			// is passed through unchanged.
			return _pipelinePerformsWarehouseIncrementalMergeJudge.PerformsWarehouseIncrementalMerge(pipeline)
				? false
				: _loaderDataAlwaysFullLoadsJudge.DataAlwaysFullLoads(pipeline.Loader);
		}
	}
}
