/*
 * Builds one pipeline summary view model for each pipeline the resource properties provider lists,
 * and picks a loader summary by the kind of loader info. The result is lazy, so each enumeration
 * reads Pipelines again and builds new view models.
 */
using ObmeDor.UI.Models.Pipeline.Summary;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.ViewModels;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.Pipeline
{
	public class PipelineSummaryViewModelsFactory : IPipelineSummaryViewModelsFactory
	{
		IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider;

		public PipelineSummaryViewModelsFactory(IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider)
		{
			this.modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
		}

		public IEnumerable<PipelineSummaryViewModel> Create()
		{
			return modelSubResourcePropertiesProvider.Pipelines
					.Select(CreatePipelineSummaryViewModel);
		}

		static PipelineSummaryViewModel CreatePipelineSummaryViewModel(ResourceProperties resourceProperties)
		{
			// Requires the extended properties of every listed pipeline to be pipeline properties;
			// any other type makes the cast throw InvalidCastException during enumeration.
			var pipelineProperties = (PipelineResourceProperties)resourceProperties.ExtendedProperties;
			// When LoaderInfo is null, the summary gets a null loader. Otherwise Match calls
			// exactly one lambda for the loader's kind. The data entry and warehouse query
			// variants ignore their info because their summaries hold no settings.
			return new PipelineSummaryViewModel(
				resourceProperties,
				pipelineProperties.LoaderInfo?.Match<ILoaderSummaryViewModel>(
					dataSourceTableLoader: dataSourceTableLoader => new FromDataSourceTableLoaderSummaryViewModel(dataSourceTableLoader),
					dataSourceQueryLoader: dataSourceQueryLoader => new FromDataSourceQueryLoaderSummaryViewModel(dataSourceQueryLoader),
					dateSettingsLoader: dateSettingsLoader => new FromDateSettingsLoaderSummaryViewModel(dateSettingsLoader),
					dataEntryLoader: _ => new FromDataEntryLoaderSummaryViewModel(),
					pipelineLoader: pipelineLoader => new FromPipelineLoaderSummaryViewModel(pipelineLoader),
					warehouseQueryLoader: _ => new FromWarehouseQueryLoaderSummaryViewModel())
			);
		}
	}
}
