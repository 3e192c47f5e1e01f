/*
 * Keeps a warehouse table for a REST step's results in line with the schema derived from the
 * step's settings and process options, then records that table against the pipeline and step.
 * Publish reads the step's stored table status from a repository built on the given executor. It
 * then creates, drops and recreates, or compares and conditionally recreates the table, and
 * finally registers the table id. PublishPreview reads the same status but never creates tables:
 * it makes a preview view over the real table or over a zero-row placeholder. Any schema mismatch
 * reported by the comparer leads to dropping the existing table and its data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;

public class RestResultTablePublisher : IRestResultTablePublisher
{
    public RestResultTablePublisher(
        IRestSchemaProvider restSchemaProvider,
        IWarehouseTableSchemaComparer tableSchemaComparer,
        IRestWarehouseResultTableSchemaGenerator restWarehouseResultTableSchemaGenerator,
        IPublishedRestTablesRepositoryFactory repositoryFactory,
        IProcessTableIdGenerator processTableIdGenerator,
        IPreviewTableIdGenerator previewTableIdGenerator)
    {
        this.restSchemaProvider = restSchemaProvider;
        this.tableSchemaComparer = tableSchemaComparer;
        this.restWarehouseResultTableSchemaGenerator = restWarehouseResultTableSchemaGenerator;
        this.repositoryFactory = repositoryFactory;
        this.processTableIdGenerator = processTableIdGenerator;
        this.previewTableIdGenerator = previewTableIdGenerator;
    }

    /// <summary>
    /// The table id and expected schema are computed before the status lookup. SetRestTable runs
    /// after every handled status, so the id is recorded whether the table was created, recreated
    /// or left alone; an unknown status throws before anything is recorded.
    /// </summary>
    public void Publish(IPipeline pipeline, IRestStep step, IWarehouseCommandExecutor commandExecutor, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
    {
        var repository = repositoryFactory.CreateRepository(commandExecutor);
        var tableId = processTableIdGenerator.CreateRestResultTableId(step.RestSettings);
        var schema = restSchemaProvider.GetResultTableSchema(step.RestSettings);
        var expectedTableSchema = restWarehouseResultTableSchemaGenerator.CreateResultTableWarehouseSchema(schema, modelProcessOptions);

        var tableStatus = repository.GetExistingTable(pipeline, step, cancellationToken);

        switch (tableStatus)
        {
            case ExistingRestTableStatus.DoesNotExist:
                // This status comes from the repository's record, so a physical table may still
                // exist; the helper checks for it before creating.
                CreateResultTableIfRequired(tableId, expectedTableSchema, commandExecutor, logger, cancellationToken);
                break;
            case ExistingRestTableStatus.ExistsAndStale:
                // A stale table is rebuilt without comparing schemas.
                RecreateTable(tableId, expectedTableSchema, commandExecutor, logger);
                break;
            case ExistingRestTableStatus.ExistingAndUpToDate:
                // A recorded, up-to-date table is only rebuilt when its live schema no longer
                // matches the expected one.
                UpdateTableIfSchemaChanged(tableId, expectedTableSchema, commandExecutor, logger, cancellationToken);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        repository.SetRestTable(pipeline, step, tableId);
    }

    public void PublishPreview(IPipeline pipeline, IRestStep step, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken)
    {
        var repository = repositoryFactory.CreateRepository(commandExecutor);
        var tableId = processTableIdGenerator.CreateRestResultTableId(step.RestSettings);
        var schema = restSchemaProvider.GetResultTableSchema(step.RestSettings);
        // Only the column list is built here, from the schema's inputs and outputs; process
        // options play no part in the preview.
        var columns = restWarehouseResultTableSchemaGenerator.CreateResultTableColumns(schema.Inputs, schema.Outputs);
        var previewTableId = previewTableIdGenerator.CreatePreviewRestResultTableId(pipeline, step.RestSettings, commandExecutor);

        var tableStatus = repository.GetExistingTable(pipeline, step, cancellationToken);

        // Only an up-to-date table is selected from directly. A missing or stale table gets a
        // placeholder view so preview readers still see the column names and types.
        if (tableStatus == ExistingRestTableStatus.ExistingAndUpToDate)
        {
            commandExecutor.CreateViewForPreview(previewTableId, new QSelect(tableId), logger, cancellationToken);
        }
        else
        {
            commandExecutor.CreateViewForPreview(previewTableId, CreateSelectNullTable(columns), logger, cancellationToken);
        }
    }

    private void CreateResultTableIfRequired(RestResultTableId tableId, WarehouseTableSchema expectedTableSchema, IWarehouseCommandExecutor commandExecutor, ILogger logger,
        CancellationToken cancellationToken)
    {
        // An existing but unrecorded table is kept if its schema matches, rather than being
        // created again.
        if (commandExecutor.TableExists(tableId, cancellationToken))
        {
            UpdateTableIfSchemaChanged(tableId, expectedTableSchema, commandExecutor, logger, cancellationToken);
        }
        else
        {
            commandExecutor.CreateTable(tableId, expectedTableSchema, logger, cancellationToken);
        }
    }

    private void UpdateTableIfSchemaChanged(RestResultTableId resultTableId, WarehouseTableSchema expectedSchema, IWarehouseCommandExecutor commandExecutor, ILogger logger,
        CancellationToken cancellationToken)
    {
        var tableSchema = commandExecutor.GetWarehouseTableSchema(resultTableId, cancellationToken);
        var equivalent = tableSchemaComparer.AreEquivalent(tableSchema, expectedSchema);
        if (!equivalent)
        {
            RecreateTable(resultTableId, expectedSchema, commandExecutor, logger);
        }
    }

    /// <summary>
    /// Existence check, drop and create all use CancellationToken.None, so a cancellation cannot
    /// stop the sequence between the drop and the create and leave no table behind.
    /// </summary>
    private static void RecreateTable(RestResultTableId tableId, WarehouseTableSchema tableSchema, IWarehouseCommandExecutor commandExecutor, ILogger logger)
    {
        logger.Debug("Recreating rest table {Table}", tableId);

        if (commandExecutor.TableExists(tableId, CancellationToken.None))
        {
            commandExecutor.DropTable(tableId, CancellationToken.None);
        }

        commandExecutor.CreateTable(tableId, tableSchema, logger, CancellationToken.None);
    }

    private static QSelect CreateSelectNullTable(IReadOnlyList<WarehouseTableColumn> columns)
    {
        // Each column becomes a NULL literal cast to its data type inside a one-row VALUES source.
        // For example, columns Id int and Name text give the row (NULL, NULL) typed int and text,
        // and Top = 0 then removes that row.
        var select = new QSelect(new QValues("DummyView", columns.Select(col => new QValue(col.Name, new QCast(new QLiteral(col.DataType, null), col.DataType))).ToArray()))
        {
            Top = 0
        };

        return select;
    }

    /// <summary>
    /// Collaborators are injected once; the repository is not stored but created per call from that
    /// call's command executor.
    /// </summary>
    private readonly IRestSchemaProvider restSchemaProvider;
    private readonly IWarehouseTableSchemaComparer tableSchemaComparer;
    private readonly IRestWarehouseResultTableSchemaGenerator restWarehouseResultTableSchemaGenerator;
    private readonly IPublishedRestTablesRepositoryFactory repositoryFactory;
    private readonly IProcessTableIdGenerator processTableIdGenerator;
    private readonly IPreviewTableIdGenerator previewTableIdGenerator;
}
