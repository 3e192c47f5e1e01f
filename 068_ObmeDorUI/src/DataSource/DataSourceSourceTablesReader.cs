/*
 * Works out which source tables or company tables back one virtual table of a configured data
 * source. A disabled or offline source is answered from the published staging tables repository,
 * while an online source is queried through the remote composite-tables or companies client, and
 * the serialized ids are converted back to domain ids. When the cache switch is on, online results
 * are kept in the shared cache together with the company selection they were fetched under, and
 * they are reused only while that selection still matches, ignoring order. Company lookups return
 * null for sources that are not company sources.
 */
using Polly;
using Serilog;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using CompanyTableId = ObmeDor.DataSource.Schema.CompanyTableId;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Reads source table information from remote data sources.
/// </summary>
[SuppressMessage("csharpsquid", "S3358", Justification = "Underlying methods are async, the InternalsVisibleOnDataSource is the exception")]
public class DataSourceSourceTablesReader : IDataSourceSourceTablesReader
{
    readonly IHasCompositeTablesClient _hasCompositeTablesClient;
    readonly IVirtualTableIdConverter _virtualTableIdConverter;
    readonly ISourceTableIdConverter _sourceTableIdConverter;
    readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
    readonly IPublishedStagingTablesRepositoryFactory _publishedStagingTablesRepositoryFactory;
    readonly IWarehouseOperationContext _warehouseOperationContext;
    readonly IShouldConsiderDataSourceOffline _shouldConsiderDataSourceOffline;
    readonly IHasDataSourceCompaniesClient _hasCompaniesClient;
    readonly ICompanyTableIdConverter _companyTableIdConverter;
    readonly ICompanySourceTableIdEncoder _companySourceTableIdEncoder;
    /// <summary>
    /// Only its Shared region is used, and it holds the expansion entries written by the two cached
    /// lookups.
    /// </summary>
    readonly ICacheProvider _cache;
    readonly ILogger _logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataSourceSourceTablesReader"/> class.
    /// </summary>
    /// <param name="hasCompositeTablesClient">Client for querying composite tables from data sources.</param>
    /// <param name="virtualTableIdConverter">Converter for virtual table IDs.</param>
    /// <param name="sourceTableIdConverter">Converter for source table IDs.</param>
    /// <param name="dataSourceSettingsCollectionConverter">Converter for data source settings collections.</param>
    /// <param name="publishedStagingTablesRepositoryFactory">Factory for creating published staging tables repositories.</param>
    /// <param name="warehouseOperationContext">The warehouse operation context.</param>
    /// <param name="shouldConsiderDataSourceOffline">Service to determine if a data source should be considered offline.</param>
    /// <param name="hasCompaniesClient">Client for querying data source companies.</param>
    /// <param name="companyTableIdConverter">Converter for company table IDs.</param>
    /// <param name="companySourceTableIdEncoder">Encoder for company source table IDs.</param>
    /// <param name="cache">The cache provider.</param>
    /// <param name="logger">The structured logger.</param>
    public DataSourceSourceTablesReader(IHasCompositeTablesClient hasCompositeTablesClient, IVirtualTableIdConverter virtualTableIdConverter, ISourceTableIdConverter sourceTableIdConverter, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter, IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory, IWarehouseOperationContext warehouseOperationContext, IShouldConsiderDataSourceOffline shouldConsiderDataSourceOffline, IHasDataSourceCompaniesClient hasCompaniesClient, ICompanyTableIdConverter companyTableIdConverter, ICompanySourceTableIdEncoder companySourceTableIdEncoder, ICacheProvider cache, ILogger logger)
    {
        _hasCompositeTablesClient = hasCompositeTablesClient;
        _virtualTableIdConverter = virtualTableIdConverter;
        _sourceTableIdConverter = sourceTableIdConverter;
        _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        _publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _shouldConsiderDataSourceOffline = shouldConsiderDataSourceOffline;
        _hasCompaniesClient = hasCompaniesClient;
        _companyTableIdConverter = companyTableIdConverter;
        _companySourceTableIdEncoder = companySourceTableIdEncoder;
        _cache = cache;
        _logger = logger;
    }

    /// <summary>
    /// This timeout is passed to both remote clients, so a single table-expansion call may wait up
    /// to an hour.
    /// </summary>
    static readonly TimeSpan ProxyTimeout = TimeSpan.FromMinutes(60);

    /// <inheritdoc/>
    public async Task<IEnumerable<SourceTableId>> GetSourceTableIds(IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        // Enabled is checked first, so ConsiderOffline is never awaited for a disabled source.
        // Both cases fall back to what the repository last recorded.
        if (!dataSource.Enabled || await _shouldConsiderDataSourceOffline.ConsiderOffline(dataSource, cancellationToken).ConfigureAwait(false))
        {
            // Repository rows can repeat the same source table id, so duplicates are removed here.
            return SourceTablesForOfflineDataSource(dataSource, virtualTableId, cancellationToken).Distinct();
        }

        // An online source without composite tables yields an empty result. The offline branch
        // above returns repository tables whatever this capability says.
        if (dataSource.Capabilities.HasCompositeTables == false)
        {
            return Array.Empty<SourceTableId>();
        }

        // The cached path already returns distinct ids, so no further Distinct is applied to it.
        if (ModellerSwitch.CacheDataSourceCompanyTables.Enabled)
        {
            return await ExperimentalCachedCompositeTables(dataSource, virtualTableId, cancellationToken)
                .ConfigureAwait(false);
        }

        return (await GetCompositeTables(dataSource, virtualTableId, cancellationToken).ConfigureAwait(false)).Distinct();
    }

