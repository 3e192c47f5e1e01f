/*
 * Moves the warehouse's internal tables from Staging into a Pelvazo schema and registers ownership
 * for the Pelvazo and Preview schemas, issuing T-SQL through the database query executor. Upgrade
 * creates both schemas, moves nine tables by their base names, then inserts the ownership rows.
 * Table moves and ownership inserts catch exceptions and rethrow only those for which AlwaysThrow
 * returns true, so other failures let the remaining steps run.
 */
using System;
using Serilog;
using Pelvazo.Exceptions;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R06
{
	public class FromV2016P0R05WarehouseSchemasUpgrader : IWarehouseUpgrader
    {
	    /// <summary>
	    /// Schemas must exist before tables are transferred into them, and Schemas must be moved
	    /// before ownership rows are inserted into Pelvazo.Schemas.
	    /// </summary>
	    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
		{
			CreateSchema(executorContext.DatabaseQueryExecutor, "Pelvazo", logger);
			CreateSchema(executorContext.DatabaseQueryExecutor, "Preview", logger);

			MoveTable(executorContext.DatabaseQueryExecutor, "Schemas", logger);
			MoveTable(executorContext.DatabaseQueryExecutor, "Properties", logger);

			MoveTable(executorContext.DatabaseQueryExecutor, "DataSourceTimestamps", logger);
			MoveTable(executorContext.DatabaseQueryExecutor, "PipelinePublishedStagingTables", logger);
			MoveTable(executorContext.DatabaseQueryExecutor, "PipelinePublishedViews", logger);
			MoveTable(executorContext.DatabaseQueryExecutor, "PipelinePublishedWarehouseTables", logger);

			MoveTable(executorContext.DatabaseQueryExecutor, "PreviewTables", logger);

			MoveTable(executorContext.DatabaseQueryExecutor, "WarehouseTableMigrationHistory", logger);
			MoveTable(executorContext.DatabaseQueryExecutor, "WarehouseTimestamps", logger);

			CreateSchemaOwnership(executorContext.DatabaseQueryExecutor, "Pelvazo", logger);
			CreateSchemaOwnership(executorContext.DatabaseQueryExecutor, "Preview", logger);
		}

	    private static void CreateSchema(IDatabaseQueryExecutor executor, string schema, ILogger logger)
	    {
		    // SQL Server requires CREATE SCHEMA to be the only statement in its batch, so it runs
		    // through EXEC inside the IF NOT EXISTS guard; when the schema already exists nothing
		    // happens.
		    executor.ExecuteNonQuery($@"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = '{schema}')
    EXEC('CREATE SCHEMA [{schema}]')", logger);
	    }

	    /// <summary>
	    /// Transfers Staging.Pelvazo_X into Pelvazo, then renames it to X; for example
	    /// Staging.Pelvazo_Properties becomes Pelvazo.Properties.
	    /// </summary>
	    private static void MoveTable(IDatabaseQueryExecutor executor, string baseTableName, ILogger logger)
	    {
			try
			{
				// The transfer must come first: the rename on the next line looks the table up
				// under Pelvazo, so it only finds the table once it has been moved.
				executor.ExecuteNonQuery($@"ALTER SCHEMA [Pelvazo] TRANSFER [Staging].[Pelvazo_{baseTableName}]", logger);
				executor.ExecuteNonQuery($@"EXEC SP_RENAME '[Pelvazo].[Pelvazo_{baseTableName}]', '{baseTableName}'", logger);
			}
			catch (Exception e)
			{
				// Exceptions for which AlwaysThrow() is false are swallowed, so one table that
				// cannot be moved does not stop the remaining moves.
				if (e.AlwaysThrow())
					throw;
			}
		}

	    private static void CreateSchemaOwnership(IDatabaseQueryExecutor executor, string schema, ILogger logger)
	    {
			try
			{
				// Copies the OwnerId of the Staging row. TOP 1 picks a single row if several
				// match, and with no Staging row the SELECT returns nothing, so no row is
				// inserted.
				executor.ExecuteNonQuery($@"INSERT INTO [Pelvazo].[Schemas] ([SchemaName], [OwnerId])
    SELECT TOP 1 '{schema}', [OwnerId] FROM [Pelvazo].[Schemas] WHERE SchemaName = 'Staging'", logger);
			}
			catch (Exception e)
		    {
			    if (e.AlwaysThrow())
				    throw;
		    }
	    }

	    public Version FromVersion => WarehouseVersion.V2016P0R05;
	}
}
