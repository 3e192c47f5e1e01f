/*
 * Finds the pipeline key column that joins an entry table to a DynamicsNav 6 shared dimensions
 * table for one dimension column. A static list of column mappings is turned into a dictionary
 * keyed by database dimension table name. Each entry holds mappings for particular entry tables
 * plus a default set. The chosen mapping's entry column and then its dimension column are searched
 * as pipeline keys. If neither is found, the mapping's Optional flag decides between no reference
 * and a null column reference.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Async;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;
using Pelvazo.DataSource.DynamicsNav.Api.ReportingDimensions.FinancialDimensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;
using Pelvazo.Utilities;
using IDynamicsNavDatabaseNameGenerator = ObmeDor.DataSource.DynamicsNav.Smart.IDynamicsNavDatabaseNameGenerator;

internal class SharedNav6DimensionsColumnProvider(
    IPipelineColumnSearch pipelineColumnSearch,
    IDynamicsNavDatabaseNameGenerator databaseNameGenerator) : ISharedNav6DimensionsColumnProvider
{
    /// <summary>
    /// Created once per instance, but it rebuilds the whole mapping dictionary on every call;
    /// nothing is cached.
    /// </summary>
    private readonly DynamicsNavDimensionsTableMappingProvider _tableMappingProvider = new(databaseNameGenerator);

    public Task<ILocalColumnReference?> GetEntryColumn(
        VirtualTableId entryTable,
        VirtualTableId dimensionTable,
        IPipeline pipeline,
        IColumn dimensionColumn,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken) =>
        this.GetEntryColumn(
            new(entryTable.Table),
            new(dimensionTable.Table),
            new(dimensionColumn.Name.Database),
            dataSource,
            pipeline,
            cancellationToken);

    private async Task<ILocalColumnReference?> GetEntryColumn(
        DatabaseTableName entryTable,
        DatabaseTableName dimensionTable,
        DatabaseFieldName dimensionColumn,
        IConfiguredDataSource dataSource,
        IPipeline pipeline,
        CancellationToken cancellationToken)
    {
        var mapping = (await _tableMappingProvider.GetDimensionsTableMapping(dataSource, cancellationToken)
            .ConfigureAwait(false));

        // Only dimension tables in the shared dimensions list are handled, and any other table
        // throws rather than returning null.
        if (!mapping.ContainsKey(dimensionTable))
        {
            throw new NotSupportedException($"The dimension table '{dimensionTable}' is not part of the DynamicsNav 6 shared dimensions!");
        }

        var columnMapping = mapping[dimensionTable].GetEntryColumns(entryTable, dimensionColumn);

        // A null here means either an ignored mapping or no matching key column, and both fall
        // back to the default reference. So an ignored mapping that isn't optional still yields a
        // null column reference.
        return await this.CreateColumnReference(columnMapping, pipeline, dataSource, cancellationToken).ConfigureAwait(false)
               ?? GetDefaultColumnReference(columnMapping);
    }

    private async Task<ILocalColumnReference?> CreateColumnReference(
        DimensionsTableColumnMapping columnMapping,
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        if (columnMapping.Ignore)
        {
            return null;
        }

        // The entry column name is tried first. The dimension column name is searched only when
        // that finds no key column, for example when the entry column name is empty.
        var column = await this.GetColumn(columnMapping.EntryColumn, pipeline, dataSource, cancellationToken).ConfigureAwait(false)
                     ?? await this.GetColumn(columnMapping.DimensionColumn, pipeline, dataSource, cancellationToken).ConfigureAwait(false);

        return column is not null ? new LocalColumnReference(column) : null;
    }

    /// <summary>
    /// Optional mappings give null; all others give a NullLocalColumnReference in place of a real
    /// column.
    /// </summary>
    private static ILocalColumnReference? GetDefaultColumnReference(DimensionsTableColumnMapping columnMapping)
    {
        if (columnMapping.Optional)
        {
            return null;
        }

        return new NullLocalColumnReference();
    }

    private async Task<IColumn?> GetColumn(
        DomainFieldName columnName,
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        // An empty name maps to no column, which lets a mapping leave either of its names blank.
        if (!columnName.Value.IsNotEmpty())
        {
            return null;
        }

        var databaseFieldName = await databaseNameGenerator.ToDatabaseFieldName(columnName, dataSource, cancellationToken)
            .ConfigureAwait(false);
        var column = pipelineColumnSearch.GetColumn(pipeline, databaseFieldName.Value);

        // A column found by name counts only if the pipeline's loader treats it as a key;
        // otherwise the caller moves on to the next name.
        return (column is not null) && pipeline.Loader.IsKey(column.Id)
            ? column
            : null;
    }

    private class DynamicsNavDimensionsTableMappingProvider(IDynamicsNavDatabaseNameGenerator databaseNameGenerator)
    {
        public async Task<IDictionary<DatabaseTableName, TableMapping>> GetDimensionsTableMapping(
            IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            async ValueTask<TableMapping> CreateTableMappings(
                DatabaseTableName dimensionTable,
                IAsyncEnumerable<DimensionsTableColumnMapping> mappings,
                CancellationToken ct)
            {
                // Mappings without a dimension column can't be keyed by field name, so they are
                // dropped before the split by entry table.
                var dimensionsTableColumnMappings = await mappings.Where(m => m.DimensionColumn.Value.IsNotEmpty()).ToListAsync(ct);

                // Mappings that name an entry table are grouped by its database table name, and
                // each group becomes its own column mapping.
                var tableMappingDictionary = await dimensionsTableColumnMappings
                    .Where(m => m.EntryTable.Value.IsNotEmpty())
                    .GroupByAsync((m, token) => databaseNameGenerator.ToDatabaseTableName(m.EntryTable, dataSource, token))
                    .ToDictionaryAwaitWithCancellationAsync(
                        (g, _) => new ValueTask<DatabaseTableName>(g.Key),
                        (g, token) => CreateColumnMappings(databaseNameGenerator, g, dataSource, token),
                        ct)
                    .ConfigureAwait(false);

                // Mappings with no entry table form the default set, used when an entry table has
                // no mapping of its own or its mapping lacks the column.
                var defaultMapping = await CreateColumnMappings(
                        databaseNameGenerator,
                        dimensionsTableColumnMappings.Where(m => m.EntryTable.Value.IsNullOrEmpty()).ToAsyncEnumerable(),
                        dataSource,
                        ct).ConfigureAwait(false);

                return new TableMapping(dimensionTable, defaultMapping, tableMappingDictionary);
            }

            // Groups the static list by database dimension table name, and each group becomes one
            // TableMapping stored under that name.
            return await SharedNav6Dimensions.DimensionsTableColumnMappings
                .ToAsyncEnumerable()
                .GroupByAwaitWithCancellation(
                    async (m, ct) => await databaseNameGenerator.ToDatabaseTableName(m.DimensionTable, dataSource, ct),
                    async (key, mapping, ct) =>
                    {
                        var value = await CreateTableMappings(key, mapping, ct).ConfigureAwait(false);

                        return KeyValuePair.Create(key, value);
                    })
                .ToDictionaryAsync(
                    g => g.Key,
                    g => g.Value,
                    cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Keys each mapping by the database name of its dimension column, so two mappings in one
        /// group with the same database name make the dictionary build throw.
        /// </summary>
        private static async ValueTask<ColumnMapping> CreateColumnMappings(
            IDynamicsNavDatabaseNameGenerator databaseNameGenerator,
            IAsyncEnumerable<DimensionsTableColumnMapping> mappings,
            IConfiguredDataSource dataSource,
            CancellationToken cancellationToken) =>
            new(
                await mappings.ToDictionaryAwaitWithCancellationAsync(
                        (mapping, ct) => databaseNameGenerator.ToDatabaseFieldName(mapping.DimensionColumn, dataSource, ct),
                        cancellationToken)
                    .ConfigureAwait(false));
    }

    private class TableMapping(
        DatabaseTableName dimensionTable,
        ColumnMapping defaultMapping,
        IDictionary<DatabaseTableName, ColumnMapping> entryTableMapping)
    {
        /// <summary>
        /// Looks first in the entry table's own mapping, then in the default, and finally builds a
        /// new mapping from the dimension table and column names. A result is therefore always
        /// returned.
        /// </summary>
        public DimensionsTableColumnMapping GetEntryColumns(
            DatabaseTableName entryTable,
            DatabaseFieldName dimensionColumn) =>
            entryTableMapping.GetOrDefault(entryTable)
                .Safe(m => m.GetEntryColumn(dimensionColumn))
            ?? defaultMapping.GetEntryColumn(dimensionColumn)
            ?? new(dimensionTable.Value, dimensionColumn.Value, null, false, false);
    }

    private class ColumnMapping(IDictionary<DatabaseFieldName, DimensionsTableColumnMapping> mapping)
    {
        public DimensionsTableColumnMapping GetEntryColumn(DatabaseFieldName dimensionColumn) =>
            mapping.GetOrDefault(dimensionColumn);
    }
}
