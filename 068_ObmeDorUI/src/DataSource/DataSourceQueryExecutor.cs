/*
 * Runs parameterised queries against a configured data source through a remote query proxy, either
 * streaming result rows or asking for the column schema. Both paths first turn the query text and
 * parameters into a tokenized query, then convert settings and arguments into serialization models
 * before calling the proxy. Row retrieval is split into prepare, batch fetch and finish steps that
 * the data enumerator drives. Column generation is a single awaited call through the query client.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.Loader;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

namespace ObmeDor.UI.DataSource
{
    // This could possibly also be an external adapter, made internal here
    // to keep things together for the moment.
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceQueryExecutor), })]
    public class DataSourceQueryExecutor : IDataSourceQueryExecutor
    {
        // Drives the three-step remote enumeration that GetData sets up.
        private IDataSourceProxyDataEnumerator _dataSourceDataEnumerator;

        private IDataSourceQueryClient _dataSourceClient;

        // Produces the formattable query and its argument list that both public methods send to
        // the proxy.
        private ISourceQueryParameterTokenizer _queryTokenizer;

        private IQueryArgumentConverter _queryArgumentConverter;

        private IFilterClauseConverter _filterClauseConverter;
        private ISourceColumnsConverter _sourceColumnsConverter;
        private IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

        public DataSourceQueryExecutor(IDataSourceProxyDataEnumerator dataSourceDataEnumerator,
            IDataSourceQueryClient dataSourceClient,
            ISourceQueryParameterTokenizer queryTokenizer,
            IQueryArgumentConverter queryArgumentConverter,
            IFilterClauseConverter filterClauseConverter,
            ISourceColumnsConverter sourceColumnsConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _dataSourceDataEnumerator = dataSourceDataEnumerator;
            _dataSourceClient = dataSourceClient;
            _queryTokenizer = queryTokenizer;

            _queryArgumentConverter = queryArgumentConverter;

            _filterClauseConverter = filterClauseConverter;

            _sourceColumnsConverter = sourceColumnsConverter;

            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        // GetData is not an iterator, so tokenizing runs as soon as it is called and a tokenizer
        // failure surfaces here rather than during enumeration. Fetching the rows is left to the
        // enumerator.
        public IEnumerable<IDataRow> GetData(IConfiguredDataSource dataSource,
            string query,
            ClauseGroup<IClause> filter,
            int? rowCount,
            IReadOnlyList<IParameter> parameters,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var tokenizedQuery = _queryTokenizer.GetTokenizedQuery(query, parameters);

            // The logger gets the data source's ConnectionId under the ConnectionInfoId property.
            // The three lambdas start a request and get its id, fetch batches by that id and batch
            // number, and end the request.
            return _dataSourceDataEnumerator.GetEnumerable<IDataSourceQueryProxy>(
                dataSource,
                logger.ForContext("ConnectionInfoId", dataSource.ConnectionId),
                (p, cId, batchOptions, ct) => PrepareGetData(dataSource, filter, rowCount, p, tokenizedQuery, cId, batchOptions, ct),
                (p, rId, batchNumber, ct) => p.GetBatchOfRows(rId, batchNumber, ct),
                (p, rId, ct) => p.FinishGetData(rId, ct),
                cancellationToken);
        }

        // The enumerator calls this to start a remote request. Settings, arguments and filter are
        // converted to serialization models on every call, and the returned request id is what
        // later batch and finish calls use.
        private Task<EnumerableRequestId> PrepareGetData(IConfiguredDataSource dataSource,
            ClauseGroup<IClause> filter,
            int? rowCount,
            IDataSourceQueryProxy p,
            TokenizedQuery tokenizedQuery,
            CancellationTokenId cId,
            BatchOptions batchOptions,
            CancellationToken cancellationToken)
        {
            return p.PrepareGetData(tokenizedQuery.FormattableQuery,
                _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings),
                tokenizedQuery.Arguments.Select(_queryArgumentConverter.ToSerializationModel).ToList(),
                _filterClauseConverter.ToSerializationModel(filter),
                rowCount,
                batchOptions,
                cId,
                cancellationToken);
        }

        public async Task<IReadOnlyList<SourceSchemaColumn>> GenerateColumns(IConfiguredDataSource dataSource,
            string query,
            IReadOnlyList<IParameter> parameters,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var tokenizedQuery = _queryTokenizer.GetTokenizedQuery(query, parameters);

            // Materialized into a list because QueryColumns takes an IReadOnlyList.
            var queryArguments = tokenizedQuery.Arguments.Select(_queryArgumentConverter.ToSerializationModel).ToList();

            // A fixed 60-minute proxy timeout applies whatever the caller passes.
            // ConfigureAwait(false) lets the rest of the method run off the captured context.
            var criticalSections = await
                _dataSourceClient.QueryColumns(dataSource,
                    tokenizedQuery.FormattableQuery,
                    _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings),
                    queryArguments,
                    TimeSpan.FromMinutes(60),
                    logger,
                    cancellationToken)
                    .ConfigureAwait(false);

            // criticalSections holds the serialized column list from the proxy. It is converted
            // back to domain columns and then to schema columns.
            var columns = _sourceColumnsConverter.FromSerializationModel(criticalSections);

            return columns.ToSourceSchemaColumn();
        }
    }
}
