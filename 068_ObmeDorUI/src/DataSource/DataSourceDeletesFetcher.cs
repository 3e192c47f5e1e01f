/*
 * Fetches rows deleted from a source table since a warehouse timestamp. FetchDeletes resolves the
 * table into a data-source table descriptor and converts the effective settings and requested
 * columns into DTOs. It then hands three delegates to the proxy data enumerator: one prepares the
 * deleted-rows request, one fetches each numbered batch, and one finishes the request. Instances
 * are registered per lifetime scope.
 */
namespace ObmeDor.UI.DataSource
{
    using Autofac.AttributeExtensions;

    using Serilog;

    using Pelvazo.DataSource.Api.Common.Schema;
    using Pelvazo.DataSourceProcess.Api.Dto;
    using CompanyTableId = Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId;
    using Pelvazo.DataSourceProcess.Api.Proxies;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.DomainModel.Source;
    using ObmeDor.Core.Relational;
    using ObmeDor.Core.Source;
    using ObmeDor.Core.Warehouse;
    using ObmeDor.DataSource.Schema;
    using ObmeDor.ModelUpdating;
    using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

    [InstancePerLifetimeScope(As = new []{typeof(IDataSourceDeletesFetcher)})]
    public class DataSourceDeletesFetcher : IDataSourceDeletesFetcher
    {
        private readonly IDataSourceProxyDataEnumerator dataSourceDeletesEnumerator;

        private readonly IRowRequestConverter rowRequestConverter;

        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;

        private readonly IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider;

        private readonly ICompanySourceTableIdEncoder companySourceTableIdEncoder;

        public DataSourceDeletesFetcher(
            IDataSourceProxyDataEnumerator dataSourceDeletesEnumerator,
            IRowRequestConverter rowRequestConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider,
            ICompanySourceTableIdEncoder companySourceTableIdEncoder)
        {
            this.dataSourceDeletesEnumerator = dataSourceDeletesEnumerator;
            this.rowRequestConverter = rowRequestConverter;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.effectiveDataSourceSettingsProvider = effectiveDataSourceSettingsProvider;
            this.companySourceTableIdEncoder = companySourceTableIdEncoder;
        }

        public IEnumerable<IDataRow> FetchDeletes(IConfiguredDataSource dataSource,
                                                  SourceTableId sourceTable,
                                                  IDataSourceSettingOverrides settingsOverrides,
                                                  IReadOnlyList<IRowRequestColumn> columns,
                                                  WarehouseTimeStamp start,
                                                  ILogger logger,
                                                  CancellationToken cancellationToken)
        {
            // Settings are computed from the data source and the overrides, then converted to DTO
            // form once, before enumeration, and captured by the prepare delegate.
            var dataSourceTable = this.GetDataSourceTable(sourceTable, dataSource);
            var settingsDto = this.dataSourceSettingsCollectionConverter.ToSerializationModel(
                this.effectiveDataSourceSettingsProvider
                    .EffectiveSettings(dataSource, settingsOverrides, cancellationToken));

            // Materialized to a list so each column is converted once and the same DTO list is
            // reused by the prepare delegate.
            List<ColumnNameAndDataType> columnsDto = columns
                .Select(this.rowRequestConverter.ToSerializationModel)
                .ToList();

            // The result is whatever the enumerator yields. The prepare delegate receives cId and
            // batch options from the enumerator. The batch and finish delegates receive rId, and
            // the batch delegate also gets a batch number. The start value is sent as a UTC
            // DateTime.
            return this.dataSourceDeletesEnumerator.GetEnumerable<IRetrieveDeletedRowsProxy>(
                dataSource,
                logger,
                (p, cId, batchOptions, ct) =>
                    p.PrepareGetDeletedRows(
                        dataSourceTable,
                        settingsDto,
                        columnsDto,
                        start.Value.ToDateTimeUtc(),
                        batchOptions,
                        cId,
                        ct),
                (p, rId, batchNumber, ct) => p.GetBatchOfRows(rId, batchNumber, ct),
                (p, rId, ct) => p.FinishGetDeletedRows(rId, ct),
                cancellationToken
            );
        }

        private DataSourceTable GetDataSourceTable(SourceTableId sourceTable, IConfiguredDataSource dataSource)
        {
            // Data sources without company options address tables by schema and table alone.
            if (dataSource.Capabilities.CompanyOptions is null)
            {
                return new DataSourceTable
                {
                    TableId = this.CreateTableId(sourceTable.Schema, sourceTable.Table)
                };
            }

            // With company options the SourceTableId carries an encoded company. The encoder
            // splits it into the underlying table id and the company, which is cast to string and
            // sent inside a CompanyTableId instead of a plain TableId.
            var (tableId, company) = this.companySourceTableIdEncoder.Decode(sourceTable);

            return new DataSourceTable
            {
                CompanyTableId =
                    new CompanyTableId
                    {
                        Company = (string)company,
                        TableId = this.CreateTableId(tableId.Schema, tableId.Table)
                    }
            };
        }

        // Builds the process API's TableId DTO from a schema name and a table name.
        private Pelvazo.DataSourceProcess.Api.Dto.TableId CreateTableId(string schema, string table) => new() { Schema = schema, Table = table };
    }
}
