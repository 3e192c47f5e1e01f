/*
 * Makes sure the forecast results table for a forecasting step exists in the warehouse with the
 * expected schema, then records that table against the pipeline and step. Publish builds a
 * repository and the table id, and derives the expected schema from the process options. Whatever
 * the repository reports, the table is created when the warehouse lacks it. If the table exists
 * but its schema is not equivalent, it is dropped and recreated. The repository is built per call
 * from the same command executor that runs the table commands.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Serilog;
using System;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    /// <summary>
    /// Publishes the forecast results table - dropping and recreating it if the structure has changed.
    /// </summary>
    public class ForecastingResultTablePublisher : IForecastingResultTablePublisher
    {
        /// <summary>
        /// Decides whether the live table still matches the expected schema; a non-equivalent
        /// result is what triggers a drop and recreate.
        /// </summary>
        private readonly IWarehouseTableSchemaComparer _tableSchemaComparer;
        private readonly IProcessTableIdGenerator _processTableIdGenerator;
        private readonly IPublishedForecastingTablesRepositoryFactory _repositoryFactory;

        public ForecastingResultTablePublisher(
            IWarehouseTableSchemaComparer tableSchemaComparer,
            IProcessTableIdGenerator processTableIdGenerator,
            IPublishedForecastingTablesRepositoryFactory repositoryFactory)
        {
            _tableSchemaComparer = tableSchemaComparer;
            _processTableIdGenerator = processTableIdGenerator;
            _repositoryFactory = repositoryFactory;
        }

        public void Publish(
            IPipeline pipeline,
            IForecastingStep step,
            IWarehouseCommandExecutor commandExecutor,
            ModelProcessOptions modelProcessOptions,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var repository = _repositoryFactory.CreateRepository(commandExecutor);
            // The id depends only on the step's forecasting settings, so steps with the same
            // settings resolve to the same table id.
            var tableId = _processTableIdGenerator.CreateForecastingResultTableId(step.ForecastingSettings);
            var warehouseTableSchema = CreateWarehouseSchema(modelProcessOptions, step.ForecastingSettings);

            // The recorded status only picks the branch, and both branches re-check the warehouse.
            // A recorded table missing from the warehouse is created, and an unrecorded table that
            // already exists is kept if its schema matches. An unknown status throws before
            // anything is recorded.
            switch (repository.GetExistingTable(pipeline, step, cancellationToken))
            {
                case ExistingForecastingTableStatus.DoesNotExist:
                    CreateTableIfRequired(tableId, warehouseTableSchema, commandExecutor, logger, cancellationToken);
                    break;
                case ExistingForecastingTableStatus.Exists:
                    UpdateTableIfRequired(tableId, warehouseTableSchema, commandExecutor, logger, cancellationToken);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Reached only once the table exists with an equivalent schema; the id is recorded
            // even when nothing was changed.
            repository.SetForecastingTable(pipeline, step, tableId);
        }

        private WarehouseTableSchema CreateWarehouseSchema(ModelProcessOptions processOptions, ForecastingSettings forecastingSettings)
        {
            // Columnstore and a clustered primary key are mutually exclusive here: with columnar
            // store enabled the table is columnstore with a non-clustered key, otherwise the
            // reverse. No unique constraints are declared.
            return new WarehouseTableSchema(
                ForecastingSchemas.ForecastsTable.WarehouseSchema,
                Array.Empty<WarehouseTableUniqueConstraint>(),
                PrimaryKeyIsClustered: !processOptions.ColumnarStoreTablesEnabled(),
                IsColumnStore: processOptions.ColumnarStoreTablesEnabled());
        }

        private void CreateTableIfRequired(
            ForecastingResultTableId tableId,
            WarehouseTableSchema expectedTableSchema,
            IWarehouseCommandExecutor commandExecutor,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // Physical existence is checked here rather than trusting the repository status that
            // led to this branch.
            if (!commandExecutor.TableExists(tableId, cancellationToken))
            {
                commandExecutor.CreateTable(tableId, expectedTableSchema, logger, cancellationToken);
                return;
            }

            UpdateTableIfSchemaChanged(tableId, expectedTableSchema, commandExecutor, logger, cancellationToken);
        }

        private void UpdateTableIfRequired(
            ForecastingResultTableId tableId,
            WarehouseTableSchema expectedTableSchema,
            IWarehouseCommandExecutor commandExecutor,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            if (!commandExecutor.TableExists(tableId, cancellationToken))
            {
                commandExecutor.CreateTable(tableId, expectedTableSchema, logger, cancellationToken);
                return;
            }

            UpdateTableIfSchemaChanged(tableId, expectedTableSchema, commandExecutor, logger, cancellationToken);
        }

        private void UpdateTableIfSchemaChanged(
            ForecastingResultTableId tableId,
            WarehouseTableSchema expectedSchema,
            IWarehouseCommandExecutor commandExecutor,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // The schema is read back from the warehouse itself, so changes made outside this
            // class are also detected.
            var actualSchema = commandExecutor.GetWarehouseTableSchema(tableId, cancellationToken);

            if (!_tableSchemaComparer.AreEquivalent(
                actualSchema,
                expectedSchema))
            {
                RecreateTable(tableId, expectedSchema, commandExecutor, logger);
            }
        }

        private static void RecreateTable(
            ForecastingResultTableId tableId,
            WarehouseTableSchema tableSchema,
            IWarehouseCommandExecutor commandExecutor,
            ILogger logger)
        {
            logger.Debug("Recreating forecasting table {Table}", tableId);

            // Drop and create ignore the caller's token, so cancellation cannot stop between them
            // and leave the table dropped but not recreated.
            commandExecutor.DropTable(tableId, CancellationToken.None);
            commandExecutor.CreateTable(tableId, tableSchema, logger, CancellationToken.None);
        }
    }
}
