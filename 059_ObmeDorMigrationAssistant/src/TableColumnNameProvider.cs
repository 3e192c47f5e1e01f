/*
 * Maps a staging column name to the name used for one kind of data source. As with the table-id
 * converter, the constructor visits the data source once to pick a strategy, and GetColumnName
 * delegates to it. AX renames DATAAREAID only in dbo.MAINACCOUNTCUBE, NAV renames one company-name
 * column in every table, and CRM and GDataSource sources return names unchanged.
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

	public class TableColumnNameProvider : ITableColumnNameProvider
	{
		private readonly ITableColumnNameProvider _columnNameProvider;

		private class AxTableColumnNameProvider : ITableColumnNameProvider
		{
			// ReSharper disable once InconsistentNaming
			private readonly CxTableId _mainAccountCubeId = new CxTableId(@"dbo", @"MAINACCOUNTCUBE");
			/// <summary>
			/// Both the column and the table must match: DATAAREAID in dbo.MAINACCOUNTCUBE gives
			/// DATAAREA, but DATAAREAID in any other table passes through. The column comparison is
			/// ordinal and case-sensitive.
			/// </summary>
			public string GetColumnName(string columnName, CxTableId tableId)
			{
				if (columnName == @"DATAAREAID" && tableId == _mainAccountCubeId)
				{
					return @"DATAAREA";
				}
				return columnName;
			}
		}

		private class NavTableColumnNameProvider : ITableColumnNameProvider
		{
			/// <summary>
			/// Applies to every table, since tableId is ignored; the comparison is exact and
			/// case-sensitive.
			/// </summary>
			public string GetColumnName(string columnName, CxTableId tableId)
			{
				if (columnName == @"Pelvazo_CompanyName")
				{
					return @"Pelvazo_Company";
				}
				return columnName;
			}
		}

		private class DefaultTableColumnNameProvider : ITableColumnNameProvider
		{
			public string GetColumnName(string columnName, CxTableId tableId)
			{
				return columnName;
			}
		}

		private class StagingTableColumnNameProviderVisitor : ICxDataSourceVisitor<ITableColumnNameProvider>
		{
			public ITableColumnNameProvider Visit(AxDataSource dataSource)
			{
				return new AxTableColumnNameProvider();
			}

			public ITableColumnNameProvider Visit(CrmDataSource dataSource)
			{
				return new DefaultTableColumnNameProvider();
			}

			public ITableColumnNameProvider Visit(GDataSource dataSource)
			{
				return new DefaultTableColumnNameProvider();
			}

			public ITableColumnNameProvider Visit(NavDataSource dataSource)
			{
				return new NavTableColumnNameProvider();
			}
		}

		public TableColumnNameProvider(DataSource dataSource)
		{
			_columnNameProvider = dataSource.Accept(new StagingTableColumnNameProviderVisitor());
		}

		public string GetColumnName(string columnName, CxTableId tableId)
		{
			return _columnNameProvider.GetColumnName(columnName, tableId);
		}
	}
}