    /// <inheritdoc/>
    public async Task<IEnumerable<CompanyTableId>?> GetCompanyTableIds(IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        // Null means the source is not a company source. A source with composite tables is
        // excluded even when it also has company options, and GetSourceTableIds handles it
        // instead.
        if (dataSource.Capabilities.CompanyOptions is null || dataSource.Capabilities.HasCompositeTables)
        {
            // This data source is *not* a company data source
            return null;
        }

        // From here on we are certain the data source is a company data source
        if (!dataSource.Enabled || await _shouldConsiderDataSourceOffline.ConsiderOffline(dataSource, cancellationToken).ConfigureAwait(false))
        {
            // Data source state trumps feature switch
            return CompanyTablesForOfflineDataSource(dataSource, virtualTableId, cancellationToken)?.Distinct();
        }

        // If switched *on* we will figure out all company tables, and use the current
        // company selection to determine if we need them
        if (ModellerSwitch.CacheDataSourceCompanyTables.Enabled)
        {
            // CompanyOptions is known to be non-null here because of the first check.
            return await ExperimentalCachedCompanyTables(dataSource, dataSource.Capabilities.CompanyOptions, virtualTableId, cancellationToken)
                .ConfigureAwait(false);
        }

        return (await GetCompanyTables(dataSource, virtualTableId, cancellationToken).ConfigureAwait(false)).Distinct();
    }

    async Task<IEnumerable<CompanyTableId>> ExperimentalCachedCompanyTables(IConfiguredDataSource dataSource, ICompanyOptions companyOptions, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        // Here we are obviously a company data source
        var settingKey = companyOptions.SettingKey;
        // The selected companies are read from the setting named by the company options. Its
        // values are compared against the cached selection.
        var companiesSetting = ObmeDor.Core.Source.DataSourceSettingCollectionExtensions.Get<IDataSourceOptionedStringListSetting>(dataSource.Settings, settingKey);
        // The key has the same format as the composite cache key, for example "7 abc" for source
        // id 7 and encoded id "abc". The type pattern below stops an entry of the other record
        // type from matching.
        var cacheKey = $"{dataSource.Id} {virtualTableId.EncodedId}";
        // Both selections are sorted before comparing, so a cached ["B","A"] matches a setting of
        // ["A","B"]. ["A"] does not match ["A","A"], because duplicates count.
        if (_cache.Shared[cacheKey] is CompanyTableExpansionCacheEntry { CompanySelection : var companySelection, CompanyTables : var companyTables } &&
            companySelection.OrderBy(v => v).SequenceEqual(companiesSetting.Value.Select(s => s.Value).OrderBy(v => v)))
        {
            return companyTables;
        }

        // The tables are materialized so that the cache stores a fixed list rather than a deferred
        // query.
        var allCompanyTables = (await GetCompanyTables(dataSource, virtualTableId, cancellationToken).ConfigureAwait(false)).Distinct()
            .ToList();
        // The entry records the selection current at fetch time. A later change to the setting
        // makes the check above fail, which triggers a refetch and an overwrite. Sliding expiry
        // drops entries that go unread for a day.
        _cache.Shared.Insert(cacheKey,
            new CompanyTableExpansionCacheEntry(companiesSetting.Value.Select(s => s.Value).ToList(),
                allCompanyTables), CacheDependencies.Manual, CacheExpireType.Sliding,
            TimeSpan.FromDays(1));

        return allCompanyTables;
    }

    async Task<IEnumerable<SourceTableId>> ExperimentalCachedCompositeTables(IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        // These pick up tables at the source, which is required for composite tables
        var cacheKey = $"{dataSource.Id} {virtualTableId.EncodedId}";
        // Composite sources take their selection from this fixed setting key, not from company
        // options.
        const string compositeSettingKey = "SelectedCompanies";
        // When the setting is absent or of another type, there is no selection to validate a cache
        // entry against, so the result is always fetched fresh.
        if (dataSource.Settings.GetSetting(compositeSettingKey) is not IDataSourceOptionedStringListSetting companiesSetting)
        {
            // If the selection hasn't been set, then there is no need for the cache - we want the whole
            // source tables
            return (await GetCompositeTables(dataSource, virtualTableId, cancellationToken).ConfigureAwait(false)).Distinct();
        }

        // This uses the same order-insensitive selection check as the company cache, but with the
        // source-table record type.
        if (_cache.Shared[cacheKey] is SourceTableExpansionCacheEntry { CompanySelection : var companySelection, CompanyTables : var companyTables } &&
            companySelection.OrderBy(v => v).SequenceEqual(companiesSetting.Value.Select(s => s.Value).OrderBy(v => v)))
        {
            return companyTables;
        }

        var allCompanyTables = (await GetCompositeTables(dataSource, virtualTableId, cancellationToken).ConfigureAwait(false)).Distinct()
            .ToList();
        // This stores the fetched tables with a snapshot of the selection and the same one-day
        // sliding expiry as the company cache.
        _cache.Shared.Insert(cacheKey,
            new SourceTableExpansionCacheEntry(companiesSetting.Value.Select(s => s.Value).ToList(),
                allCompanyTables), CacheDependencies.Manual, CacheExpireType.Sliding,
            TimeSpan.FromDays(1));

        return allCompanyTables;
    }

