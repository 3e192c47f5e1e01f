/*
 * Produces the loader settings summary for any pipeline by matching on its loader kind and
 * delegating to the provider for that kind. Six kinds are handled: data source table, data source
 * query, date settings, data entry, another pipeline and warehouse query. Only the data source
 * table and query branches receive the cancellation token. The table, date settings, data entry
 * and pipeline providers get the loader alone, while both query providers get the whole typed
 * pipeline.
 */
using System.Threading;
using ObmeDor.DataSource;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class LoaderSettingSummaryProvider : ILoaderSettingSummaryProvider
    {
        /// <summary>
        /// One provider per loader kind; each is used by exactly one Match branch.
        /// </summary>
        private readonly FromDateSettingsLoaderSettingSummaryProvider _fromDateSettingsLoaderSummaryProvider;
        private readonly FromDataEntryLoaderSettingSummaryProvider _fromDataEntryLoaderSummaryProvider;
        private readonly FromPipelineLoaderSettingSummaryProvider _fromPipelineLoaderSummaryProvider;
        private readonly FromDataSourceQuerySettingSummaryProvider _dataSourceQuerySummaryProvider;
        private readonly FromDataSourceTableLoaderSettingSummaryProvider _dataSourceTableSummaryProvider;
        private readonly FromWarehouseQueryLoaderStatementSummaryProvider _warehouseQuerySummaryProvider;

        public LoaderSettingSummaryProvider(
            FromDateSettingsLoaderSettingSummaryProvider fromDateSettingsLoaderSummaryProvider,
            FromDataEntryLoaderSettingSummaryProvider fromDataEntryLoaderSummaryProvider,
            FromPipelineLoaderSettingSummaryProvider fromPipelineLoaderSummaryProvider,
            FromDataSourceQuerySettingSummaryProvider dataSourceQuerySummaryProvider,
            FromDataSourceTableLoaderSettingSummaryProvider dataSourceTableSummaryProvider,
            FromWarehouseQueryLoaderStatementSummaryProvider warehouseQuerySummaryProvider)
        {
            _fromDateSettingsLoaderSummaryProvider = fromDateSettingsLoaderSummaryProvider;
            _fromDataEntryLoaderSummaryProvider = fromDataEntryLoaderSummaryProvider;
            _fromPipelineLoaderSummaryProvider = fromPipelineLoaderSummaryProvider;
            _dataSourceQuerySummaryProvider = dataSourceQuerySummaryProvider;
            _dataSourceTableSummaryProvider = dataSourceTableSummaryProvider;
            _warehouseQuerySummaryProvider = warehouseQuerySummaryProvider;
        }

        /// <summary>
        /// The explicit type argument gives every branch the common return type
        /// ILoaderSettingSummary, because the providers return different summary types, such as
        /// FromDateSettingsLoaderSettingSummary from the date settings branch.
        /// </summary>
        public ILoaderSettingSummary SummarizeSettings(IPipeline pipeline, CancellationToken cancellationToken)
        {
            return pipeline.Match<ILoaderSettingSummary>(
                dataSourceTableLoader => SummarizeLoaderSettings(dataSourceTableLoader, cancellationToken),
                dataSourceQueryLoader => SummarizeLoaderSettings(dataSourceQueryLoader, cancellationToken),
                dateSettingsLoader => _fromDateSettingsLoaderSummaryProvider.SummarizeSettings(dateSettingsLoader.Loader),
                dataEntryLoader => _fromDataEntryLoaderSummaryProvider.SummarizeSettings(dataEntryLoader.Loader),
                pipelineLoader => _fromPipelineLoaderSummaryProvider.SummarizeSettings(pipelineLoader.Loader),
                warehouseQueryLoader => SummarizeLoaderSettings(warehouseQueryLoader)
            );
        }

        /// <summary>
        /// The overloads below are chosen by the pipeline's loader type, so each Match branch can
        /// call the same name; this table overload unwraps the loader before delegating.
        /// </summary>
        private ILoaderSettingSummary SummarizeLoaderSettings(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken)
        {
            return _dataSourceTableSummaryProvider.SummarizeSettings(pipeline.Loader, cancellationToken);
        }

        /// <summary>
        /// Unlike the table overload, the query provider gets the whole pipeline together with the
        /// token.
        /// </summary>
        private ILoaderSettingSummary SummarizeLoaderSettings(IPipeline<IFromDataSourceQueryLoader> pipeline, CancellationToken cancellationToken)
        {
            return _dataSourceQuerySummaryProvider.SummarizeLoaderSettings(pipeline, cancellationToken);
        }

        /// <summary>
        /// The warehouse query provider takes no cancellation token, so this branch cannot be
        /// cancelled through the token passed to SummarizeSettings.
        /// </summary>
        private ILoaderSettingSummary SummarizeLoaderSettings(IPipeline<IFromWarehouseQueryLoader> pipeline)
        {
            return _warehouseQuerySummaryProvider.SummarizeLoaderSettings(pipeline);
        }
    }
}
