/*
 * Builds and configures loaders that read a table from a configured data source.
 * CreateFromDataSourceTableLoader produces the initial loader state and picks a load type from the
 * source's capabilities. ConfigureLoader then fills an existing loader in a fixed order: schema
 * refresh, default column selection, default filter, and finally the load type and automatic load
 * settings. The private helpers choose which columns are selected by default and which timestamp
 * column feeds the automatic settings.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class LoaderFactory
{
	private readonly IDataSourceReferenceStateFactory _domainReferenceProvider;
	private readonly IDefaultSourceFilterProvider _defaultSourceFilterProvider;
	private readonly IFromDataSourceTableLoaderSourceSchemaRefresher _fromDataSourceTableLoaderSourceSchemaRefresher;
	/// <summary>
	/// Caps the default column selection. Wider tables get only the first columns after required
	/// ones are moved to the front.
	/// </summary>
	private const int MaxDefaultSelectedColumns = 200;

	public LoaderFactory(IDataSourceReferenceStateFactory domainReferenceProvider,
		IDefaultSourceFilterProvider defaultSourceFilterProvider, IFromDataSourceTableLoaderSourceSchemaRefresher fromDataSourceTableLoaderSourceSchemaRefresher)
	{
		_domainReferenceProvider = domainReferenceProvider;
		_defaultSourceFilterProvider = defaultSourceFilterProvider;
		_fromDataSourceTableLoaderSourceSchemaRefresher = fromDataSourceTableLoaderSourceSchemaRefresher;
	}

	public async Task<IFromDataSourceTableLoaderState> CreateFromDataSourceTableLoader(IConfiguredDataSource dataSource, Pelvazo.DataSource.Api.Common.Schema.VirtualTableId primaryTableId, AdditionalTablesSelection additionalTablesSelection, CancellationToken cancellationToken)
	{
		IDataSourceReferenceState dataSourceReference = _domainReferenceProvider.CreateReferenceState(dataSource);
		Pelvazo.DataSource.Api.Common.Schema.VirtualTableId primaryVirtualTableId = primaryTableId;
		AdditionalTablesSelection tablesSelection = additionalTablesSelection;
		Pelvazo.DataSource.Api.Metadata.Model.IDataSourceCapabilities capabilities = await dataSource.GetCapabilitiesAsync(cancellationToken).ConfigureAwait(false);
		SourceLoadType sourceLoadType = SourceLoadTypeHelper.GetDefaultSourceLoadType(capabilities);
		return new FromDataSourceTableLoaderState(dataSourceReference, primaryVirtualTableId, tablesSelection, sourceLoadType);
	}

	public async Task ConfigureLoader(IFromDataSourceTableLoader loader, CancellationToken cancellationToken)
	{
		// Awaited before any schema reads below, so the column selection and filter work from
		// whatever schema the refresher leaves on the loader.
		await _fromDataSourceTableLoaderSourceSchemaRefresher.RefreshSourceSchema(loader, cancellationToken).ConfigureAwait(false);
		DefaultSelectedColumns(loader).ForEach(loader.ColumnSelection.AddColumn);
		IConfiguredDataSource dataSource = loader.DataSource.Resolve();
		IDefaultSourceFilterProvider filterProvider = _defaultSourceFilterProvider;
		IConfiguredDataSource filterDataSource = dataSource;
		Pelvazo.DataSource.Api.Common.Schema.VirtualTableId primarySourceTable = loader.PrimarySourceTable;
		ISourceSchema primarySourceTableSchema = loader.PrimarySourceTableSchema;
		string[] sourceColumnNames;
		if (primarySourceTableSchema == null)
		{
			sourceColumnNames = null;
		}
		else
		{
			sourceColumnNames = primarySourceTableSchema.Columns.Select((SourceSchemaColumn c) =>
			{
				return c.Name;
			}).ToArray();
		}
		// A loader with no primary table schema still asks for a default filter, passing an empty
		// column list instead of null.
		string[] columnNames = sourceColumnNames ?? global::System.Array.Empty<string>();
		IMutableClauseGroup<LoaderClause> mutableClauseGroup = await filterProvider.GetDefaultFilter(filterDataSource, primarySourceTable, columnNames, cancellationToken).ConfigureAwait(false);
		loader.FilterSettings.RootClauseGroup.SetLogicalOperator(mutableClauseGroup.LogicalOperator);
		// The root group is kept and its operator and children are overwritten. The provider's
		// children go through CloneNode rather than being attached directly.
		loader.FilterSettings.RootClauseGroup.SetChildren(mutableClauseGroup.Children.Select((IMutableFilterNode<LoaderClause> c) => c.CloneNode()));
		Pelvazo.DataSource.Api.Metadata.Model.IDataSourceCapabilities capabilities = await dataSource.GetCapabilitiesAsync(cancellationToken).ConfigureAwait(false);
		// With the switch on, every configured loader gets Auto loading. Otherwise, only sources
		// whose primary table timestamp is reported untrustworthy are forced to full refresh, and
		// the rest keep their current load type.
		if (ModellerCoreSwitch.AutoByDefault.Enabled)
		{
			loader.SourceLoadType = SourceLoadType.Auto;
			loader.AutoLoadSettings = CreateDefaultLoadSettings(loader, dataSource, capabilities);
		}
		else if (capabilities.HasUntrustworthyTimestamp(loader.PrimarySourceTable))
		{
			loader.SourceLoadType = SourceLoadType.FullRefresh;
			loader.ConfiguredSourceIncrementalSettings = new ConfiguredSourceIncrementalSettings(null);
		}
	}

	private static System.Collections.Generic.IEnumerable<ColumnId> DefaultSelectedColumns(IFromDataSourceTableLoader loader)
	{
		IncrementalLoadTimestampColumnSettings dataSourceIncrementaLoadSettings = loader.DataSource.Resolve().IncrementalLoadSettings;
		// Puts required columns first: OrderByDescending places true before false and is stable,
		// so schema order holds within each group. For example, 250 columns with 3 keys at
		// positions 240 to 242 select those 3 keys plus the first 197 other columns.
		return loader.SourceTableSchema.Columns.OrderByDescending(c => IsRequiredColumn(c, dataSourceIncrementaLoadSettings)).Take(MaxDefaultSelectedColumns).Select(GetColumnIdFromSourceColumn);
	}

	/// <summary>
	/// A column counts as required when it is a key, is marked required, or has exactly the data
	/// source's incremental timestamp column name (case-sensitive string equality). Missing
	/// settings never match.
	/// </summary>
	private static bool IsRequiredColumn(SourceSchemaColumn sourceColumn, IncrementalLoadTimestampColumnSettings dataSourceIncrementaLoadSettings)
	{
		if (!sourceColumn.IsKey && !sourceColumn.IsRequired)
		{
			return dataSourceIncrementaLoadSettings?.ColumnName == sourceColumn.Name;
		}
		return true;
	}

	private static ColumnId GetColumnIdFromSourceColumn(SourceSchemaColumn sourceColumn)
	{
		return FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(sourceColumn);
	}

	private static AutoLoadSettings CreateDefaultLoadSettings(
		IFromDataSourceTableLoader loader,
		IConfiguredDataSource dataSource,
		Pelvazo.DataSource.Api.Metadata.Model.IDataSourceCapabilities capabilities)
	{
		var created = dataSource.AutoSourceLoadDefaults?.CreatedTimestampColumn;
		// A modified column from the source's defaults wins. Only when it is absent is the
		// incremental column tried, and that may also give null.
		var modified = dataSource.AutoSourceLoadDefaults?.ModifiedTimestampColumn ?? GetUsableIncrementalColumn(loader, dataSource);
		bool deleted = capabilities.SupportsRowDeletes;
		// Added-and-modified (a created column) and all rows both keep every row active here:
		// this version's range has no created-only value apart from Inactive.
		var timestampMapping = ActiveDataRange.AllActive;
		return new AutoLoadSettings(created, modified,
			deleted, timestampMapping);
	}

	/// <summary>
	/// Returns the data source's incremental column name only when it is non-empty, exists in the
	/// loader's source schema and has a date or date-time type. Otherwise it returns null.
	/// </summary>
	private static string GetUsableIncrementalColumn(IFromDataSourceTableLoader loader, IConfiguredDataSource dataSource)
	{
		string wouldBeIncrementalColumn = dataSource.IncrementalLoadSettings.ColumnName;
		if (wouldBeIncrementalColumn.IsNotEmpty())
		{
			IColumn column = loader.SourceSchema.GetColumnByName(new DatabaseName(wouldBeIncrementalColumn));
			if (column != null)
			{
				//Only allow Date related columns
				bool isDateDataType = column.DataType.Match(
					_ => false,
					_ => false,
					_ => true, //Date_Time
					_ => false,
					_ => false,
					_ => false,
					_ => true, //Date
					_ => false);
				if (isDateDataType)
				{
					return wouldBeIncrementalColumn;
				}
			}
		}

		return null;
	}
}
