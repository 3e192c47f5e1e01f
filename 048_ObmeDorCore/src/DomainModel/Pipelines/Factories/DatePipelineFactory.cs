/*
 * Builds a pipeline fed by date settings. A loader is created from a new state that wraps the
 * given settings, and the shared pipeline factory builds the pipeline around it. The initial step
 * passes the loader's staging schema straight through, and the result is wrapped to expose the
 * loader under its date-specific type.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories;

using GarmeFen.Core.Localization;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

internal class DatePipelineFactory : IDatePipelineFactory
{
	private readonly IPipelineFactory pipelineFactory;
	private readonly IFromDateSettingsStagingSchemaTransformer stagingSchemaTransformer;
	private readonly IDateSettingAnalyticsProvider dateSettingAnalyticsProvider;

	public DatePipelineFactory(IPipelineFactory pipelineFactory, IFromDateSettingsStagingSchemaTransformer stagingSchemaTransformer, IDateSettingAnalyticsProvider dateSettingAnalyticsProvider)
	{
		this.pipelineFactory = pipelineFactory;
		this.stagingSchemaTransformer = stagingSchemaTransformer;
		this.dateSettingAnalyticsProvider = dateSettingAnalyticsProvider;
	}

	public IPipeline<IFromDateSettingsLoader> CreatePipeline(LocalizableString name, DateSettings dateSettings)
	{
		// The initial step on the next line takes this loader's staging schema, so the loader has
		// to exist before the pipeline is built.
		var loader = new FromDateSettingsLoader(new FromDateSettingsLoaderState(dateSettings), this.stagingSchemaTransformer, this.dateSettingAnalyticsProvider);
		return new Pipeline<IFromDateSettingsLoader>(this.pipelineFactory.CreatePipeline(name, loader, new InitialPassThroughStepState(DomainObjectNames.InitialStep_Name, loader.StagingSchema)));
	}
}
