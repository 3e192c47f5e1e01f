/*
 * Turns Chart of Accounts rows stored in the warehouse into sum members for a hierarchy.
 * GeneratePelvazoCalculations resolves the required columns from the pipeline schema and checks
 * that the account number column is the primary key. It then reads the rows whose
 * Pelvazo_Calculation value is not null and builds one member per row. Each row's calculation
 * value is JSON that the rollup deserializer turns into child accounts and an optional calculation
 * parent. These become member keys that share the row's other key values. Missing columns raise
 * ChartOfAccountsRequiredColumnMissingException, and key checks that fail raise
 * ChartOfAccountsInvalidConfigurationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using static Pelvazo.Utilities.SafeUtils;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts
{
	[SingleInstance]
	public class DynamicsAxChartOfAccountsPelvazoCalculationsGenerator
	{
		private readonly IDynamicsAxChartOfAccountsPelvazoCalculationsRowsReader _chartOfAccountsPelvazoCalculationsRowsReader;
		private readonly HierarchyAccountRollupDeserializer _hierarchyAccountRollupDeserializer;

		public DynamicsAxChartOfAccountsPelvazoCalculationsGenerator(
			IDynamicsAxChartOfAccountsPelvazoCalculationsRowsReader chartOfAccountsPelvazoCalculationsRowsReader, 
			HierarchyAccountRollupDeserializer hierarchyAccountRollupDeserializer)
		{
			_chartOfAccountsPelvazoCalculationsRowsReader = chartOfAccountsPelvazoCalculationsRowsReader;
			_hierarchyAccountRollupDeserializer = hierarchyAccountRollupDeserializer;
		}

		private static String PelvazoCalculationColumnName => "Pelvazo_Calculation";

		public IEnumerable<ILoaderSumMember> GeneratePelvazoCalculations( 
			IWarehouseCommandExecutor commandExecutor,
			IWarehouseTableId warehouseTableId,
			IPipelineTableSchema schema,
			IPipelineAnalytics analytics,
			IDynamicsAxChartOfAccountsColumnNames chartOfAccountsSchema,
			CancellationToken cancellationToken)
		{
			var pelvazoCalculationColumn = GetColumnAndThrowIfNotExist( schema, PelvazoCalculationColumnName );
			var accountNumberColumn = GetColumnAndThrowIfNotExist( schema, chartOfAccountsSchema.AccountNumber );
			var memberColumn = GetMemberColumn( schema, analytics, accountNumberColumn );
			var companyColumn = GetColumnByNameWithFallbackToId( schema, chartOfAccountsSchema.Company );

			// Both key checks run before any warehouse read, so a misconfigured table fails
			// without querying data.
			if ( !analytics.IsKey( accountNumberColumn.Id ) )
				throw new ChartOfAccountsInvalidConfigurationException( $"The {accountNumberColumn.Name.Database} column must be a key column" );

			if ( analytics.PrimaryKeyColumnId != accountNumberColumn.Id )
				throw new ChartOfAccountsInvalidConfigurationException( $"The {accountNumberColumn.Name.Display} column must be the primary key" );

			// The display name comes from the name column set on the account number attribute,
			// resolved against the schema. When no name column is set, or it does not resolve, the
			// account number column supplies the name.
			var nameColumn = (Safe( analytics[accountNumberColumn.Id ].AttributeAnalytics.NameColumn, n => n.Resolve( schema )?.Name.Database )
			                  ?? accountNumberColumn.Name.Database);

			var table = _chartOfAccountsPelvazoCalculationsRowsReader.GetWarehouseData( commandExecutor, warehouseTableId,
			                                                                        pelvazoCalculationColumn.Name.Database,
			                                                                        cancellationToken);

			// Lists every key column, including the account number. GeneratePelvazoCalculation
			// removes the account number column from this list for each row.
			var keyColumns = schema.Columns.Where( c => analytics.IsKey( c.Id ) ).ToList();

			// ToList converts the rows now, so JSON deserialization errors are thrown from this
			// call rather than during later enumeration. The company column name is passed as null
			// when the schema has no company column.
			return table.Rows.Select( row => GeneratePelvazoCalculation( row, table.Schema, memberColumn, nameColumn, accountNumberColumn,
			                                                         pelvazoCalculationColumn, keyColumns, Safe(companyColumn, c => c.Name.Database)) ).ToList();
		}

		/// <summary>
		/// The member is attached to the column shown as a hierarchy when one exists, and to the
		/// account number column otherwise.
		/// </summary>
		private static IColumn GetMemberColumn( IPipelineTableSchema schema, IPipelineAnalytics analytics, IColumn accountNumberColumn )
		{
			return GetParentChildColumn( schema, analytics ) ?? accountNumberColumn;
		}

		private static IColumn GetParentChildColumn( IPipelineTableSchema schema, IPipelineAnalytics analytics )
		{
			var id = analytics.ColumnAnalytics
			                  .FirstOrDefault(
			                                  a => a.Value.AttributeAnalytics.AttributeDisplayType == AttributeDisplayType.Hierarchy )
			                  .Key;

			// When no column has the hierarchy display type, FirstOrDefault returns a default
			// entry whose Key is null.
			if ( id == null )
				return null;

			return schema[id];
		}

		private ILoaderSumMember GeneratePelvazoCalculation( IDataRow row, IDataTableSchema schema, IColumn memberColumn, DatabaseName nameColumn,
		                                                 IColumn accountNumberColumn, IColumn pelvazoCalculationColumn,
		                                                 IEnumerable<IColumn> keyColumns,
		                                                 DatabaseName companyColumn)
		{
			// Example: take key columns Company and AccountNum and a row with Company=US01 and
			// AccountNum=1000. Here this holds {Company: US01}, and the member key becomes
			// {Company: US01, AccountNum: 1000}. A child 1100 becomes {Company: US01, AccountNum:
			// 1100}, so children and parent keep the row's company.
			var staticMemberKeyValues = keyColumns.Except( accountNumberColumn.ToEnumerableOrEmpty( ) )
			                                      .ToDictionary( c => c.Name.Database,
			                                                     c => row[ schema.Ordinal( c.Name.Database ) ].ToString() );

			var accountNumberColumnName = accountNumberColumn.Name.Database;
			var accountNumber = row[schema.Ordinal( accountNumberColumnName )].ToString( );
			var name = row[ schema.Ordinal( nameColumn ) ].ToString( );

			var memberKey = new MemberKey( staticMemberKeyValues.Append( new KeyValuePair<DatabaseName, String>(accountNumberColumnName, accountNumber)) );
			// Null when there is no company column. Otherwise it is the value the member key holds
			// for that column.
			var hierarchicalCompanyColumn = Safe( companyColumn, c => memberKey.KeyValues.Get( c ) );
			var hierarchyAccountRollup = GetHierarchyAccountRollup( pelvazoCalculationColumn, row, schema );
			var children = hierarchyAccountRollup.Children
			                                .Select( c => new MemberKey( staticMemberKeyValues.Append( new KeyValuePair<DatabaseName, String>( accountNumberColumnName, c ) ) ) )
			                                .ToList( );

			// A row whose rollup has no calculation parent gets a null parent.
			var parent = Safe( hierarchyAccountRollup.CalculationParent, 
			                    p => new MemberKey( staticMemberKeyValues.Append( new KeyValuePair<DatabaseName, String>( accountNumberColumnName, p ) ) ) );

			return new LoaderSumMember( name, memberColumn, memberKey, children, parent, hierarchicalCompanyColumn );
		}

		private HierarchyAccountRollup GetHierarchyAccountRollup( IColumn pelvazoCalculationColumn, IDataRow row, IDataTableSchema schema )
		{
			var calculationParentJson = row[ schema.Ordinal( pelvazoCalculationColumn.Name.Database ) ].ToString( );
			return _hierarchyAccountRollupDeserializer.Deserialize( calculationParentJson );
		}

		private static IColumn GetColumnAndThrowIfNotExist( IPipelineTableSchema schema, String columnName )
		{
			// Used for columns the hierarchy cannot work without. The company column is looked up
			// without this, so it may be absent.
			return GetColumnByNameWithFallbackToId( schema, columnName ) ?? throw new ChartOfAccountsRequiredColumnMissingException( columnName );
		}

		private static IColumn GetColumnByNameWithFallbackToId( IPipelineTableSchema schema, String columnName )
		{
			// Tries a case-insensitive match on the database name first, then treats the same
			// string as a column id. Returns null if neither matches.
			return (schema.GetColumnByNameIgnoreCase( new DatabaseName( columnName ) ) ?? schema[ new ColumnId( columnName ) ]);
		}
	}

	public class ChartOfAccountsRequiredColumnMissingException : Exception
	{
		private readonly String _missingColumn;

		public ChartOfAccountsRequiredColumnMissingException( String missingColumn )
		{
			_missingColumn = missingColumn;
		}

		/// <summary>
		/// Message is overridden instead of being passed to the base constructor, so the text is
		/// built each time it is read.
		/// </summary>
		public override string Message => $"A column with the following physical name is required for the Chart of Accounts hierarchy: {_missingColumn}";
	}

	public class ChartOfAccountsInvalidConfigurationException : Exception
	{
		public ChartOfAccountsInvalidConfigurationException( String message ) : base( message )
		{ }
	}
}
