namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
	/// <summary>
	/// Features a data source declares. Most are nullable, and a null value is left for the
	/// consumer to interpret.
	/// </summary>
	public class MDataSourceCapabilities
	{
		/// <summary>
		/// Flag to say the DataSource has a concept of security, requiring a RelatedRecords be returned for each record at query time.
		/// </summary>
		public bool? HasSecurity { get; set; }

		/// <summary>
		/// Flag to say that the DataSource will describe all relationships on the table.  When false Pelvazo will find foreign keys on each table individually.
		/// </summary>
		public bool? ProvidesAllRelationships { get; set; }

		/// <summary>
		/// Flags to say if the datasource is queryable and if it is, if queries will be fast.
		/// <see cref="MQueryable"/>
		/// </summary>
		public MQueryable IsQueryable { get; set; }

		/// <summary>
		/// Flags to say if the Datasource supports additional filters.  When False a row limiting condition for a table will be be created instead.
		/// </summary>
		public bool? IsFilterable { get; set; }

		/// <summary>
		/// If the DataSource IsFilterable this is an optional list of tables that do not support filtering
		/// </summary>
		public MVirtualTableId[]? UnfilterableTables { get; set; }

		/// <summary>
		/// Controls which tables the source will expect to be asked <see cref="IDataSourceServer.GetTableDescription"/>.
		/// </summary>
		public MTableDescriptionCapabilities? TableDescriptions { get; set; }

		/// <summary>
		/// Flag to say the DataSource has a well defined concept of trustworthy created and modified columns and those columns should be used in preference to any identified by naming conventions.
		/// </summary>
		public bool? HasDefaultFilters { get; set; }

		/// <summary>
		/// Flag to say that the data source has a concept of trustworthy created/modified columns but that those columns can be inaccurate. When looking for the rows to sync the indicator columns will be ignored.
		/// </summary>
		public bool? HasUntrustworthyDataTypes { get; set; }

		/// <summary>
		/// Flag to say that the DataSource is known to delete rows frequently so queries for active data must always use HDSS/destination lookups in place of row indicator values.
		/// </summary>
		public bool? HasFrequentDeletions { get; set; }

		/// <summary>
		/// Flag to say that the data source will describe table keys.
		/// If false then Pelvazo will attempt to make up keys based on metadata name convention hints.
		/// </summary>
		public bool? HasKeys { get; set; }

		/// <summary>
		/// Flag to say that the state engine cannot compare two fields for equality. This is used in matching natural keys in the insert/delete detection query.
		/// This can be solved by the JOINs instead.
		/// </summary>
		public bool? CannotCompareColumnsWithColumns { get; set; }

		/// <summary>
		/// Flag to say the DataSource offers a concept of Relationships on tables and the keys involved in them.
		/// When false no relationships will be sycned to Pelvazo.
		/// </summary>
		public bool? HasRelationships { get; set; }

		/// <summary>
		/// Flag to say that the datasource relationships provides the concept of Lookups.  This enables the sharing of lookups.
		/// AllowSharingLookups will still need to be true for lookups to be onlined.
		/// </summary>
		public bool? HasLookups { get; set; }

		/// <summary>
		/// Flag to say the DataSource offers a concept of analytical objects. Relationships and sensitvity indicators will not be defined for Virtual Tables of type Analytical/
		/// </summary>
		public bool? HasAnalytics { get; set; }

		/// <summary>
		/// Flag to say the DataSource has a table that will be joined between on query
		/// </summary>
		public bool? HasCrossDataSourceKey { get; set; }

		/// <summary>
		/// Flag to say whether the DataSource has a concept of one table made up of multiple other tables.
		/// </summary>
		public bool? HasCompositeTables { get; set; }

		/// <summary>
		/// Flag to say whether the source has a related concept of multiple companies and will be passed the chosen companies at query time.
		/// </summary>
		public MCompanyOptions? CompanyOptions { get; set; }

		/// <summary>
		/// Flag to say whether the DataSource has a concept of updating a timestamp column on every row even if nothing else changes that we must downgrade to row hash sync
		/// </summary>
		public MVirtualTableId[]? TablesWithUntrustworthingTimestamp { get; set; }

		/// <summary>
		/// Flag to say the data source returns collations for tables.  If not the column level settings will be reported as default for a given data type.
		/// </summary>
		public bool? HasCollation { get; set; }

		/// <summary>
		/// Flags to say the data source offers the use of interactive oauth.
		/// </summary>
		public MInteractiveOAuthOptions? InteractiveOAuthOptions { get; set; }

		/// <summary>
		/// Flag to say the data source only supports the use of incremental filters
		/// </summary>
		public bool? IncrementalFiltersOnly { get; set; }

		/// <summary>
		/// Flag to say this data source supports deleting rows
		/// </summary>
		public bool? SupportsRowDeletes { get; set; }
	}
}
