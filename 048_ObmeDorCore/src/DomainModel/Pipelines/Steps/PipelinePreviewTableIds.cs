/*
 * Finds which preview table or view holds a pipeline's data as of a given step. It builds a chain
 * that starts with the preview staging table, adds the preview views of the steps that SkipAfter
 * keeps, and returns the last id in that chain.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class PipelinePreviewTableIds : IPipelinePreviewTableIds
{
	private readonly IStepTransformsPublisher stepTransformsPublisher;


	public PipelinePreviewTableIds(IStepTransformsPublisher stepTransformsPublisher)
	{
		this.stepTransformsPublisher = stepTransformsPublisher;
	}


	public ITableId GetStepTableId(IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor)
	{
		IEnumerable<ITableId> tableIds = StagingTable(pipeline, executor).ToEnumerable()
			.Concat(
				SkipStepsAfter(pipeline, step)
					.SelectMany(s => StepViews(pipeline, s, executor))
			);

		// Last cannot fail here because the staging table always heads the sequence; if no kept
		// step yields views, the staging table itself is returned.
		return tableIds.Last();
	}


	private static ITableId StagingTable(IPipeline pipeline, IWarehouseCommandExecutor executor)
	{
		// The temporary staging id is created in the database of the pipeline's derived name.
		return executor.CreatePreviewTempStagingTableId(pipeline.DerivedPipelineName.Database);
	}


	private IEnumerable<ITableId> StepViews(IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor)
	{
		return stepTransformsPublisher.BuildPreviewViewDependencies(pipeline, step, executor)
			.Select(v => v.ViewId);
	}


	private static IEnumerable<IStep> SkipStepsAfter(IPipeline pipeline, IStep step)
	{
		return pipeline.Steps.SkipAfter(s => s.Equals(step));
	}
}
