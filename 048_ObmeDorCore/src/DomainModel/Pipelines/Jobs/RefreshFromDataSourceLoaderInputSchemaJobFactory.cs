/*
 * Builds the aggregate input-schema refresh job from the model. Create keeps only the pipelines
 * whose loader reads from a valid, enabled data source. It asks the validating job factory for one
 * refresh job per remaining pipeline. It then passes that list, the constraint generator and the
 * parallelism setting to the aggregate job's constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
	public interface IRefreshFromDataSourceLoaderInputSchemaJobFactory
	{
		RefreshFromDataSourceLoaderInputSchemaJob Create();
	}

	[Component]
	public class RefreshFromDataSourceLoaderInputSchemaJobFactory : IRefreshFromDataSourceLoaderInputSchemaJobFactory
	{
		private IReadOnlyModel model;
		private IValidatingRefreshPipelineInputSchemaJobFactory refreshPipelineInputSchemaJobFactory;
		private IDataSourceConstraintGenerator dataSourceConstraintGenerator;
		private DegreeOfParallelismSetting degreeOfParallelismSetting;

		#region Constructor(s)

		public RefreshFromDataSourceLoaderInputSchemaJobFactory(
			IReadOnlyModel model,
			IValidatingRefreshPipelineInputSchemaJobFactory refreshPipelineInputSchemaJobFactory,
			IDataSourceConstraintGenerator dataSourceConstraintGenerator,
			DegreeOfParallelismSetting degreeOfParallelismSetting)
		{
			this.model = model;
			this.refreshPipelineInputSchemaJobFactory = refreshPipelineInputSchemaJobFactory;
			this.dataSourceConstraintGenerator = dataSourceConstraintGenerator;
			this.degreeOfParallelismSetting = degreeOfParallelismSetting;
		}

		#endregion

		#region Public interface

		public RefreshFromDataSourceLoaderInputSchemaJob Create()
		{
			// This query is lazy, and the ToList below runs it once. The model is read and each
			// refresh job is created at that point. If no pipeline qualifies, the result is a job
			// with no children.
			IEnumerable<IValidatingRefreshPipelineInputSchemaJob> refreshPipelineInputSchemaJobs =
				model.AllPipelines
					.Where(p => IsFromEnabledDataSource(p.Loader))
					.Select(pipeline => refreshPipelineInputSchemaJobFactory.CreateForRefreshInputSchema(pipeline));

			var result = new RefreshFromDataSourceLoaderInputSchemaJob(
				refreshPipelineInputSchemaJobs.ToList(),
				dataSourceConstraintGenerator,
				degreeOfParallelismSetting);

			return result;
		}

		#endregion

		#region Helper methods

		private static bool IsFromEnabledDataSource(ILoader loader)
		{
			// Only table and query loaders can qualify. Because of the &&, Resolve is called only
			// after IsValid is true. The other four loader kinds always return false.
			return loader.Match(
				dataSourceTableLoader => dataSourceTableLoader.DataSource.IsValid && dataSourceTableLoader.DataSource.Resolve().Enabled,
				dataSourceQueryLoader => dataSourceQueryLoader.DataSource.IsValid && dataSourceQueryLoader.DataSource.Resolve().Enabled,
				dateSettingsLoader => false,
				dataEntryLoader => false,
				pipelineLoader => false,
				warehouseQueryLoader => false);
		}

		#endregion
	}
}
