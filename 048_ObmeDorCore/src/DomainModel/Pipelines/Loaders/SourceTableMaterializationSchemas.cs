/*
 * Derives the column schemas used to materialize a source table through a loader. Source columns
 * first pass through the loader's initial stream transform to give the source schema. That result
 * then passes through a second stream schema transform. The staging schema keeps only those
 * columns of the loader staging schema whose ids survive both steps. Staging keys are fixed once
 * at construction, while the schemas are recomputed on every property read from whatever the
 * transforms return.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class SourceTableMaterializationSchemas: ISourceTableMaterializationSchemas
    {
        private readonly IPipelineTableSchema pipelineLoaderStagingSchema;
        private readonly IFromDataSourceLoaderInitialStreamTransform loaderInitialStreamTransform;
        private readonly IStreamSchemaTransform streamSchemaTransform;

        public SourceTableMaterializationSchemas(
            ISourceSchema sourceTableSchema,
            IPipelineTableSchema loaderStagingSchema,
            IFromDataSourceLoader loader, 
            IFromDataSourceLoaderInitialStreamTransform loaderInitialStreamTransform,
            IStreamSchemaTransform streamSchemaTransform)
        {
            this.pipelineLoaderStagingSchema = loaderStagingSchema;
            this.loaderInitialStreamTransform = loaderInitialStreamTransform;
            this.streamSchemaTransform = streamSchemaTransform;
            this.SourceTableSchema = sourceTableSchema;
            // Keeps only the loader keys that the staging schema resolves to a non-null column, in
            // loader order. ToList materializes them once, so the property holds this snapshot.
            this.StagingKeys = loader.Keys.Where(k => this.pipelineLoaderStagingSchema[k] != null).ToList();
        }

        /// <summary>
        /// Unwraps the supplier's source table schema and delegates to the main constructor.
        /// </summary>
        public SourceTableMaterializationSchemas(
            DataSupplierSourceTableSchema dataSupplierSourceTableSchema,
            IPipelineTableSchema loaderStagingSchema,
            IFromDataSourceLoader loader,
            IFromDataSourceLoaderInitialStreamTransform loaderInitialStreamTransform,
            IStreamSchemaTransform streamSchemaTransform)
            : this(dataSupplierSourceTableSchema.SourceTableSchema, loaderStagingSchema, loader, loaderInitialStreamTransform, streamSchemaTransform)
        {}
        public ISourceSchema SourceTableSchema { get; }

        /// <summary>
        /// Applies only the loader's initial transform, not the second stream schema transform.
        /// </summary>
        public IPipelineTableSchema SourceSchema => GetSourceSchema(SourceTableSchema.Columns);

        public IPipelineTableSchema StagingSchema
        {
            get
            {
                // Runs the full two-step transform only to learn which column ids come out. The
                // hash set makes each lookup below constant-time.
                var columnIds = StreamGenerateSchema(SourceTableSchema.Columns).Columns
                    .Select(c => c.Id)
                    .ToHashSet();

                // Column definitions and order come from the loader staging schema, not from the
                // transform output. An id produced by the transform but missing from the staging
                // schema adds no column.
                return new PipelineTableSchema(pipelineLoaderStagingSchema.Columns.Where(c => columnIds.Contains(c.Id)));
            }
        }

        public IReadOnlyList<ColumnId> StagingKeys { get; }

        /// <summary>
        /// Public so callers can run the two-step transform on any subset of columns, as the
        /// preview helper does.
        /// </summary>
        public IPipelineTableSchema StreamGenerateSchema(IReadOnlyList<SourceSchemaColumn> sourceColumns)
        {
            return streamSchemaTransform.StreamGenerateSchema(GetSourceSchema(sourceColumns));
        }

        private IPipelineTableSchema GetSourceSchema(IReadOnlyList<SourceSchemaColumn> sourceColumns)
        {
            return loaderInitialStreamTransform.StreamGenerateSchema(sourceColumns);
        }
    }
}
