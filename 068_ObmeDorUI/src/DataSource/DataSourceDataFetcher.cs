/*
 * The settings, the requested columns and the filter are turned into serialization DTOs once per
 * call. Whether the data source's capabilities report company options then picks a basic or a
 * company table proxy. Either way, the enumerator is given the same three-step protocol as
 * lambdas: prepare a request, fetch numbered batches of rows for the request id that prepare
 * returns, then finish that request. The two branches differ only in how the table is named to the
 * process.
 */
namespace ObmeDor.UI.DataSource
{
    using Autofac.AttributeExtensions;

    using Serilog;

    using Pelvazo.DataSource.Api.Common.Schema;
    using Pelvazo.DataSourceProcess.Api.Dto;
    using Pelvazo.DataSourceProcess.Api.Proxies;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.DomainModel.Source;
    using ObmeDor.Core.Relational;
    using ObmeDor.Core.Source;
    using ObmeDor.DataSource.Filter;
    using ObmeDor.DataSource.Schema;
    using ObmeDor.ModelUpdating;
    using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
    using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

    /// <summary>
    /// Streams a source table's rows from the data source process, paged in batches through the
    /// proxy enumerator (as DataSourceDeletesFetcher does for deleted rows): a company data source's
    /// table through the company table proxy, any other through the basic table proxy.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceDataFetcher) })]
    public class DataSourceDataFetcher : IDataSourceDataFetcher
    {
        // Runs the prepare, batch and finish steps against the chosen proxy type and yields the
        // rows.
        private readonly IDataSourceProxyDataEnumerator dataEnumerator;
        private readonly IRowRequestConverter rowRequestConverter;
        private readonly IFilterClauseConverter filterClauseConverter;
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private readonly IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider;
        // Used only when the data source has company options, to split a source table id into its
        // table and company.
        private readonly ICompanySourceTableIdEncoder companySourceTableIdEncoder;

        public DataSourceDataFetcher(
            IDataSourceProxyDataEnumerator dataEnumerator,
            IRowRequestConverter rowRequestConverter,
            IFilterClauseConverter filterClauseConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider,
            ICompanySourceTableIdEncoder companySourceTableIdEncoder)
        {
            this.dataEnumerator = dataEnumerator;
            this.rowRequestConverter = rowRequestConverter;
            this.filterClauseConverter = filterClauseConverter;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.effectiveDataSourceSettingsProvider = effectiveDataSourceSettingsProvider;
            this.companySourceTableIdEncoder = companySourceTableIdEncoder;
        }

        public IEnumerable<IDataRow> FetchData(IConfiguredDataSource dataSource,
                                               SourceTableId sourceTable,
                                               IDataSourceSettingOverrides settingsOverrides,
                                               IReadOnlyList<IRowRequestColumn> columns,
                                               ClauseGroup<IClause> filter,
                                               int? rowCount,
                                               ILogger logger,
                                               CancellationToken cancellationToken)
        {
            // The settings the process receives are the provider's effective settings for this
            // data source and overrides, serialized.
            var settingsDto = this.dataSourceSettingsCollectionConverter.ToSerializationModel(
                this.effectiveDataSourceSettingsProvider
                    .EffectiveSettings(dataSource, settingsOverrides, cancellationToken));

            // Select keeps the caller's column order, and ToList builds one list that either
            // prepare lambda sends as is.
            List<ColumnNameAndDataType> columnsDto = columns
                .Select(this.rowRequestConverter.ToSerializationModel)
                .ToList();

            // The filter group is converted once and reused by whichever branch runs.
            var filterDto = this.filterClauseConverter.ToSerializationModel(filter);

            // Null CompanyOptions marks a plain data source, whose source table id already holds
            // the schema and table the process expects.
            if (dataSource.Capabilities.CompanyOptions is null)
            {
                var tableId = new Pelvazo.DataSourceProcess.Api.Dto.TableId { Schema = sourceTable.Schema, Table = sourceTable.Table };

                // The enumerator supplies cId, batchOptions and ct. rowCount is passed through
                // unchanged, null included. rId is the request id later given to GetBatchOfRows
                // with a batch number and to FinishGetData.
                return this.dataEnumerator.GetEnumerable<IBasicDataSourceTableProxy>(
                    dataSource,
                    logger,
                    (p, cId, batchOptions, ct) =>
                        p.PrepareGetData(tableId, settingsDto, columnsDto, filterDto, rowCount, batchOptions, cId, ct),
                    (p, rId, batchNumber, ct) => p.GetBatchOfRows(rId, batchNumber, ct),
                    (p, rId, ct) => p.FinishGetData(rId, ct),
                    cancellationToken);
            }

            // A company data source's source table id encodes the company.
            var (companyTableId, company) = this.companySourceTableIdEncoder.Decode(sourceTable);
            // The decoded company is converted to string for the DTO, and the inner table id
            // supplies the schema and table.
            var companyTable = new Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId
            {
                Company = (string)company,
                TableId = new Pelvazo.DataSourceProcess.Api.Dto.TableId { Schema = companyTableId.Schema, Table = companyTableId.Table }
            };

            // The same prepare, batch and finish sequence as the basic branch, sent through the
            // company proxy with the company table id.
            return this.dataEnumerator.GetEnumerable<ICompanyDataSourceTableProxy>(
                dataSource,
                logger,
                (p, cId, batchOptions, ct) =>
                    p.PrepareGetData(companyTable, settingsDto, columnsDto, filterDto, rowCount, batchOptions, cId, ct),
                (p, rId, batchNumber, ct) => p.GetBatchOfRows(rId, batchNumber, ct),
                (p, rId, ct) => p.FinishGetData(rId, ct),
                cancellationToken);
        }
    }
}
