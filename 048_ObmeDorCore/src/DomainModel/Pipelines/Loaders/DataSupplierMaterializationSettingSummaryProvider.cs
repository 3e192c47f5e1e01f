/*
 * Builds a DataSupplierMaterializationSettingSummary for one data supplier from its identity (data
 * source id as text, source schema and table, data source code) and four sub-summaries taken from
 * injected providers. For the data source settings part, the given overrides are first merged onto
 * the data source's base settings, and the result is then summarized and sorted by key. The loader
 * override, clause and global date filter parts each go straight to their own provider with the
 * matching input. The class holds only the providers handed to its constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public class DataSupplierMaterializationSettingSummaryProvider : IDataSupplierMaterializationSettingSummaryProvider
	{
		#region Initialization

		public DataSupplierMaterializationSettingSummaryProvider(FromSourceLoaderOverrideSettingSummaryProvider loaderOverrideSettingSummaryProvider,
																 LoaderClauseSettingSummaryProvider loaderClauseSettingSummaryProvider,
																 IDataSourceSettingSummaryProvider dataSourceSettingsSummaryProvider,
																 IEffectiveOverridableDataSourceSettingsProvider effectiveOverridableDataSourceSettingsProvider,
																 ILoaderGlobalDateFilterSettingsSummaryFactory loaderGlobalDateFilterSettingsSummaryFactory)
		{
			_loaderOverrideSettingSummaryProvider = loaderOverrideSettingSummaryProvider;
			_loaderClauseSettingSummaryProvider = loaderClauseSettingSummaryProvider;
			_dataSourceSettingsSummaryProvider = dataSourceSettingsSummaryProvider;
			_effectiveOverridableDataSourceSettingsProvider = effectiveOverridableDataSourceSettingsProvider;
			_loaderGlobalDateFilterSettingsSummaryFactory = loaderGlobalDateFilterSettingsSummaryFactory;
		}

		#endregion

		#region Public Methods

		public DataSupplierMaterializationSettingSummary SummarizeSettings(IReadOnlyModel model,
																		   IDataSupplier dataSupplier,
																		   IParameterResolver parameterResolver,
																		   IDataSourceSettingOverrides dataSourceSettingsOverrides,
																		   LoaderFilterSettings filterSettings,
																		   FromSourceLoaderOverrideSettings overrideSettings,
																		   LoaderGlobalDateFilterSettings globalDateFilterSettings,
																		   CancellationToken cancellationToken)
		{
			// Arguments follow the summary's constructor order: id, schema, table, code, then data
			// source settings, loader overrides, clauses and global date filter. DataSource and
			// SourceTable are read directly, so the supplier must have both set.
			return new DataSupplierMaterializationSettingSummary( dataSupplier.DataSource.Id.ToString(),
																  dataSupplier.SourceTable.Schema,
																  dataSupplier.SourceTable.Table,
																  dataSupplier.DataSource.Code,
																  SummarizeDataSourceSettings( dataSupplier, dataSourceSettingsOverrides, cancellationToken ),
																  _loaderOverrideSettingSummaryProvider.SummarizeSettings( overrideSettings ),
																  _loaderClauseSettingSummaryProvider.SummarizeSettings( parameterResolver, filterSettings ),
																  _loaderGlobalDateFilterSettingsSummaryFactory.CreateSummary( model, globalDateFilterSettings ) );
		}

		#endregion

		#region Non-Public Methods

		/// <summary>
		/// Resolves the effective settings first, then summarizes them, so overrides are already
		/// applied before the summary provider sees the values.
		/// </summary>
		IReadOnlyList<ISDataSourceSetting> SummarizeDataSourceSettings(IDataSupplier dataSupplier, IDataSourceSettingOverrides dataSourceSettingsOverrides, CancellationToken cancellationToken)
		{
			DataSourceEffectiveSettings overrideSettings = _effectiveOverridableDataSourceSettingsProvider.GetOverrideSettingsForDataSource( dataSupplier.DataSource, dataSourceSettingsOverrides, cancellationToken );

			// Sorting by key gives a fixed order whatever order the summary provider yields, so
			// keys b, a, c come out as a, b, c. ToList stores the sorted result instead of a
			// deferred query that would sort again on each enumeration.
			return _dataSourceSettingsSummaryProvider.SummarizeSettings( overrideSettings.Settings )
													 .OrderBy( kv => kv.Key )
													 .ToList();
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Assigned once in the constructor and only read afterwards.
		/// </summary>
		FromSourceLoaderOverrideSettingSummaryProvider _loaderOverrideSettingSummaryProvider;
		LoaderClauseSettingSummaryProvider _loaderClauseSettingSummaryProvider;
		IDataSourceSettingSummaryProvider _dataSourceSettingsSummaryProvider;
		IEffectiveOverridableDataSourceSettingsProvider _effectiveOverridableDataSourceSettingsProvider;
		ILoaderGlobalDateFilterSettingsSummaryFactory _loaderGlobalDateFilterSettingsSummaryFactory;

		#endregion
	}
}
