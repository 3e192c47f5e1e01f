/*
 * Picks how to refresh a pipeline's input schema by matching on its loader kind and returning an
 * ILoaderInputSchemaRefresher wired with what that kind needs. The two public entry points differ
 * only in the merge-only flag. Merging uses the keep-existing-snapshot refresher for table loaders
 * and NullLoaderInputSchemaRefresher for query loaders. A full refresh uses the regular table
 * refresher and a query refresher that runs the query through the executor with the pipeline's
 * parameters. Date-settings and data-entry loaders always get NullLoaderInputSchemaRefresher, a
 * pipeline loader acts as its own refresher, and warehouse query loaders get the same
 * preview-based refresher whichever flag is set.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.Core.ModelRunner {
    /// <summary>
    /// Each Create call returns a new refresher bound to the given pipeline; the factory itself
    /// holds only injected services and no per-pipeline state.
    /// </summary>
    internal class LoaderSchemaRefresherFactory : ILoaderSchemaRefresherFactory {
        private readonly IWarehouseOperationContext warehouseOperationContext;
        private readonly IValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory fromWarehouseQueryPreviewForSchemaRefreshJobFactory;
        private readonly IPreviewJobErrorMessageGenerator pipelineJobErrorMessageGenerator;
        private readonly ISqlExpressionPreviewErrorMessageProvider previewErrorMessageProvider;
        private readonly ILoaderQueryExecutor queryExecutor;
        private readonly IQueryLoaderColumnNameValidator queryLoaderColumnNameValidator;
        private readonly IFromDataSourceTableLoaderSourceSchemaRefresher tableLoaderSourceSchemaRefresher;
        private readonly IPipelineParametersProvider pipelineParametersProvider;
        private readonly KeepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher keepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher;

        public LoaderSchemaRefresherFactory(
            IWarehouseOperationContext warehouseOperationContext,
            IValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory fromWarehouseQueryPreviewForSchemaRefreshJobFactory,
            IPreviewJobErrorMessageGenerator pipelineJobErrorMessageGenerator,
            ISqlExpressionPreviewErrorMessageProvider previewErrorMessageProvider,
            ILoaderQueryExecutor queryExecutor,
            IQueryLoaderColumnNameValidator queryLoaderColumnNameValidator,
            IFromDataSourceTableLoaderSourceSchemaRefresher fromDataSourceTableLoaderSourceSchemaRefresher,
            IPipelineParametersProvider pipelineParametersProvider,
            KeepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher keepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher
            )
        {
            this.warehouseOperationContext = warehouseOperationContext;
            this.fromWarehouseQueryPreviewForSchemaRefreshJobFactory = fromWarehouseQueryPreviewForSchemaRefreshJobFactory;
            this.pipelineJobErrorMessageGenerator = pipelineJobErrorMessageGenerator;
            this.previewErrorMessageProvider = previewErrorMessageProvider;
            this.queryExecutor = queryExecutor;
            this.queryLoaderColumnNameValidator = queryLoaderColumnNameValidator;
            this.tableLoaderSourceSchemaRefresher = fromDataSourceTableLoaderSourceSchemaRefresher;
            this.pipelineParametersProvider = pipelineParametersProvider;
            this.keepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher = keepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher;
        }

        /// <summary>
        /// Used when the existing schema should be merged rather than reloaded; Create shows which
        /// loader kinds behave differently on this path.
        /// </summary>
        public ILoaderInputSchemaRefresher CreateForMergeSchema(IReadOnlyModel model, IPipeline pipeline) {
            return Create(model, pipeline, mergeOnly: true);
        }

        public ILoaderInputSchemaRefresher CreateForRefreshInputSchema(IReadOnlyModel model, IPipeline pipeline) {
            return Create(model, pipeline, mergeOnly: false);
        }

        private ILoaderInputSchemaRefresher Create(IReadOnlyModel model, IPipeline pipeline, bool mergeOnly) {
            // Each lambda receives the pipeline typed for its loader kind; the pipeline-loader
            // branch returns the loader itself, so that loader type must implement
            // ILoaderInputSchemaRefresher.
            return pipeline.Match(
                dataSourceTableLoader => CreateForDataSourceTable(dataSourceTableLoader, mergeOnly),
                dataSourceQueryLoader => CreateForDataSourceQuery(dataSourceQueryLoader, mergeOnly),
                dateSettingsLoader => new NullLoaderInputSchemaRefresher(),
                dataEntryLoader => new NullLoaderInputSchemaRefresher(),
                pipelineLoader => pipelineLoader.Loader,
                warehouseQueryLoader => CreateForWarehouseQuery(model, warehouseQueryLoader)
            );
        }

        private ILoaderInputSchemaRefresher CreateForDataSourceTable(IPipeline<IFromDataSourceTableLoader> pipeline, bool mergeOnly) {
            IFromDataSourceTableLoaderSourceSchemaRefresher schemaRefresher;
            // When merging, the keep-existing-snapshot refresher replaces the regular one; both
            // implement IFromDataSourceTableLoaderSourceSchemaRefresher, so the wrapper below
            // accepts either.
            if (mergeOnly) {
                IFromDataSourceTableLoaderSourceSchemaRefresher keepExistingSnapshotSourceSchemaRefresher = this.keepExistingSnapshotFromDataSourceTableLoaderSourceSchemaRefresher;
                schemaRefresher = keepExistingSnapshotSourceSchemaRefresher;
            }
            else {
                schemaRefresher = tableLoaderSourceSchemaRefresher;
            }
            return new FromDataSourceTableLoaderInputSchemaRefresher(schemaRefresher, pipeline.Loader);
        }

        private ILoaderInputSchemaRefresher CreateForDataSourceQuery(IPipeline<IFromDataSourceQueryLoader> pipeline, bool mergeOnly) {
            // Merge-only requests get NullLoaderInputSchemaRefresher, so query loaders are
            // refreshed only on the full path, where the executor and the pipeline parameters
            // provider are used.
            if (mergeOnly) {
                return new NullLoaderInputSchemaRefresher();
            }

            return new FromDataSourceQueryLoaderInputSchemaRefresher(pipeline, this.pipelineParametersProvider, this.queryExecutor);
        }

        private ILoaderInputSchemaRefresher CreateForWarehouseQuery(IReadOnlyModel model, IPipeline<IFromWarehouseQueryLoader> pipeline) {
            // The pipeline is wrapped in a new Pipeline<IFromWarehouseQueryLoader> before being
            // handed on together with the preview job factory, the error-message services and the
            // column-name validator.
            return new FromWarehouseQueryLoaderInputSchemaRefresher(
                model,
                new Pipeline<IFromWarehouseQueryLoader>(pipeline),
                warehouseOperationContext,
                fromWarehouseQueryPreviewForSchemaRefreshJobFactory,
                pipelineJobErrorMessageGenerator,
                previewErrorMessageProvider,
                queryLoaderColumnNameValidator
                );
        }

        /// <summary>
        /// Adapts a table-loader source-schema refresher to ILoaderInputSchemaRefresher by binding
        /// it to the one loader captured at construction.
        /// </summary>
        private class FromDataSourceTableLoaderInputSchemaRefresher : ILoaderInputSchemaRefresher {
            private readonly IFromDataSourceTableLoaderSourceSchemaRefresher tableLoaderSourceSchemaRefresher;
            private readonly IFromDataSourceTableLoader loader;

            public FromDataSourceTableLoaderInputSchemaRefresher(IFromDataSourceTableLoaderSourceSchemaRefresher tableLoaderSourceSchemaRefresher, IFromDataSourceTableLoader loader) {
                this.tableLoaderSourceSchemaRefresher = tableLoaderSourceSchemaRefresher;
                this.loader = loader;
            }

            public Task RefreshInputSchema(ILogger logger, CancellationToken cancellationToken) {
                // Returns the refresher's task without awaiting it, so completion, faults and
                // cancellation are seen by whoever awaits the result.
                return tableLoaderSourceSchemaRefresher.RefreshSourceSchema(loader, cancellationToken);
            }
        }
    }
}
