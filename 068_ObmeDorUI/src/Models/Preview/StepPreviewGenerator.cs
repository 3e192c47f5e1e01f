/*
 * Wraps both preview kinds, ordinary step preview and SQL preview, in one error handler. The
 * handler times and logs the call and turns known failures into an error view model instead of
 * letting them escape. The error message provider is made for the pipeline and step before the
 * call runs. Each exception type picks its own message: validation errors, collected preview
 * errors, data-source failures, warehouse failures, and anything else as an unexpected error.
 * Exceptions for which AlwaysThrow is true pass through untouched.
 */
using System.Diagnostics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Localization;
using Serilog;
using GarmeFen.Core.Localization;
using Pelvazo.Exceptions;

namespace ObmeDor.UI.Models.Preview;

/// <summary>
/// The step preview entry point: runs the inner generator and turns its failures into an error view model whose
/// text comes from the step's preview error message provider.
/// </summary>
public class StepPreviewGenerator : IStepPreviewGenerator
{
    private readonly IInnerStepPreviewGenerator previewGenerator;
    private readonly IPreviewErrorsMessageGenerator previewErrorsMessageGenerator;
    private readonly IStepPreviewErrorMessageProviderFactory previewErrorMessageProviderFactory;
    private readonly ILogger logger;

    public StepPreviewGenerator(
        IInnerStepPreviewGenerator previewGenerator,
        IPreviewErrorsMessageGenerator previewErrorsMessageGenerator,
        IStepPreviewErrorMessageProviderFactory previewErrorMessageProviderFactory,
        ILogger logger)
    {
        this.previewGenerator = previewGenerator;
        this.previewErrorsMessageGenerator = previewErrorsMessageGenerator;
        this.previewErrorMessageProviderFactory = previewErrorMessageProviderFactory;
        this.logger = logger;
    }

    public Task<IPreviewResultViewModel> Preview(IPipeline pipeline, Guid stepId, IReadOnlyList<LookupInfo> extraLookups, int rowLimit, bool useProcessedDataIfAvailable, CancellationToken cancellationToken)
    {
        // The call is passed as a lambda so HandleErrors starts it inside its try block, and an
        // exception thrown synchronously or from the awaited task is caught the same way.
        return HandleErrors(pipeline, stepId, () => previewGenerator.Preview(pipeline, stepId, extraLookups, rowLimit, useProcessedDataIfAvailable, cancellationToken));
    }

    public Task<IPreviewResultViewModel> PreviewSql(IPipeline pipeline, Guid stepId, ITokenizedSqlStatement sqlExpression, int rowLimit, CancellationToken cancellationToken)
    {
        return HandleErrors(pipeline, stepId, () => previewGenerator.PreviewSql(pipeline, stepId, sqlExpression, rowLimit, cancellationToken));
    }

    private async Task<IPreviewResultViewModel> HandleErrors(IPipeline pipeline, Guid stepId, Func<Task<IPreviewResultViewModel>> action)
    {
        // Created before the try, so a failure here is not turned into an error view model but
        // reaches the caller.
        var errorMessageProvider = previewErrorMessageProviderFactory.CreateErrorMessageProvider(pipeline, stepId);
        try
        {
            logger.Information("Preview step started");
            var stopWatch = Stopwatch.StartNew();

            var result = await action().ConfigureAwait(false);

            logger.Information("Preview step finished in {ElapsedTime}", stopWatch.Elapsed);

            return result;
        }
        catch (ValidationException ex)
        {
            // The user sees only the provider's message; the exception's own text is only logged.
            return CreateErrorViewModel(ex, errorMessageProvider.GetValidationErrorMessage());
        }
        catch (PreviewException ex)
        {
            return CreateErrorViewModel(ex, previewErrorsMessageGenerator.CreateMessage(ex.Errors, errorMessageProvider));
        }
        catch (DataSourceException ex)
        {
            return CreateErrorViewModel(ex, errorMessageProvider.GetLoaderDataSourceErrorMessage(pipeline, ex.Message));
        }
        catch (WarehouseException ex)
        {
            return CreateErrorViewModel(ex, errorMessageProvider.GetLoaderWarehouseErrorMessage(pipeline, ex.Message));
        }
        catch (Exception ex) when (!ex.AlwaysThrow())
        {
            return CreateErrorViewModel(ex, ModellerText.PreviewError
                .FormatLocal(ModellerText.Type_Unexpected, ex.Message));
        }
    }

    /// <summary>
    /// Logs at Information with the exception attached, and the friendly text becomes the whole
    /// result.
    /// </summary>
    private IPreviewResultViewModel CreateErrorViewModel(Exception ex, string friendlyError)
    {
        logger.Information(ex, "Preview failed: {FriendlyError}", friendlyError);
        return new PreviewErrorViewModel(friendlyError);
    }
}
