/*
 * Creates and updates a pipeline's history table in the warehouse, and builds preview views over
 * it. Publish looks up the table id recorded for the pipeline. If that table still exists, Publish
 * moves it to the newly generated id when they differ and then alters it to the merged schema.
 * Otherwise it creates a fresh table and records its id. PublishPreview writes no table: it
 * creates a view over the recorded table, filling newly added columns with typed nulls, or over
 * the generator's preview query when no table is recorded. Each repository use creates a new
 * repository from the command executor of that call.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    using Autofac.AttributeExtensions;
    using Serilog;
    using System;
    using System.Linq;
    using System.Threading;
    using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
    using ObmeDor.Core.DomainModel.Pipelines.Results;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.Core.Relational;
    using ObmeDor.Core.Warehouse;
    using ObmeDor.SqlGraph;

    /// <summary>
    /// Publishes the history table.
    /// </summary>
    [AutofacRegister(typeof(IHistoryTablePublisher))]
    internal class HistoryTablePublisher : IHistoryTablePublisher
    {
        private readonly IHistoryTableSchemaGenerator schemaGenerator;
        private readonly IHistoryTableSchemaMerger schemaMerger;
        private readonly IWarehouseTableSchemaComparer schemaComparer;
        private readonly IPublishedHistoryTablesRepositoryFactory publishedTablesRepositoryFactory;
        private readonly IProcessTableIdGenerator processTableIdGenerator;
        private readonly IPreviewTableIdGenerator previewTableIdGenerator;

        public HistoryTablePublisher(
            IHistoryTableSchemaGenerator historyTableSchemaGenerator,
            IHistoryTableSchemaMerger historyTableSchemaMerger,
            IWarehouseTableSchemaComparer tableSchemaComparer,
            IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory,
            IProcessTableIdGenerator processTableIdGenerator,
            IPreviewTableIdGenerator previewTableIdGenerator)
        {
            this.schemaGenerator = historyTableSchemaGenerator;
            this.schemaMerger = historyTableSchemaMerger;
            this.schemaComparer = tableSchemaComparer;
            this.publishedTablesRepositoryFactory = publishedHistoryTablesRepositoryFactory;
            this.processTableIdGenerator = processTableIdGenerator;
            this.previewTableIdGenerator = previewTableIdGenerator;
        }

        public void Publish(
            IPipeline pipeline,
            IHistoryStep step,
            IWarehouseCommandExecutor commandExecutor,
            ILogger logger,
            ModelProcessOptions modelProcessOptions,
            CancellationToken cancellationToken)
        {
            // The target id is derived from the step on every call, so it can differ from the id
            // recorded by an earlier publish.
            var newTableId = this.processTableIdGenerator.CreateHistoryTableId(step);
            var oldTableId = this.publishedTablesRepositoryFactory.Create(commandExecutor).GetTable(pipeline.Id, cancellationToken);
            // A recorded id whose table is gone from the warehouse is treated like no recorded id,
            // and a new table is created under newTableId.
            if (oldTableId != null && commandExecutor.TableExists(oldTableId, cancellationToken))
            {
                // The rename must run before the schema update, because UpdateTableSchema reads
                // the current schema at newTableId and would not find the table under its old id.
                this.RenameHistoryTableIfChanged(pipeline, newTableId, oldTableId, commandExecutor, logger, cancellationToken);
                this.UpdateTableSchema(newTableId, pipeline, step, commandExecutor, logger, cancellationToken);
            }
            else
            {
                this.CreateTable(newTableId, pipeline, step, commandExecutor, modelProcessOptions, logger, cancellationToken);
            }
        }

        public void PublishPreview(
            IPipeline pipeline,
            IHistoryStep step,
            IWarehouseCommandExecutor commandExecutor,
            ILogger logger,
            IPreviewContext context,
            CancellationToken cancellationToken)
        {
            var tableId = this.previewTableIdGenerator.CreatePreviewHistoryTableId(pipeline, step, commandExecutor);
            // The preview is built against the table recorded for the real publish, not against
            // the preview id.
            var oldTableId = this.publishedTablesRepositoryFactory.Create(commandExecutor).GetTable(pipeline.Id, cancellationToken);
            if (oldTableId != null)
            {
                var newTableColumns = this.schemaGenerator.GenerateWarehouseSchemaColumns(pipeline, step);

                var oldSchema = commandExecutor.GetWarehouseTableSchema(oldTableId, cancellationToken);
                var mergedSchema = this.schemaMerger.Merge(oldSchema, newTableColumns);
                // If merging the step's columns changes nothing, the view selects the recorded
                // table as it is.
                if (this.schemaComparer.AreEquivalent(oldSchema, mergedSchema))
                {
                    commandExecutor.CreateViewForPreview(tableId, new QSelect(oldTableId), logger, cancellationToken);
                }
                else
                {
                    QTable? table = new QTable(oldTableId);
                    QSelect query = new QSelect(table);
                    // Existing columns are selected by name with their stored types, so the view
                    // keeps the table's current shape.
                    query.AddColumns(oldSchema.Columns.Select(c => new QColumn(c.Name, c.Name) { DataType = c.DataType, Table = table }));

                    var newColumns = this.schemaComparer.GetAddedColumns(oldSchema, mergedSchema);
                    // Each column the merge would add becomes a null literal of that column's
                    // type. For example, stored columns A and B with merged columns A, B and C
                    // give SELECT A, B, NULL AS C. The view then has the merged shape without
                    // altering the real table.
                    query.AddColumns(newColumns.Select(c => new QExpressionColumn(new QLiteral(c.DataType, null), c.Name) { DataType = c.DataType }));
                    commandExecutor.CreateViewForPreview(tableId, query, logger, cancellationToken);
                }
            }
            else
            {
                // With nothing published yet, the view reads from the last table created in this
                // preview run.
                var query = this.schemaGenerator.GeneratePreviewQuery(pipeline, step, context.LastCreatedTableId);
                commandExecutor.CreateViewForPreview(tableId, query, logger, cancellationToken);
            }
        }

        private void RenameHistoryTableIfChanged(IPipeline pipeline, ITableId newTableId, NamedTableId oldTableId, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken)
        {
            // The new id is resolved through the executor's schema info before comparing, because
            // the recorded id is a NamedTableId while the generated id is a general ITableId.
            if (!oldTableId.Equals(commandExecutor.SchemaInfo.Resolve(newTableId)))
            {
                commandExecutor.RenameTable(newTableId, oldTableId, logger, cancellationToken);
                // The new id is recorded at once so the next Publish finds the table under its
                // current name.
                this.publishedTablesRepositoryFactory.Create(commandExecutor).SetTable(pipeline.Id, newTableId);
            }
        }

        private void UpdateTableSchema(ITableId tableId, IPipeline pipeline, IHistoryStep step, IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken)
        {
            var newTableColumns = this.schemaGenerator.GenerateWarehouseSchemaColumns(pipeline, step);
            var oldSchema = commandExecutor.GetWarehouseTableSchema(tableId, cancellationToken);

            var mergedSchema = this.schemaMerger.Merge(oldSchema, newTableColumns);
            // ALTER runs only when the merge actually changed the schema. An unchanged step issues
            // no DDL.
            if (!this.schemaComparer.AreEquivalent(oldSchema, mergedSchema))
            {
                commandExecutor.CreateOrAlterTable(tableId, mergedSchema, logger, cancellationToken);
            }
        }

        private void CreateTable(ITableId tableId, IPipeline pipeline, IHistoryStep step, IWarehouseCommandExecutor commandExecutor, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
        {
            var schema = this.schemaGenerator.GenerateWarehouseSchema(pipeline, step, modelProcessOptions);
            commandExecutor.CreateTable(tableId, schema, logger, cancellationToken);
            // The id is stored after the table is created, so a failed create leaves no record
            // pointing at a missing table.
            this.publishedTablesRepositoryFactory.Create(commandExecutor).SetTable(pipeline.Id, tableId);
        }
    }
}
