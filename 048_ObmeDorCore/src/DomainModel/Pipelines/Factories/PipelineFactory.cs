/*
 * Builds the shared core of a pipeline for the typed factories such as the date and
 * warehouse-query ones. It hydrates a new pipeline state from the name and the loader's state,
 * wiring in the reference factories and providers held here. It then adds the caller's initial
 * step, replaces the name with a sanitized database object name and resets the default count
 * measure name from it. Callers wrap the returned pipeline with their typed loader.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories;

using GarmeFen.Core.Localization;
using Pelvazo.Logging;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

internal sealed class PipelineFactory : IPipelineFactory
{
	private readonly IPipelineNameSanitizer sanitizer;
	private readonly IPipelineHydrater hydrater;
	private readonly IPipelineReferenceFactory pipelineReferenceFactory;
	private readonly IDataSourceReferenceFactory dataSourceReferenceFactory;
	private readonly IStepsChanger stepsChanger;
	private readonly IMutableProcessScriptReferenceFactory processScriptReferenceFactory;
	private readonly ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;
	private readonly IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider;

	public PipelineFactory(IPipelineNameSanitizer sanitizer, IPipelineHydrater hydrater, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory, IStepsChanger stepsChanger, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
	{
		this.sanitizer = sanitizer;
		this.hydrater = hydrater;
		this.pipelineReferenceFactory = pipelineReferenceFactory;
		this.dataSourceReferenceFactory = dataSourceReferenceFactory;
		this.stepsChanger = stepsChanger;
		this.processScriptReferenceFactory = processScriptReferenceFactory;
		this.templateReferenceHydrater = templateReferenceHydrater;
		this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
	}

	public IPipeline CreatePipeline(LocalizableString name, ILoader loader, IStepState initialStep)
	{
		// The pipeline state takes the loader's state, not the loader itself, so the loader's
		// settings end up inside the hydrated pipeline.
		var pipeline = this.hydrater.Hydrate(new PipelineState((IPipelineName)new PipelineName(name), loader.State), this.pipelineReferenceFactory, this.dataSourceReferenceFactory, processScriptReferenceFactory, templateReferenceHydrater, optimizeForWarehouseReportingProvider);
		this.stepsChanger.AddStep(pipeline, initialStep);
		// The count measure name on the next line is taken from this sanitized name, so moving the
		// reset above this line would use the unsanitized name.
		pipeline.Name = this.sanitizer.CreateSanitizedDatabaseObjectName(pipeline.Name);

		pipeline.Analytics.MeasureGroupAnalytics.ResetToDefaultCountMeasureName(pipeline.Name);

		return pipeline;
	}
}
