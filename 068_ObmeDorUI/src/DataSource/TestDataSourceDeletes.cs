/*
 * Works out which of a set of source tables allow row deletes. The tables are converted to the
 * proxy's table DTOs and sent, with the data source's effective settings, through
 * IDetectSupportedRowDeleteTablesClient, and the answer is mapped back to SourceTableId values. A
 * source whose capabilities have no company options is sent plain schema/table ids. For any other
 * source, each id is first decoded into a table and a company, and company results are encoded
 * again with the same ICompanySourceTableIdEncoder, so ids pass through the encoder in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.ModelUpdating;
using CompanyTableId = Pelvazo.DataSourceProcess.Api.Dto.CompanyTableId;
using CompanyValue = ObmeDor.DataSource.Schema.CompanyValue;
using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;

#nullable enable

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(ITestDataSourceDeletes) })]
    public class TestDataSourceDeletes : ITestDataSourceDeletes
    {
        private readonly IDetectSupportedRowDeleteTablesClient supportedRowDeleteTables;
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private readonly IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider;
        private readonly ICompanySourceTableIdEncoder companySourceTableIdEncoder;
        private readonly ILogger logger;

        public TestDataSourceDeletes(
            IDetectSupportedRowDeleteTablesClient supportedRowDeleteTables,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider,
            ICompanySourceTableIdEncoder companySourceTableIdEncoder, 
            ILogger logger)
        {
            this.supportedRowDeleteTables = supportedRowDeleteTables;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.effectiveDataSourceSettingsProvider = effectiveDataSourceSettingsProvider;
            this.companySourceTableIdEncoder = companySourceTableIdEncoder;
            this.logger = logger;
        }

        public async Task<IReadOnlyList<SourceTableId>> GetSupportedSourceTables(
            IEnumerable<SourceTableId> sourceTables, 
            IConfiguredDataSource dataSource, 
            IDataSourceSettingOverrides? settingsOverrides, 
            CancellationToken cancellationToken)
        {
            // Effective settings are resolved from the data source and the optional overrides,
            // then converted to the serialization model that the proxy call takes.
            var settings =
                this.dataSourceSettingsCollectionConverter.ToSerializationModel(
                    this.effectiveDataSourceSettingsProvider.EffectiveSettings(dataSource, settingsOverrides, cancellationToken));

            var dataSourceTables = CreateDataSourceTable(sourceTables, dataSource);

            // The proxy call is given a one-hour timeout. ConfigureAwait(false) lets the mapping
            // below run without resuming on the caller's context.
            var result = await this.supportedRowDeleteTables.GetSupportedRowDeleteTables(dataSource, dataSourceTables, settings, TimeSpan.FromHours(1), this.logger, cancellationToken).ConfigureAwait(false);

            var supportedRowDeleteTables = new List<SourceTableId>();
            // Either list in the result may be null, and a null list adds nothing, so a result
            // with neither list gives an empty list. Plain ids come first, then company ids.
            supportedRowDeleteTables.AddRange(result.TableIds?.Select(id=> new SourceTableId(id.Schema, id.Table)) ?? Array.Empty<SourceTableId>());
            supportedRowDeleteTables.AddRange(result.CompanyTableIds?.Select(EncodeCompanyId) ?? Array.Empty<SourceTableId>());

            return new ReadOnlyArray<SourceTableId>(supportedRowDeleteTables);
        }

        // Only one of TableIds or CompanyTableIds is filled, and the choice depends on whether the
        // source has company options; the company branch materialises its ids with ToList.
        private DataSourceTables CreateDataSourceTable(IEnumerable<SourceTableId> sourceTables, IConfiguredDataSource dataSource)
        {
            if (dataSource.Capabilities.CompanyOptions == null)
            {
                // non-company source
                return new DataSourceTables
                {
                    TableIds = sourceTables.Select(CreateNonCompanyTable)
                };
            }

            // company source
            return new DataSourceTables
            {
                CompanyTableIds = sourceTables.Select(CreateCompanyTable).ToList()
            };
        }

        // Decode splits the encoded SourceTableId into its table id and its company, and the
        // company value is explicitly cast to string for the DTO.
        private CompanyTableId CreateCompanyTable(SourceTableId sourceTable)
        {
            var (tableId, company) = this.companySourceTableIdEncoder.Decode(sourceTable);
            return new CompanyTableId
            {
                Company = (string)company,
                TableId = CreateTableId(tableId.Schema, tableId.Table)
            };
        }

        private static TableId CreateNonCompanyTable(SourceTableId sourceTable) => CreateTableId(sourceTable.Schema, sourceTable.Table);

        private static TableId CreateTableId(string schema, string table) =>
            new TableId
            {
                Schema = schema,
                Table = table
            };

        // Inverse of CreateCompanyTable: rebuilds the schema-level CompanyTableId from the DTO's
        // schema, table and company, then encodes it back into a single SourceTableId.
        private SourceTableId EncodeCompanyId(CompanyTableId id)
        {
            var companyId = new ObmeDor.DataSource.Schema.CompanyTableId(new Pelvazo.DataSource.Api.Common.Schema.TableId(id.TableId.Schema, id.TableId.Table), new CompanyValue(id.Company));
            return this.companySourceTableIdEncoder.Encode(companyId);
        }
    }
}
