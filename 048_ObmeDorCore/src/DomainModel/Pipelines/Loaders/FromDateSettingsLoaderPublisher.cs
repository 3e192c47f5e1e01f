/*
 * Holds the pieces that publish a date-settings loader's staging table. The transform factory
 * composes adding a timestamp with the loader's override settings, once for rows and once for
 * schemas. The schema transformer applies that schema transform to a loader state's source schema
 * to get its staging schema. The publisher builds the warehouse schema from the loader's staging
 * schema and keys, filters the indexes, and publishes a single staging table named after the
 * pipeline. The two SingleInstance attributes register the factory and the transformer as
 * singletons under their interfaces.
 */
using System.Collections.Generic;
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
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(
        As = new[] {
            typeof(IFromDateSettingsLoaderStreamTransformFactory)
        }
    )]
    public class FromDateSettingsLoaderStreamTransformFactory : IFromDateSettingsLoaderStreamTransformFactory
    {
        public IStreamProcessTransform CreateStreamProcessTransformForLoader(
            IFromDateSettingsLoader loader
        ) {
            // Rows get the timestamp first and then the overrides. The schema method below
            // composes the same two steps in the same order, so changing one without the other
            // would make the rows disagree with their schema.
            return new CompositeStreamProcessTransform(
                new AddTimestamp(),
                new LoaderOverrideTransform(
                    loader
                        .OverrideSettings
                )
            );
        }

        public IStreamSchemaTransform CreateStreamSchemaTransformForLoader(
            IFromDateSettingsLoaderState loader
        ) {
            return new CompositeStreamSchemaTransform(
                new AddTimestamp(
                ),
                new LoaderOverrideTransform(
                    loader
                        .OverrideSettings
                )
            );
        }
    }

    [SingleInstance(
        As = new[] {
            typeof(IFromDateSettingsStagingSchemaTransformer),
        }
    )]
    public class FromDateSettingsStagingSchemaTransformer : IFromDateSettingsStagingSchemaTransformer
    {
        private readonly IFromDateSettingsLoaderStreamTransformFactory _streamTransformFactory;

        public FromDateSettingsStagingSchemaTransformer(
            IFromDateSettingsLoaderStreamTransformFactory streamTransformFactory
        ) {
            _streamTransformFactory = streamTransformFactory;
        }

        // The staging schema is the source schema with the timestamp step and then the override
        // step applied. It is rebuilt from the loader state on each call.
        public IPipelineTableSchema GetStagingSchema(
            IFromDateSettingsLoaderState loaderState
        )
            => _streamTransformFactory
                .CreateStreamSchemaTransformForLoader(
                    loaderState
                )
                .StreamGenerateSchema(
                    loaderState
                        .SourceSchema
                );
    }

    public class FromDateSettingsLoaderPublisher : IFromDateSettingsLoaderPublisher
    {
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IPipelineWarehouseIndexes _warehouseIndexes;
        private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;
        private readonly IWarehouseSchemaBuilder _warehouseSchemaBuilder;
        private readonly TableRepositoryFactory _tableRepositoryFactory;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        public FromDateSettingsLoaderPublisher(
            IWarehouseOperationContext warehouseOperationContext,
            IPipelineWarehouseIndexes warehouseIndexes,
            ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
            IWarehouseSchemaBuilder warehouseSchemaBuilder,
            TableRepositoryFactory tableRepositoryFactory,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider
        ) {
            _warehouseOperationContext = warehouseOperationContext;
            _warehouseIndexes = warehouseIndexes;
            _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
            _warehouseSchemaBuilder = warehouseSchemaBuilder;
            _tableRepositoryFactory = tableRepositoryFactory;

            _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        /// <summary>
        /// Publishes exactly one staging table per pipeline. Unlike the data-source publisher, it
        /// passes no existing schema, so the publisher's default for that argument applies.
        /// </summary>
        public void Publish(
            IPipeline<IFromDateSettingsLoader> pipeline,
            IProcessingContext context,
            ModelProcessOptions modelProcessOptions,
            ILogger logger,
            CancellationToken cancellationToken
        ) {
            var commandExecutor = _warehouseOperationContext.CommandExecutor;

            var tableRepository = _tableRepositoryFactory.Create(
                    pipeline,
                    commandExecutor
                )
                .StagingTableRepository;

            var stagingSchema = pipeline.Loader.StagingSchema;
            // The keys come from the loader's Keys, and the columns come from its staging schema.
            var warehouseSchema = _warehouseSchemaBuilder.BuildForStaging(
                stagingSchema.Columns,
                pipeline.Loader.Keys,
                modelProcessOptions
            );

            // The indexes are validated against the same staging schema used for the columns
            // above, so index columns line up with the table.
            var indices = GetIndexes(
                pipeline,
                stagingSchema
            );

            new LoaderWithStagingTablePublisher(
                commandExecutor,
                tableRepository,
                _sourceLoadRepositoryFactory
            ).Publish(
                stagingTableId: new LoaderFinalStagingTableId(
                    context.PipelineName
                ),
                warehouseSchema,
                indices,
                logger,
                cancellationToken: cancellationToken
            );
        }

        private IEnumerable<WarehouseIndex> GetIndexes(
            IPipeline<IFromDateSettingsLoader> pipeline,
            IPipelineTableSchema stagingSchema
        ) {
            return _warehouseIndexes.ValidStagingIndexes(
                pipeline: pipeline,
                schema: stagingSchema,
                _optimizeForWarehouseReportingProvider
            );
        }
    }
}
