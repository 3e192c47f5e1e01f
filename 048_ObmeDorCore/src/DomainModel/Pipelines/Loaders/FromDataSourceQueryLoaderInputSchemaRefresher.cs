/*
 * Refreshes the source schema of a query-based loader by running it with the pipeline's resolved
 * parameters through the injected query executor. The loader's ValidationMessage is cleared before
 * each attempt and set again only when a data source or invalid-schema exception occurs. That
 * exception is then rethrown wrapped in RefreshSourceSchemaException with the same localized text.
 * Any other exception propagates unchanged and leaves the message cleared.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Exceptions;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    internal class FromDataSourceQueryLoaderInputSchemaRefresher : ILoaderInputSchemaRefresher
    {
        private readonly IPipeline<IFromDataSourceQueryLoader> _pipeline;
        private readonly IPipelineParametersProvider _pipelineParametersProvider;
        private readonly ILoaderQueryExecutor _queryExecutor;

        public FromDataSourceQueryLoaderInputSchemaRefresher(
            IPipeline<IFromDataSourceQueryLoader> pipeline,
            IPipelineParametersProvider pipelineParametersProvider,
            ILoaderQueryExecutor queryExecutor)
        {
            _pipeline = pipeline;
            _pipelineParametersProvider = pipelineParametersProvider;
            _queryExecutor = queryExecutor;
        }

        public async Task RefreshInputSchema(ILogger logger, CancellationToken cancellationToken)
        {
            // Clearing first means a successful refresh leaves no message from an earlier failure.
            _pipeline.Loader.ValidationMessage = null;

            try
            {
                await _pipeline.Loader.RefreshSourceSchema(_pipelineParametersProvider.ParametersFor(_pipeline), _queryExecutor, logger, cancellationToken).ConfigureAwait(false);
            }
            catch (DataSourceException e)
            {
                ThrowRefreshSourceSchemaException(UpdaterExceptionText.PreviewException.FormatLocal(e.Message), e);
            }
            catch (InvalidLoaderSchemaException e)
            {
                ThrowRefreshSourceSchemaException(UpdaterExceptionText.PreviewException.FormatLocal(e.Message), e);
            }
        }

        /// <summary>
        /// The message is stored on the loader before the throw, so the loader and the exception
        /// carry the same text.
        /// </summary>
        private void ThrowRefreshSourceSchemaException(string errorMessage, Exception innerException)
        {
            _pipeline.Loader.ValidationMessage = errorMessage;
            throw new RefreshSourceSchemaException(errorMessage, innerException);
        }
    }
}
