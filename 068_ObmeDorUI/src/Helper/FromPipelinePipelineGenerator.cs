/*
 * Looks up the source pipeline in the model by domain id and builds the new pipeline from it, with
 * a name formatted from the source's display name. It then registers the pipeline in the model
 * under the given resource id, configures it and saves it through the repository.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Text;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Generates a new pipeline that loads its data from an existing pipeline.
/// </summary>
public class FromPipelinePipelineGenerator(
	IResourceAwareModel model,
	IRepository repository,
	IFromPipelinePipelineFactory pipelineFactory,
	IFromPipelinePipelineConfigurator configurator
	) : IFromPipelinePipelineGenerator
{
	private IResourceAwareModel model = model;
	private IRepository repository = repository;
	private IFromPipelinePipelineFactory pipelineFactory = pipelineFactory;
	private IFromPipelinePipelineConfigurator configurator = configurator;

	public void GeneratePipeline(
			DomainObjectId sourcePipelineId,
			Guid newPipelineResourceId
		)
	{
		var pipeline = model
			.AllPipelines
			.FirstOrDefault(p => p.Id == sourcePipelineId);

		// An unknown source id ends the call without creating anything or reporting it.
		if (pipeline is null)
		{
			return;
		}

		var newName = new LocalizableString(PipelineText.Pipeline_DefaultFromPipelineName.FormatWith(pipeline.Name.Display));
		var fromPipeline = pipelineFactory.CreatePipeline(
			newName,
			pipeline
			);

		model.AddPipeline(fromPipeline, newPipelineResourceId);
		configurator.ConfigurePipeline(fromPipeline);

		// The pipeline is saved last, after the configurator has run on it.
		repository.SaveOrCreate(fromPipeline);
	}
}
