/*
 * Wraps the data source preview generator so that callers receive a view model instead of an
 * exception. Both preview methods route their call through HandleErrors. HandleErrors logs the
 * start, times the awaited preview and logs the elapsed time on success. On failure it builds a
 * localized message and returns it as a PreviewErrorViewModel.
 */
using System.Diagnostics;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Localization;
using Serilog;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Preview;

public class ErrorCatchingDataSourcePreviewGenerator : IDataSourcePreviewGenerator
    {
        private readonly IUnsafeDataSourcePreviewGenerator previewGenerator;
        private readonly ILogger logger;

        public ErrorCatchingDataSourcePreviewGenerator(IUnsafeDataSourcePreviewGenerator previewGenerator, ILogger logger)
        {
            this.previewGenerator = previewGenerator;
            this.logger = logger;
        }

        public Task<IPreviewResultViewModel> Preview(IConfiguredDataSource dataSource, Pelvazo.DataSource.Api.Common.Schema.VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken)
        {
            // The lambda defers the call so that even an exception thrown synchronously by the
            // inner generator is caught in HandleErrors.
            return HandleErrors(() => previewGenerator.Preview(dataSource, tableId, rowLimit, cancellationToken));
        }

        public Task<IPreviewResultViewModel> PreviewSql(IConfiguredDataSource dataSource, string sqlExpression, int rowCount, CancellationToken cancellationToken)
        {
            return HandleErrors(() => previewGenerator.PreviewSql(dataSource, sqlExpression, rowCount, cancellationToken));
        }

        /// <summary>
        /// The catch clauses run from most specific to Exception. Because the last one catches
        /// everything, an OperationCanceledException from cancellation also returns an error view
        /// model. The "finished" log line is written only on success.
        /// </summary>
        public async Task<IPreviewResultViewModel> HandleErrors(Func<Task<IPreviewResultViewModel>> func)
        {
            try
            {
                logger.Information("Preview data source started");
                var stopWatch = Stopwatch.StartNew();

                var result = await func().ConfigureAwait(false);

                logger.Information("Preview data source finished in {ElapsedTime}", stopWatch.Elapsed);

                return result;
            }
            catch (DataSourceException ex)
            {
                // The message is built from PreviewError with the data-source type label and the
                // exception's own message.
                return CreateErrorViewModel(ex, ModellerText.PreviewError
                    .FormatWith(ModellerText.Type_DataSource, ex.Message));
            }
            catch (DataTableSchemaDuplicateColumnException ex)
            {
                // A duplicate column reports the offending column name instead of the exception
                // message.
                return CreateErrorViewModel(ex, ModellerText.PreviewDuplicateColumnsError.FormatWith(ex.ColumnName));
            }
            catch (Exception ex)
            {
                return CreateErrorViewModel(ex, ModellerText.PreviewError
                    .FormatWith(ModellerText.Type_Unexpected, ex.Message));
            }
        }

        private IPreviewResultViewModel CreateErrorViewModel(Exception ex, string friendlyError)
        {
            // The exception is logged at Information level with the friendly text, so the details
            // stay in the log while the user sees only friendlyError.
            logger.Information(ex, "Preview failed: {FriendlyError}", friendlyError);
            return new PreviewErrorViewModel(friendlyError);
        }
    }
