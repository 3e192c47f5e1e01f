/*
 * Publishes the staging layer for a loader that reads from data sources. Each virtual data
 * supplier of the loader is expanded into its concrete data suppliers, and each supplier gets its
 * own staging table, which is passed to LoaderWithStagingTablePublisher together with a warehouse
 * schema and a filtered set of indexes. One SELECT is collected per staging table. All of these
 * are combined with UNION ALL into a single view, which is stored under the context's staging
 * table name and added to the context's views. Publish and PublishAndIgnoreExisting differ only in
 * whether staging tables that already have a warehouse schema are published again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataSourceTableLoaderPublisher : IFromDataSourceTableLoaderPublisher
    {
        private readonly IDataSuppliersProvider _dataSuppliersProvider;
        private readonly IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;
        private readonly IFromDataSourceLoaderInitialStreamTransform _fromDataSourceLoaderInitialStreamTransform;
        private readonly IDataSupplierStagingTableIdProvider _dataSupplierStagingTableIdProvider;
        private readonly IPipelineWarehouseIndexes _warehouseIndexes;
        private readonly IFromDataSourceTableLoaderStreamTransformFactory _streamTransformFactory;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly ISourceUnionStagingViewQueryGenerator _sourceUnionStagingViewQueryGenerator;
        private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;
        private readonly IWarehouseSchemaBuilder _warehouseSchemaBuilder;
        private readonly TableRepositoryFactory _tableRepositoryFactory;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        public FromDataSourceTableLoaderPublisher(
            IDataSuppliersProvider dataSuppliersProvider,
            IVirtualDataSuppliersProvider virtualDataSuppliersProvider,
            IFromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform,
            IDataSupplierStagingTableIdProvider dataSupplierStagingTableIdProvider,
            IPipelineWarehouseIndexes warehouseIndexes,
            IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory,
            IWarehouseOperationContext warehouseOperationContext,
            ISourceUnionStagingViewQueryGenerator sourceUnionStagingViewQueryGenerator,
            ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
            IWarehouseSchemaBuilder warehouseSchemaBuilder,
            TableRepositoryFactory tableRepositoryFactory,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider
        ) {
            _dataSuppliersProvider = dataSuppliersProvider;
            _virtualDataSuppliersProvider = virtualDataSuppliersProvider;
            _fromDataSourceLoaderInitialStreamTransform = fromDataSourceLoaderInitialStreamTransform;
            _dataSupplierStagingTableIdProvider = dataSupplierStagingTableIdProvider;
            _warehouseIndexes = warehouseIndexes;
            _streamTransformFactory = streamTransformFactory;
            _warehouseOperationContext = warehouseOperationContext;
            _sourceUnionStagingViewQueryGenerator = sourceUnionStagingViewQueryGenerator;
            _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
            _warehouseSchemaBuilder = warehouseSchemaBuilder;
            _tableRepositoryFactory = tableRepositoryFactory;

            _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        public void Publish(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IProcessingContext context,
            ModelProcessOptions modelProcessOptions,
            ILogger logger,
            CancellationToken cancellationToken
        )
        {
            // With ignoreExisting false, every staging table is passed to CreateStagingTable,
            // whether or not its schema already exists in the warehouse.
            InnerPublish(
                pipeline,
                context,
                logger,
                ignoreExisting: false,
                modelProcessOptions,
                cancellationToken
            );
        }

        public void PublishAndIgnoreExisting(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IProcessingContext context,
            ModelProcessOptions modelProcessOptions,
            ILogger logger,
            CancellationToken cancellationToken
        )
        {
            // With ignoreExisting true, staging tables that already have a warehouse schema are
            // not published again, but their SELECT still joins the union view.
            InnerPublish(
                pipeline,
                context,
                logger,
                ignoreExisting: true,
                modelProcessOptions,
                cancellationToken
            );
        }

        private void InnerPublish(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IProcessingContext context,
            ILogger logger,
            bool ignoreExisting,
            ModelProcessOptions modelProcessOptions,
            CancellationToken cancellationToken
        )
        {
            // UNION ALL keeps rows from every staging table as they are, without removing
            // duplicates across suppliers.
            var stagingTableQuery = new QUnion(UnionType.UnionAll);

            // PublishVirtualDataSupplierTable is an iterator, so its staging-table work runs only
            // while ForEach enumerates it, one table between each AddUnion. Dropping or replacing
            // the ForEach with something lazy would skip all table publishing.
            _virtualDataSuppliersProvider
                .GetVirtualDataSuppliers(pipeline.Loader)
                .SelectMany(
                    supplier => PublishVirtualDataSupplierTable(
                        supplier,
                        pipeline,
                        logger,
                        ignoreExisting,
                        modelProcessOptions,
                        cancellationToken
                    )
                )
                .ForEach(
                    stagingTableQuery.AddUnion
                );

            // This runs only after the ForEach above has fully enumerated, so every staging table
            // has been handled before the view over them is created.
            _warehouseOperationContext.CreateAndStorePublishedView(
                context.StagingTable,
                stagingTableQuery,
                pipeline,
                logger,
                cancellationToken
            );
            // The view is registered on the context under the same staging table name it was
            // stored as.
            context.AddView(context.StagingTable);

        }

        /// <summary>
        /// For each concrete supplier behind one virtual supplier, this publishes the staging table
        /// as needed and yields that table's SELECT. For example, a virtual supplier that expands
        /// to three suppliers yields three SELECTs. Work happens only as the caller enumerates.
        /// </summary>
        private IEnumerable<QSelect> PublishVirtualDataSupplierTable(
            IVirtualDataSupplier virtualDataSupplier,
            IPipeline<IFromDataSourceTableLoader> pipeline,
            ILogger logger,
            bool ignoreExisting,
            ModelProcessOptions modelProcessOptions,
            CancellationToken cancellationToken
        )
        {
            var schemaTransform = StreamSchemaTransform(pipeline);

            // The cast requires the pipeline's loader to also implement IFromDataSourceLoader;
            // otherwise it throws InvalidCastException. The source table schema is looked up by
            // this virtual supplier's data source and table id.
            var materializationSchemas = new SourceTableMaterializationSchemas(
                dataSupplierSourceTableSchema: pipeline.Loader.DataSupplierSourceTablesSchemas.GetSchema(
                    virtualDataSupplier.DataSource,
                    virtualDataSupplier.TableId
                ),
                pipeline.Loader.StagingSchema,
                (IFromDataSourceLoader)pipeline.Loader,
                _fromDataSourceLoaderInitialStreamTransform,
                schemaTransform
            );

            // ToArray evaluates the index filter once and reuses the result for every staging
            // table of this virtual supplier.
            var warehouseIndices = GetIndexes(
                pipeline,
                materializationSchemas
            ).ToArray();

            // The dictionary maps each concrete supplier to its staging table id. ToDictionary
            // throws if the same supplier is returned twice.
            var dataSupplierStagingTables = _dataSuppliersProvider
                .GetAllDataSuppliers(
                    virtualDataSupplier,
                    cancellationToken
                )
                .ToDictionary(
                    keySelector: d => d,
                    elementSelector: d => _dataSupplierStagingTableIdProvider.GetStagingTableId(
                        d,
                        pipeline
                    )
                );

            // Existing schemas for all staging tables are fetched in a single call before the
            // loop. The lookup below expects an entry for each id passed here.
            var existingTablesSchemas = _warehouseOperationContext.CommandExecutor.GetWarehouseTableSchemas(
                dataSupplierStagingTables.Values,
                cancellationToken
            );

            foreach (var kvp in dataSupplierStagingTables)
            {
                var dataSupplier = kvp.Key;

                var stagingTableId = kvp.Value;
                var existingSchema = existingTablesSchemas[stagingTableId];

                // If ignoreExisting is false, the table is always published. If it is true, the
                // table is published only when no existing schema was found.
                if (!ignoreExisting || existingSchema.None())
                    CreateStagingTable(pipeline,
                        materializationSchemas,
                        warehouseIndices,
                        existingSchema,
                        dataSupplier,
                        stagingTableId,
                        modelProcessOptions,
                        logger,
                        cancellationToken
                    );

                // The SELECT is yielded whether or not the table was published in this call, so
                // tables that already exist still appear in the union.
                yield return _sourceUnionStagingViewQueryGenerator.GenerateIndividualStagingTableSelectQuery(
                    stagingTableId,
                    materializationSchemas.StagingSchema,
                    pipeline.Loader
                );
            }
        }

        private IStreamSchemaTransform StreamSchemaTransform(
            IPipeline<IFromDataSourceTableLoader> pipeline
        )
        {
            return _streamTransformFactory.CreateStreamSchemaTransform(
                pipeline.Loader
            );
        }

        private IEnumerable<WarehouseIndex> GetIndexes(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            ISourceTableMaterializationSchemas schemas
        )
        {
            // Indexes are filtered against the staging schema and the reporting-optimization
            // setting, so they match the columns the staging table gets.
            return _warehouseIndexes.ValidStagingIndexes(
                pipeline: pipeline,
                schema: schemas.StagingSchema,
                _optimizeForWarehouseReportingProvider
            );
        }

        /// <summary>
        /// Gets the staging repository for this one data supplier and publishes the table. The
        /// warehouse schema is built from the staging columns and the staging keys, and the
        /// existing schema found earlier is passed through to the publisher.
        /// </summary>
        private void CreateStagingTable(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            ISourceTableMaterializationSchemas schemas,
            IEnumerable<WarehouseIndex> warehouseIndices,
            Maybe<WarehouseTableSchema> existingSchema,
            IDataSupplier dataSupplier,
            DataSupplierStagingTableId stagingTableId,
            ModelProcessOptions modelProcessOptions,
            ILogger logger,
            CancellationToken cancellationToken
        )
        {
            var tableRepository = _tableRepositoryFactory.Create(
                    pipeline,
                    dataSupplier,
                    _warehouseOperationContext.CommandExecutor
                )
                .StagingTableRepository;

            new LoaderWithStagingTablePublisher(
                _warehouseOperationContext.CommandExecutor,
                tableRepository,
                _sourceLoadRepositoryFactory
            ).Publish(
                stagingTableId: stagingTableId,
                _warehouseSchemaBuilder.BuildForStaging(
                    schemas.StagingSchema.Columns,
                    schemas.StagingKeys,
                    modelProcessOptions
                ),
                warehouseIndices,
                logger,
                existingSchema,
                cancellationToken
            );
        }
    }
}
