/*
 * Wraps the loader preview generator so that both preview kinds, the whole loader or one table of
 * a referenced data source, return a view model instead of throwing. HandleErrors times and logs
 * each call and maps known exception types to localized messages in a PreviewErrorViewModel. A
 * PreviewException's error list is turned into text by the injected message generator and message
 * provider. An exception for which AlwaysThrow returns true is not caught and reaches the caller.
 */
using System.Diagnostics;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Localization;
using Serilog;
using GarmeFen.Core.Localization;
using Pelvazo.Exceptions;

namespace ObmeDor.UI.Models.Preview;

public class ErrorCatchingLoaderPreviewGenerator : ILoaderPreviewGenerator
{
    private readonly IUnsafeLoaderPreviewGenerator previewGenerator;
    private readonly IPreviewErrorsMessageGenerator previewErrorsMessageGenerator;
    private readonly IPreviewErrorMessageProvider previewErrorMessageProvider;
    private readonly ILogger logger;

    public ErrorCatchingLoaderPreviewGenerator(
        IUnsafeLoaderPreviewGenerator previewGenerator,
        IPreviewErrorsMessageGenerator previewErrorsMessageGenerator,
        IPreviewErrorMessageProvider previewErrorMessageProvider,
        ILogger logger)
    {
        this.previewGenerator = previewGenerator;
        this.previewErrorsMessageGenerator = previewErrorsMessageGenerator;
        this.previewErrorMessageProvider = previewErrorMessageProvider;
        this.logger = logger;
    }

    public Task<IPreviewResultViewModel> Preview(int rowLimit, bool useProcessedDataIfAvailable, CancellationToken cancellationToken)
    {
        // The flag is passed straight to the inner generator, which decides whether processed data
        // is used.
        return HandleErrors(() => previewGenerator.Preview(rowLimit, useProcessedDataIfAvailable, cancellationToken));
    }

    public Task<IPreviewResultViewModel> PreviewSpecificTable(IDataSourceReference dataSource, Pelvazo.DataSource.Api.Common.Schema.VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken)
    {
        return HandleErrors(() => previewGenerator.PreviewSpecificTable(dataSource, tableId, rowLimit, cancellationToken));
    }
        
    /// <summary>
    /// This is private, unlike in the data source wrapper. Messages are formatted with FormatLocal
    /// rather than FormatWith.
    /// </summary>
    private async Task<IPreviewResultViewModel> HandleErrors(Func<Task<IPreviewResultViewModel>> action)
    {
        try
        {
            logger.Information("Preview loader started");
            var stopWatch = Stopwatch.StartNew();

            var result = await action().ConfigureAwait(false);

            logger.Information("Preview loader finished in {ElapsedTime}", stopWatch.Elapsed);

            return result;
        }
        catch (ValidationException ex)
        {
            // Validation failures get a fixed message, and the exception's message is not shown to
            // the user.
            return CreateErrorViewModel(ex, LoaderText.PreviewError_ValidationError);
        }
        catch (PreviewException ex)
        {
            // The message lists every error carried by the exception, worded through the provider.
            return CreateErrorViewModel(ex, previewErrorsMessageGenerator.CreateMessage(ex.Errors, previewErrorMessageProvider));
        }
        catch (DataSourceException ex)
        {
            // Data source and warehouse failures share the loader message and differ only in the
            // type label passed with the exception message.
            return CreateErrorViewModel(ex, PipelineText.PreviewError_Loader
                .FormatLocal(ModellerText.Type_DataSource, ex.Message));
        }
        catch (WarehouseException ex)
        {
            return CreateErrorViewModel(ex, PipelineText.PreviewError_Loader
                .FormatLocal(PipelineText.Type_Warehouse, ex.Message));
        }
        catch (Exception ex) when (!ex.AlwaysThrow())
        {
            return CreateErrorViewModel(ex, ModellerText.PreviewError
                .FormatLocal(ModellerText.Type_Unexpected, ex.Message));
        }
    }

    private IPreviewResultViewModel CreateErrorViewModel(Exception ex, string friendlyError)
    {
        // The failure is logged at Information level with the exception, and the user sees only
        // friendlyError.
        logger.Information(ex, "Preview failed: {FriendlyError}", friendlyError);
        return new PreviewErrorViewModel(friendlyError);
    }
}
