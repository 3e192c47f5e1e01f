/*
 * Finishes setting up a pipeline whose loader reads date settings. It first populates analytics
 * overrides using both the pipeline's schema and the loader's source schema. It then makes the
 * settings' date key column the loader's only key and the analytics primary key, and refreshes
 * column translations last.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories;

using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

[SingleInstance(As = [typeof(IDatePipelineConfigurator)])]
internal class DatePipelineConfigurator : IDatePipelineConfigurator
{
	private readonly IAnalyticsOverridesPopulator analyticsOverridesPopulator;
	private readonly IColumnTranslationsUpdater columnTranslationsUpdater;

	public DatePipelineConfigurator(IAnalyticsOverridesPopulator analyticsOverridesPopulator, IColumnTranslationsUpdater columnTranslationsUpdater)
	{
		this.analyticsOverridesPopulator = analyticsOverridesPopulator;
		this.columnTranslationsUpdater = columnTranslationsUpdater;
	}

	public void ConfigurePipeline(IPipeline<IFromDateSettingsLoader> pipeline)
	{
		this.analyticsOverridesPopulator.Populate(pipeline.Analytics, pipeline.Schema, pipeline.Loader.SourceSchema, pipeline.Loader.AnalyticsOverrides);

		// The empty array means no additional key columns, so the date key column is the whole
		// key.
		pipeline.Loader.SetKeys(new LocalColumnReference(pipeline.Loader.DateSettings.DateKeyColumn), Array.Empty<ILocalColumnReference>());
		pipeline.Analytics.SetPrimaryKeyColumn(new LocalColumnReference(pipeline.Loader.DateSettings.DateKeyColumn));
		this.columnTranslationsUpdater.Update(pipeline);
	}
}
