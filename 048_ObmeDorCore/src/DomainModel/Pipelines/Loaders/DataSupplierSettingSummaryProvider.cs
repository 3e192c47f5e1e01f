/*
 * Builds a DataSupplierSettingSummary for a virtual data supplier from the data source id as text,
 * the schema and table from TableId, the data source code, the sorted effective data source
 * settings and the loader clause summary. The steps match
 * DataSupplierMaterializationSettingSummaryProvider, but this class has no loader override or
 * global date filter part, and the table comes from TableId instead of SourceTable. The effective
 * settings come from merging the given overrides onto the data source's base settings, then
 * summarizing them and ordering them by key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	/// <summary>
	/// Registered as one shared instance, and it keeps no per-call state of its own.
	/// </summary>
	[SingleInstance]
	public class DataSupplierSettingSummaryProvider
	{
		public DataSupplierSettingSummaryProvider(IDataSourceSettingSummaryProvider dataSourceSettingsSummaryProvider,
												  LoaderClauseSettingSummaryProvider loaderClauseSettingSummaryProvider,
												  IEffectiveOverridableDataSourceSettingsProvider effectiveOverridableDataSourceSettingsProvider )
		{
			_dataSourceSettingsSummaryProvider = dataSourceSettingsSummaryProvider;
			_loaderClauseSettingSummaryProvider = loaderClauseSettingSummaryProvider;
			_effectiveOverridableDataSourceSettingsProvider = effectiveOverridableDataSourceSettingsProvider;
		}

		public DataSupplierSettingSummary SummarizeSettings(IParameterResolver parameterResolver, IVirtualDataSupplier dataSupplier, IDataSourceSettingOverrides dataSourceSettingsOverrides, LoaderFilterSettings filterSettings, CancellationToken cancellationToken)
		{
			return new DataSupplierSettingSummary( dataSupplier.DataSource.Id.ToString(),
												   dataSupplier.TableId.Schema,
												   dataSupplier.TableId.Table,
												   dataSupplier.DataSource.Code,
												   SummarizeDataSourceSettings( dataSupplier, dataSourceSettingsOverrides, cancellationToken ),
												   _loaderClauseSettingSummaryProvider.SummarizeSettings( parameterResolver, filterSettings ) );
		}

		IReadOnlyList<ISDataSourceSetting> SummarizeDataSourceSettings( IVirtualDataSupplier dataSupplier, IDataSourceSettingOverrides dataSourceSettingsOverrides, CancellationToken cancellationToken )
		{
			DataSourceEffectiveSettings overrideSettings = _effectiveOverridableDataSourceSettingsProvider.GetOverrideSettingsForDataSource( dataSupplier.DataSource, dataSourceSettingsOverrides, cancellationToken );

			// Ordered by key and copied into a list, so repeated reads see the same order without
			// sorting again.
			IReadOnlyList<ISDataSourceSetting> effectiveSettings = _dataSourceSettingsSummaryProvider.SummarizeSettings( overrideSettings.Settings ).OrderBy( kv => kv.Key )
																																			  .ToList();

			return effectiveSettings;
		}

		#region Data Members

		IDataSourceSettingSummaryProvider _dataSourceSettingsSummaryProvider;
		LoaderClauseSettingSummaryProvider _loaderClauseSettingSummaryProvider;
		IEffectiveOverridableDataSourceSettingsProvider _effectiveOverridableDataSourceSettingsProvider;

		#endregion
	}
}
