/*
 * Builds one job per pipeline that configures that pipeline from its source. Each job gets the
 * same lookups importer and data source model updater that this factory received when it was
 * constructed.
 */
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.UI.Jobs;

internal sealed class ConfigurePipelineFromSourceJobFactory : IConfigurePipelineFromSourceJobFactory
{
	private readonly ISourceLookupsImporter sourceLookupsImporter;

	private readonly IDataSourceModelUpdater dataSourceModelUpdater;

	public ConfigurePipelineFromSourceJobFactory(ISourceLookupsImporter sourceLookupsImporter, IDataSourceModelUpdater dataSourceModelUpdater)
	{
		this.sourceLookupsImporter = sourceLookupsImporter;
		this.dataSourceModelUpdater = dataSourceModelUpdater;
	}

	public IConfigurePipelineFromSourceJob CreateJob(IPipeline<IFromDataSourceTableLoader> pipeline)
	{
		// The job's constructor takes the updater before the importer, which is the reverse of
		// this factory's constructor order.
		return new ConfigurePipelineFromSourceJob(pipeline, dataSourceModelUpdater, sourceLookupsImporter);
	}
}