    IEnumerable<SourceTableId> SourceTablesForOfflineDataSource(IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        // Materializing here runs the repository query and the SourceTableId parsing once, at call
        // time.
        return GetSourceTablesFromRepository(dataSource, virtualTableId, cancellationToken).ToList();
    }

    IEnumerable<CompanyTableId>? CompanyTablesForOfflineDataSource(IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        var sourceTableIds = SourceTablesForOfflineDataSource(dataSource, virtualTableId, cancellationToken);
        try
        {
            // ToList forces every Decode to run inside the try block. With lazy evaluation, a
            // decoding exception would escape to the caller instead.
            return sourceTableIds.Select(t => _companySourceTableIdEncoder.Decode(t)).ToList()
                .NullIfEmpty();
        }
        catch (NamedTableIdInvalidEncodedIdException)
        {
            // One undecodable id turns the whole result into null; failing ids are not skipped one
            // at a time.
            return null;
        }
    }

    IEnumerable<SourceTableId> GetSourceTablesFromRepository(IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        // A new repository is created on every call from the current command executor, so nothing
        // is reused between lookups.
        var brokerServiceCoordinates = _warehouseOperationContext.CommandExecutor;
        var repository = _publishedStagingTablesRepositoryFactory.Create(brokerServiceCoordinates);
        // The suppliers are filtered to this data source and buffered, so the emptiness check and
        // the virtual-table filter below share one retrieval.
        var dataSuppliers = repository.RetrieveAllDataSuppliers(cancellationToken)
            .Where(k => k.DataSupplierId.DataSourceId == dataSource.Id)
            .ToArray();
        // This check looks at all suppliers of the data source, not just this virtual table.
        // Disabled sources are not logged, because they are expected to have no fresh data.
        if (dataSuppliers.None() && dataSource.Enabled)
        {
            _logger.Information("No source tables detected for {VirtualTable} ({DataSource}), you won't see any data from this table until the model is processed when the data source is online", virtualTableId.Table, dataSource.Name);
        }

        // Parsing is deferred until enumeration, so a malformed stored id throws in the caller's
        // ToList.
        var sourceTableIds = dataSuppliers.Where(k => k.DataSupplierId.DataSourceId == dataSource.Id && k.DataSupplierId.VirtualTableId == virtualTableId.EncodedId)
            .Select(t => SourceTableId.Parse(t.DataSupplierId.SourceTableId));
        return sourceTableIds;
    }

    async Task<IEnumerable<SourceTableId>> GetCompositeTables(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        CancellationToken cancellationToken)
    {
        // The domain ids and settings are converted to their serialization models before the
        // remote call.
        var tableId = _virtualTableIdConverter.ToSerializationModel(virtualTableId);
        var settings = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);

        // The task's result is mapped after completion, converting each returned id back to a
        // SourceTableId. Nothing is cached at this level.
        return await _hasCompositeTablesClient
            .GetSourceTableIds(dataSource, tableId, settings, ProxyTimeout, cancellationToken)
            .Select(ids => ids.Select(_sourceTableIdConverter.FromSerializationModel))
            .ConfigureAwait(false);
    }

    async Task<IEnumerable<CompanyTableId>> GetCompanyTables(IConfiguredDataSource dataSource, VirtualTableId virtualTableId, CancellationToken cancellationToken)
    {
        var tableId = _virtualTableIdConverter.ToSerializationModel(virtualTableId);
        var settings = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);

        // This client takes settings before the table id, which is the reverse of the composite
        // client's argument order.
        return await _hasCompaniesClient
            .GetCompanyTables(dataSource, settings, tableId, ProxyTimeout, cancellationToken)
            .Select(c => c.Select(_companyTableIdConverter.FromSerializationModel))
            .ConfigureAwait(false);
    }

    /// <summary>
    /// This record pairs a company selection snapshot with the company tables fetched under it. It
    /// is used only by the company cache.
    /// </summary>
    private record CompanyTableExpansionCacheEntry(List<string> CompanySelection, List<CompanyTableId> CompanyTables);
    /// <summary>
    /// Despite the property name CompanyTables, this list holds composite source table ids, stored
    /// with the selection they were fetched under.
    /// </summary>
    private record SourceTableExpansionCacheEntry(List<string> CompanySelection, List<SourceTableId> CompanyTables);
}
