/*
 * Keeps a REST step's result table in the warehouse matched to the schema its settings call for.
 * Publish first builds the expected schema, then creates the table if it is absent. If the table
 * exists, UpdateTableIfChanged reads its current schema and, only when the comparer finds it not
 * equivalent, drops and recreates it, so a mismatch replaces the table rather than altering it.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
	public class RestResultTablePublisher : IRestResultTablePublisher
	{
		private readonly IRestResultTableSchemaGenerator restResultTableSchemaGenerator;
		private readonly IWarehouseTableSchemaComparer tableSchemaComparer;

		public RestResultTablePublisher(IRestResultTableSchemaGenerator restResultTableSchemaGenerator, IWarehouseTableSchemaComparer tableSchemaComparer)
		{
			this.restResultTableSchemaGenerator = restResultTableSchemaGenerator;
			this.tableSchemaComparer = tableSchemaComparer;
		}

		public void Publish(IRestStep step, IWarehouseCommandExecutor commandExecutor, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
		{
			var resultTableId = step.RestSettings.RestEndpoint.ResultTable;
			// The schema is built before the existence check so that both the create path and the
			// compare path use the same expected shape.
			var expectedSchema = restResultTableSchemaGenerator.GenerateWarehouseSchema(step.RestSettings, modelProcessOptions);
			if (commandExecutor.TableExists(resultTableId, cancellationToken))
			{
				UpdateTableIfChanged(resultTableId, expectedSchema, commandExecutor, logger, cancellationToken);
				// This return skips the create below, which would otherwise run against a table
				// that already exists.
				return;
			}

			commandExecutor.CreateTable(resultTableId, expectedSchema, logger, cancellationToken);
		}

		private void UpdateTableIfChanged(ITableId resultTableId,
			IWarehouseTableSchema expectedSchema, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken)
		{
			var existingSchema = commandExecutor.GetWarehouseTableSchema(resultTableId, cancellationToken);
			if (!tableSchemaComparer.AreEquivalent(existingSchema, expectedSchema))
			{
				// The drop must come before the create because both use the same table id.
				commandExecutor.DropTable(resultTableId, cancellationToken);
				commandExecutor.CreateTable(resultTableId, expectedSchema, logger, cancellationToken);
			}
		}
	}
}
