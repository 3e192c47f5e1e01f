/*
 * Resolves which warehouse table or view to read at three points of a pipeline: after every step
 * view and finalizing view, after the step views only, or just before a given step. Each method
 * takes the last view id in its chain and falls back to the staging table when the chain is empty,
 * so a pipeline whose steps publish no views reads straight from staging.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class PipelineWarehouseTableIds : IPipelineWarehouseTableIds
{
	private readonly IStagingTableIdProvider stagingTableIdProvider;
	private readonly IStepTransformsPublisher stepTransformsPublisher;
	private readonly IViewFinalizer finalizer;


	public PipelineWarehouseTableIds(IStagingTableIdProvider stagingTableIdProvider,
									 IStepTransformsPublisher stepTransformsPublisher,
									 IViewFinalizer finalizer)
	{
		this.stagingTableIdProvider = stagingTableIdProvider;
		this.stepTransformsPublisher = stepTransformsPublisher;
		this.finalizer = finalizer;
	}


	public ITableId GetPreWarehouseTableId(IPipeline pipeline)
	{
		// Finalizing views come after all step views, so when any exist the last finalizing view
		// is returned.
		ITableId? value = pipeline.Steps.SelectMany(s => StepViews(pipeline, s))
			.Concat(FinalizingViews(pipeline))
			.LastOrDefault();

		if (value == null)
		{
			value = StagingTable(pipeline);
		}

		return value;
	}


	public ITableId GetPreTrackingTableId(IPipeline pipeline)
	{
		// Same as the pre-warehouse chain without finalizing views; for example, steps whose views
		// end in V3, followed by a finalizer view F1, give V3 here and F1 there.
		ITableId? value = pipeline.Steps.SelectMany(s => StepViews(pipeline, s))
			.LastOrDefault();

		if (value == null)
		{
			value = StagingTable(pipeline);
		}

		return value;
	}


	public ITableId GetPreviousStepTableId(IPipeline pipeline, IStep step)
	{
		// Only steps returned by Before contribute; when they publish no views, as for a first
		// step, the staging table is returned.
		ITableId? value = pipeline.Steps.Before(step)
			.SelectMany(s => StepViews(pipeline, s))
			.LastOrDefault();

		if (value == null)
		{
			value = StagingTable(pipeline);
		}

		return value;
	}


	private IStagingTableId StagingTable(IPipeline pipeline)
	{
		return stagingTableIdProvider.GetStagingTable(pipeline);
	}


	private IEnumerable<ITableId> StepViews(IPipeline pipeline, IStep step)
	{
		// Only each view's id is kept; a step may contribute several views, in the order the
		// publisher returns them.
		return stepTransformsPublisher.BuildViewDependencies(pipeline, step)
			.Select(v => v.ViewId);
	}


	private IEnumerable<ITableId> FinalizingViews(IPipeline pipeline)
	{
		return finalizer.GetViewDependencies(pipeline)
			.Select(v => v.ViewId);
	}
}
