/*
 * Rebuilds a from-warehouse-query loader's query schema from the table its preview job leaves in
 * the warehouse, reading column names and types rather than rows. The loader's ValidationMessage
 * and QuerySchema are the only state changed. A failure leaves the old schema in place.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// Refreshes a from-warehouse-query loader's schema (written from its one caller, LoaderSchemaRefresherFactory, and its
    /// data-source-query sibling): the statement is previewed in the warehouse without rows through the validating
    /// schema-refresh preview job; a failed preview puts the job's error message on the loader and throws
    /// RefreshSourceSchemaException; otherwise the preview table's columns, their names validated, become the query schema.
    /// </summary>
    internal class FromWarehouseQueryLoaderInputSchemaRefresher : ILoaderInputSchemaRefresher
    {
        private readonly IReadOnlyModel model;
        private readonly IPipeline<IFromWarehouseQueryLoader> pipeline;
        private readonly IWarehouseOperationContext warehouseOperationContext;
        private readonly IValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory previewJobFactory;
        private readonly IPreviewJobErrorMessageGenerator errorMessageGenerator;
        private readonly ISqlExpressionPreviewErrorMessageProvider previewErrorMessageProvider;
        private readonly IQueryLoaderColumnNameValidator columnNameValidator;

        public FromWarehouseQueryLoaderInputSchemaRefresher(IReadOnlyModel model, IPipeline<IFromWarehouseQueryLoader> pipeline,
            IWarehouseOperationContext warehouseOperationContext,
            IValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory previewJobFactory,
            IPreviewJobErrorMessageGenerator errorMessageGenerator,
            ISqlExpressionPreviewErrorMessageProvider previewErrorMessageProvider,
            IQueryLoaderColumnNameValidator columnNameValidator)
        {
            this.model = model;
            this.pipeline = pipeline;
            this.warehouseOperationContext = warehouseOperationContext;
            this.previewJobFactory = previewJobFactory;
            this.errorMessageGenerator = errorMessageGenerator;
            this.previewErrorMessageProvider = previewErrorMessageProvider;
            this.columnNameValidator = columnNameValidator;
        }

        public async Task RefreshInputSchema(ILogger logger, CancellationToken cancellationToken)
        {
            var loader = pipeline.Loader;
            // Cleared before the preview so a successful refresh carries no stale message from an
            // earlier failure.
            loader.ValidationMessage = null;

            // SourcePreviewSize.None asks for no rows; only the shape of the resulting table is
            // used afterwards.
            var job = previewJobFactory.CreateJob(model, pipeline, SourcePreviewSize.None);
            await job.RunAsync(logger, cancellationToken).ConfigureAwait(false);
            // Any result other than Success counts as failure, and the loader keeps its previous
            // QuerySchema.
            if (job.Result != JobResult.Success)
            {
                var errorMessage = errorMessageGenerator.CreateErrorMessage(job, previewErrorMessageProvider);
                loader.ValidationMessage = errorMessage;
                // Thrown with no inner exception; its message is the same text just stored on the
                // loader.
                throw new RefreshSourceSchemaException(errorMessage, null);
            }

            // Columns come from the warehouse's schema for the preview result table.
            var previewTable = warehouseOperationContext.CommandExecutor.GetWarehouseTableSchema(
                job.PreviewJob.PreviewResult.TableId, cancellationToken);
            var columns = previewTable.Columns.Select(c => new DataRowColumn(c.Name, c.DataType)).ToList();
            // Validation runs before the assignment, so if it throws, QuerySchema stays as it was.
            columnNameValidator.Validate(columns.Select(c => c.ColumnName).ToList());
            loader.QuerySchema = new DataTableSchema(columns);
        }
    }
}
