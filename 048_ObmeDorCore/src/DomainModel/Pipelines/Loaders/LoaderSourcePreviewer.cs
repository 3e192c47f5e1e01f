/*
 * Previews the source side of one injected pipeline, whatever kind of loader it has. Preview
 * dispatches on the loader kind through pipeline.Match, calls the matching specialised previewer
 * and wraps the result together with the sampled pipelines. Data source table, query, date
 * settings and data entry loaders read their sources directly. Pipeline and warehouse query
 * loaders are previewed through the staging previewer instead. PreviewSpecificTable skips the
 * dispatch and previews a named table directly.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class LoaderSourcePreviewer : ILoaderSourcePreviewer
{
    private readonly IPipeline pipeline;
    private readonly IFromDataSourceTableLoaderPreviewer fromDataSourceTableLoaderPreviewer;
    private readonly IFromDataSourceQueryLoaderPreviewer fromDataSourceQueryLoaderPreviewer;
    private readonly IFromDateSettingsLoaderSourcePreviewer fromDateSettingsLoaderSourcePreviewer;
    private readonly IFromDataEntryLoaderSourcePreviewer fromDataEntryLoaderSourcePreviewer;
    private readonly ILoaderStagingPreviewer loaderStagingPreviewer;

    public LoaderSourcePreviewer(IPipeline pipeline, 
        IFromDataSourceTableLoaderPreviewer fromDataSourceTableLoaderPreviewer,
        IFromDataSourceQueryLoaderPreviewer fromDataSourceQueryLoaderPreviewer,
        IFromDateSettingsLoaderSourcePreviewer fromDateSettingsLoaderSourcePreviewer,
        IFromDataEntryLoaderSourcePreviewer fromDataEntryLoaderSourcePreviewer,
        ILoaderStagingPreviewer loaderStagingPreviewer)
    {
        this.pipeline = pipeline;
        this.fromDataSourceTableLoaderPreviewer = fromDataSourceTableLoaderPreviewer;
        this.fromDataSourceQueryLoaderPreviewer = fromDataSourceQueryLoaderPreviewer;
        this.fromDateSettingsLoaderSourcePreviewer = fromDateSettingsLoaderSourcePreviewer;
        this.fromDataEntryLoaderSourcePreviewer = fromDataEntryLoaderSourcePreviewer;
        this.loaderStagingPreviewer = loaderStagingPreviewer;
    }
        
    public async Task<SampledDataTable> Preview(SourcePreviewSize previewSize, bool useProcessedDataIfAvailable,
        IReadOnlyCollection<IPipeline> sampledPipelines, CancellationToken cancellationToken)
    {
        // Synchronous previewers are wrapped in Task.FromResult, so every branch yields a task of
        // a data table. Table loaders preview their own primary source table. The date settings
        // and data entry previews take only the loader, so previewSize has no effect on them. Only
        // the two staging branches use useProcessedDataIfAvailable.
        var dataTable = await pipeline.Match(
            async fromDataSourceTable => (await fromDataSourceTableLoaderPreviewer.Preview(previewSize, 
                    fromDataSourceTable, 
                    fromDataSourceTable.Loader.DataSource, fromDataSourceTable.Loader.PrimarySourceTable, 
                    cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false)).DataTable,
            dataSourceQuery => Task.FromResult(
                fromDataSourceQueryLoaderPreviewer.Preview(dataSourceQuery, previewSize, cancellationToken).DataTable),
            dateSettings => Task.FromResult(fromDateSettingsLoaderSourcePreviewer.Preview(dateSettings.Loader)),
            dataEntry => Task.FromResult(fromDataEntryLoaderSourcePreviewer.Preview(dataEntry.Loader)),
            
            fromPipeline => loaderStagingPreviewer.Preview(previewSize, 
                useProcessedDataIfAvailable, cancellationToken),
            fromWarehouseQuery => loaderStagingPreviewer.Preview(previewSize, 
                useProcessedDataIfAvailable, cancellationToken)).ConfigureAwait(continueOnCapturedContext: false);

        // sampledPipelines is only attached to the result and plays no part in choosing or reading
        // data.
        return new SampledDataTable(dataTable, sampledPipelines);
    }

    public async Task<SampledDataTable> PreviewSpecificTable(SourcePreviewSize previewSize,
        IReadOnlyCollection<IPipeline> sampledPipelines, IDataSourceReference dataSource, VirtualTableId tableId,
        CancellationToken cancellationToken)
    {
        // Treats the injected pipeline as one with a data source table loader and previews tableId
        // from dataSource instead of the loader's primary table. useProcessedDataIfAvailable has
        // no counterpart here.
        var dataTable = await fromDataSourceTableLoaderPreviewer.Preview(previewSize, 
                new Pipeline<IFromDataSourceTableLoader>(pipeline), dataSource, tableId, 
                cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

        return new SampledDataTable(dataTable.DataTable, sampledPipelines);
    }
}
