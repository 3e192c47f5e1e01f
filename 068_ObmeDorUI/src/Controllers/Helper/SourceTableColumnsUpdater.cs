/*
 * Adds the source-table column to one data-source pipeline and brings its keys and relationship
 * mappings in line with it. Three collaborators run in a fixed order against the same pipeline.
 * The model supplies every pipeline, so that the mappings can be updated against the others.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.UI.Controllers.Helper
{
	public class SourceTableColumnsUpdater : ISourceTableColumnsUpdater
	{
		private readonly IReadOnlyModel _model;
		private readonly IDataSupplierMappingsUpdater _dataSupplierMappingsUpdater;
		private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;
		private readonly IDataSupplierColumnsAdder _dataSupplierColumnsAdder;
		private readonly IDataSupplierKeyColumnsUpdater _dataSupplierKeyColumnsUpdater;

		public SourceTableColumnsUpdater(IReadOnlyModel model,
		                                 IDataSupplierMappingsUpdater dataSupplierMappingsUpdater,
		                                 IPipeline<IFromDataSourceTableLoader> pipeline,
		                                 IDataSupplierColumnsAdder dataSupplierColumnsAdder,
		                                 IDataSupplierKeyColumnsUpdater dataSupplierKeyColumnsUpdater)
		{
			_model = model;
			_dataSupplierMappingsUpdater = dataSupplierMappingsUpdater;
			_pipeline = pipeline;
			_dataSupplierColumnsAdder = dataSupplierColumnsAdder;
			_dataSupplierKeyColumnsUpdater = dataSupplierKeyColumnsUpdater;
		}
		/// <summary>
		/// The column comes first, then the keys, then the mappings. The adder and the keys updater
		/// take the pipeline as a plain IPipeline, while the mappings updater takes it as a
		/// one-item sequence alongside all the model's pipelines.
		/// </summary>
		public void UpdateSourceTableColumns()
		{
			_dataSupplierColumnsAdder.AddSourceTableColumn((IPipeline)_pipeline);
			_dataSupplierKeyColumnsUpdater.AddSourceTableColumnToKeys((IPipeline)_pipeline);
			_dataSupplierMappingsUpdater.AddSourceTableColumnRelationshipMappings(_pipeline.ToEnumerable(), _model.AllPipelines);
		}
	}
}
