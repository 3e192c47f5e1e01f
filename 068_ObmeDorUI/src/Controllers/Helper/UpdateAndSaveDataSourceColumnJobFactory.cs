/*
 * Creates UpdateAndSaveDataSourceColumnJob instances in two variants that differ only in the
 * configuration given to the refresh-and-update job factory. In both, the refresh job is created
 * first and then passed to the save-pipelines job factory. The same refresh job instance also
 * becomes the aggregate's first child, so the save is tied to that exact refresh.
 */
using ObmeDor.DataSource;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.ModelUpdating.Jobs;

namespace ObmeDor.UI.Controllers.Helper
{
	public class UpdateAndSaveDataSourceColumnJobFactory : IUpdateAndSaveDataSourceColumnJobFactory
	{
		private readonly ISavePipelinesJobFactory _savePipelinesJobFactory;
		private readonly RefreshAndUpdateDataSourceColumnsJobFactory _refreshAndUpdateDataSourceColumnsJobFactory;
		/// <summary>
		/// Despite the field name, this is the configuration for the full-refresh variant used by
		/// UpdateDataSourceColumns.
		/// </summary>
		private readonly RefreshDataSourcePipelinesAndUpdateDataSourceColumnsConfiguration _targetPipelinesProvider;
		private readonly MergeSchemaOnlyRefreshAndUpdateDataSourceColumnsConfiguration _mergeSchemaOnlyConfiguration;

		public UpdateAndSaveDataSourceColumnJobFactory(ISavePipelinesJobFactory savePipelinesJobFactory,
		                                               RefreshAndUpdateDataSourceColumnsJobFactory refreshAndUpdateDataSourceColumnsJobFactory,
		                                               RefreshDataSourcePipelinesAndUpdateDataSourceColumnsConfiguration targetPipelinesProvider,
		                                               MergeSchemaOnlyRefreshAndUpdateDataSourceColumnsConfiguration mergeSchemaOnlyConfiguration)
		{
			_savePipelinesJobFactory = savePipelinesJobFactory;
			_refreshAndUpdateDataSourceColumnsJobFactory = refreshAndUpdateDataSourceColumnsJobFactory;
			_targetPipelinesProvider = targetPipelinesProvider;
			_mergeSchemaOnlyConfiguration = mergeSchemaOnlyConfiguration;
		}

		public UpdateAndSaveDataSourceColumnJob UpdateDataSourceColumns()
		{
			// One instance goes to both the save job factory and the aggregate, so the job that
			// runs and the job the save was built from are the same.
			var refreshAndUpdateDataSourceColumnsJob = _refreshAndUpdateDataSourceColumnsJobFactory.CreateJob(_targetPipelinesProvider);
			return new UpdateAndSaveDataSourceColumnJob(_savePipelinesJobFactory.CreateJob(refreshAndUpdateDataSourceColumnsJob), refreshAndUpdateDataSourceColumnsJob);
		}

		public UpdateAndSaveDataSourceColumnJob MergeSchemaOnly()
		{
			// Same wiring as UpdateDataSourceColumns, but with the merge-schema-only
			// configuration.
			var refreshAndUpdateDataSourceColumnsJob = _refreshAndUpdateDataSourceColumnsJobFactory.CreateJob(_mergeSchemaOnlyConfiguration);
			return new UpdateAndSaveDataSourceColumnJob(_savePipelinesJobFactory.CreateJob(refreshAndUpdateDataSourceColumnsJob), refreshAndUpdateDataSourceColumnsJob);
		}
	}
}
