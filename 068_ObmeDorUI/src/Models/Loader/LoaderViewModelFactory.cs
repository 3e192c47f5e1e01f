/*
 * Chooses and builds the loader view model that matches the kind of loader a pipeline has. The
 * factory is constructed once with every service that any loader view model needs. Build passes
 * each kind only part of that set.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Models.Loader
{
	public class LoaderViewModelFactory
	{
		private readonly IDataSourceFinder _dataSourceFinder;
		private readonly DateSettingsViewModelFactory _dateSettingsViewModelFactory;
		private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
		private readonly IMetadataBasedDataSourceSettingsViewModelBuilder _metadataBasedDataSourceSettingsViewModelBuilder;
		private readonly IDataSourceSettingDictionaryConverter _dataSourceSettingDictionaryConverter;
		private readonly GlobalDateFilterSettingsViewModelFactory _globalDateFilterSettingsViewModelFactory;
		private readonly IDataSourceVersionChecker _dataSourceVersionChecker;
		private readonly IIsSystemColumnJudge _isSystemColumnJudge;

		/// <summary>
		/// All eight dependencies are stored as given, and each is used only inside Build.
		/// </summary>
		public LoaderViewModelFactory(IDataSourceFinder dataSourceFinder,
			DateSettingsViewModelFactory dateSettingsViewModelFactory, 
			ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
			IMetadataBasedDataSourceSettingsViewModelBuilder metadataBasedDataSourceSettingsViewModelBuilder,
			IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter,
			GlobalDateFilterSettingsViewModelFactory globalDateFilterSettingsViewModelFactory,
			IDataSourceVersionChecker dataSourceVersionChecker,
			IIsSystemColumnJudge isSystemColumnJudge)
		{
			_dataSourceFinder = dataSourceFinder;
			_dateSettingsViewModelFactory = dateSettingsViewModelFactory;
			_dataSourceMetadataProvider = dataSourceMetadataProvider;
			_metadataBasedDataSourceSettingsViewModelBuilder = metadataBasedDataSourceSettingsViewModelBuilder;
			_dataSourceSettingDictionaryConverter = dataSourceSettingDictionaryConverter;
			_globalDateFilterSettingsViewModelFactory = globalDateFilterSettingsViewModelFactory;
			_dataSourceVersionChecker = dataSourceVersionChecker;
			_isSystemColumnJudge = isSystemColumnJudge;
		}

		/// <summary>
		/// Match picks one lambda by the pipeline's loader kind, and its result is returned as the
		/// common LoaderViewModel base type. Six kinds are handled: data source table, data source
		/// query, date settings, data entry, pipeline and warehouse query.
		/// </summary>
		public LoaderViewModel Build(IPipeline pipeline)
		{
			// The table and query cases take the same five data source services in the same order.
			// The date settings case receives the whole case object instead of its Loader,
			// together with both date factories. The data entry case receives only the system
			// column judge. The pipeline and warehouse query cases receive their loader alone,
			// with no services.
			return pipeline.Match<LoaderViewModel>(
				dataSourceTableLoader => new FromDataSourceTableLoaderViewModel(_dataSourceFinder, 
					dataSourceTableLoader.Loader,
					_dataSourceMetadataProvider,
					_metadataBasedDataSourceSettingsViewModelBuilder,
					_dataSourceSettingDictionaryConverter,
					_dataSourceVersionChecker),
				dataSourceQueryLoader => new FromDataSourceQueryLoaderViewModel(_dataSourceFinder,
					dataSourceQueryLoader.Loader,
					_dataSourceMetadataProvider,
					_metadataBasedDataSourceSettingsViewModelBuilder,
					_dataSourceSettingDictionaryConverter,
					_dataSourceVersionChecker),
				dateSettingsLoader => new FromDateSettingsLoaderViewModel(dateSettingsLoader, _dateSettingsViewModelFactory, _globalDateFilterSettingsViewModelFactory),
				dataEntryLoader => new FromDataEntryLoaderViewModel(dataEntryLoader.Loader, _isSystemColumnJudge),
				pipelineLoader => new FromPipelineLoaderViewModel(pipelineLoader.Loader),
				warehouseQueryLoader => new FromWarehouseQueryLoaderViewModel(warehouseQueryLoader.Loader));
		}
	}
}
