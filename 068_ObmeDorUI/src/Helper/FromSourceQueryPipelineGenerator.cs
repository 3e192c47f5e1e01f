/*
 * Creates a query pipeline over an existing data source and persists it. GeneratePipeline looks
 * the data source up by id in the model and has the factory build a pipeline carrying the default
 * localized name. It then registers the pipeline in the model under the given resource id before
 * saving it to the repository as a new revision.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Helper
{
	/// <summary>
	/// Generates FromSource Query Pipelines.
	/// </summary>
	public class FromSourceQueryPipelineGenerator
	{
		private readonly IResourceAwareModel _model;
		private readonly IRepository _repository;
		private readonly IFromSourceQueryPipelineFactory _pipelineFactory;

		public FromSourceQueryPipelineGenerator(
			IResourceAwareModel model,
			IRepository repository,
			IFromSourceQueryPipelineFactory pipelineFactory)
		{
			_model = model;
			_repository = repository;
			_pipelineFactory = pipelineFactory;
		}

		public async Task GeneratePipeline(
			System.Guid newPipelineResourceId,
			DomainObjectId dataSourceId,
			CancellationToken cancellationToken)
		{
			// Single throws when the id matches no data source or more than one.
			var dataSource = _model.DataSources.Single(ds => ds.Id == dataSourceId);

			var pipeline =
				await _pipelineFactory.CreatePipeline(
					new LocalizableString(PipelineText.Pipeline_DefaultDataSourceSqlPipelineName),
					dataSource,
					cancellationToken).ConfigureAwait(false);

			_model.AddPipeline(pipeline, newPipelineResourceId);

			_repository.SaveOrCreate(pipeline, ResourceRevision.CreateNew);
		}
	}
}
