/*
 * Turns a staging table id into a CxTableId using a rule chosen by the kind of data source. The
 * constructor runs a visitor over the data source once and keeps the strategy it returns, and
 * Convert then delegates to that strategy. CRM sources get a converter that blanks the schema,
 * while AX, GDataSource and NAV sources keep the schema and table as given.
 */
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.MigrationAssistant.CubeXpress;
using ObmeDor.MigrationAssistant.CubeXpress.Sources;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Ax;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Crm;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.GSource;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Nav;

namespace ObmeDor.MigrationAssistant
{
	using DataSource = ObmeDor.MigrationAssistant.CubeXpress.Sources.DataSource;

	public class StagingTableIdToNamedTableIdConverter : IStagingTableIdToNamedTableIdConverter
	{
		private readonly IStagingTableIdToNamedTableIdConverter _converter;

		private class DefaultStagingTableIdToNamedTableIdConverter : IStagingTableIdToNamedTableIdConverter
		{
			public CxTableId Convert(StagingTableId stagingTableId)
			{
				return new CxTableId(stagingTableId.SourceSchemaRef, stagingTableId.SourceTableRef);
			}
		}

		private class CrmStagingTableIdToNamedTableIdConverter : IStagingTableIdToNamedTableIdConverter
		{
			/// <summary>
			/// Only the table part survives, so ids that differ only in schema collapse:
			/// dbo.Account and other.Account both become ("", Account).
			/// </summary>
			public CxTableId Convert(StagingTableId stagingTableId)
			{
				// CRM tables are always in a schema named dbo. Easier to ignore the schema in the configuration.
				return new CxTableId("", stagingTableId.SourceTableRef);
			}
		}

		/// <summary>
		/// Each Visit overload picks the converter for one data source kind; only CRM differs from
		/// the default.
		/// </summary>
		private class StagingTableIdToNamedTableIdConverterVisitor : ICxDataSourceVisitor<IStagingTableIdToNamedTableIdConverter>
		{
			public IStagingTableIdToNamedTableIdConverter Visit(AxDataSource dataSource)
			{
				return new DefaultStagingTableIdToNamedTableIdConverter();
			}

			public IStagingTableIdToNamedTableIdConverter Visit(CrmDataSource dataSource)
			{
				return new CrmStagingTableIdToNamedTableIdConverter();
			}

			public IStagingTableIdToNamedTableIdConverter Visit(GDataSource dataSource)
			{
				return new DefaultStagingTableIdToNamedTableIdConverter();
			}

			public IStagingTableIdToNamedTableIdConverter Visit(NavDataSource dataSource)
			{
				return new DefaultStagingTableIdToNamedTableIdConverter();
			}
		}

		/// <summary>
		/// The strategy is fixed for the life of this object, so a converter built for one source
		/// should not be reused for another.
		/// </summary>
		public StagingTableIdToNamedTableIdConverter(DataSource dataSource)
		{
			_converter = dataSource.Accept(new StagingTableIdToNamedTableIdConverterVisitor());
		}

		public CxTableId Convert(StagingTableId stagingTableId)
		{
			return _converter.Convert(stagingTableId);
		}
	}
}
