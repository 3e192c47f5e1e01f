/*
 * Finds the pair of company columns that links a foreign-key pipeline to a primary-key pipeline
 * within one configured data source. The primary-key side always comes from the company column
 * provider. The foreign-key side comes from that same provider, or from a virtual company column
 * named after a table collection when only the primary-key table belongs to one. Each pipeline's
 * table collection is found from its loader: only table loaders yield a table id, which the
 * collections provider then resolves. A null at any step ends with no mapping.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualCompanies;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public class DynamicsAxCompanyMappingProvider : IDynamicsAxCompanyMappingProvider
    {
        private readonly IPipelineCompanyColumnProviderFactory _companyColumnProviderFactory;
        private readonly IDynamicsAxTableCollections _tableCollectionsProvider;
        private readonly ISourceLoaderProvider _sourceLoaderProvider;
        private readonly IConfiguredDataSource _dataSource;

        public DynamicsAxCompanyMappingProvider(IPipelineCompanyColumnProviderFactory companyColumnProviderFactory, IDynamicsAxTableCollections tableCollectionsProvider, ISourceLoaderProvider sourceLoaderProvider, IConfiguredDataSource dataSource)
        {
            _companyColumnProviderFactory = companyColumnProviderFactory;
            _tableCollectionsProvider = tableCollectionsProvider;
            _sourceLoaderProvider = sourceLoaderProvider;
            _dataSource = dataSource;
        }

        /// <summary>
        /// The primary-key side is checked first, so both collection lookups are skipped when it
        /// has no company column. Returns null if either side has no column.
        /// </summary>
        public async Task<ColumnMapping> GetCompanyMapping(IPipeline foreignKey, IPipeline primaryKey, CancellationToken cancellationToken)
        {
            var primaryKeyCompanyColumn = GetPrimaryKeyInCompanyMapping(primaryKey);
            if (primaryKeyCompanyColumn == null)
            {
                return null;
            }

            // Both pipelines are passed on, because the choice of foreign-key column depends on
            // the primary key's table collection.
            var foreignKeyCompanyColumn = await GetForeignKeyInCompanyMapping(foreignKey, primaryKey, cancellationToken).ConfigureAwait(false);
            if (foreignKeyCompanyColumn == null)
            {
                return null;
            }

            return new ColumnMapping(foreignKeyCompanyColumn, primaryKeyCompanyColumn);
        }

        public IColumn GetPrimaryKeyInCompanyMapping(IPipeline primaryKey)
        {
            return _companyColumnProviderFactory.Create(primaryKey, _dataSource).GetCompanyColumn();
        }

        /// <summary>
        /// Loads the two table collections one after the other, not in parallel. Either may be
        /// null, and the choice between them is made in GetForeignKeyCompanyColumn.
        /// </summary>
        public async Task<IColumn> GetForeignKeyInCompanyMapping(IPipeline foreignKey, IPipeline primaryKey, CancellationToken cancellationToken)
        {
            var foreignKeyTableCollection = await GetTableCollection(foreignKey, cancellationToken).ConfigureAwait(false);
            var primaryKeyTableCollection = await GetTableCollection(primaryKey, cancellationToken).ConfigureAwait(false);

            return GetForeignKeyCompanyColumn(foreignKeyTableCollection, primaryKeyTableCollection, foreignKey);
        }

        private IColumn GetForeignKeyCompanyColumn(VirtualCompanies.TableCollections.TableCollection foreignKeyTableCollection, VirtualCompanies.TableCollections.TableCollection primaryKeyTableCollection,
            IPipeline foreignKey)
        {
            // Example: foreign-key table in no collection and primary-key table in collection C
            // gives the virtual column for C. Both in collections, neither, or only the foreign
            // key in one gives the regular company column of the foreign-key pipeline.
            if (!ShouldUseVirtualCompanyColumn(foreignKeyTableCollection, primaryKeyTableCollection))
            {
                return _companyColumnProviderFactory.Create(foreignKey, _dataSource).GetCompanyColumn();
            }
            return GetVirtualCompanyColumn(primaryKeyTableCollection, foreignKey);
        }

        /// <summary>
        /// NotNullWhen(true) tells nullable analysis that primaryKeyTableCollection is non-null
        /// whenever this returns true, which is what lets GetVirtualCompanyColumn use it without a
        /// check.
        /// </summary>
        private static bool ShouldUseVirtualCompanyColumn(VirtualCompanies.TableCollections.TableCollection foreignKeyTableCollection, [NotNullWhen( true )] VirtualCompanies.TableCollections.TableCollection primaryKeyTableCollection)
        {
            return foreignKeyTableCollection == null && primaryKeyTableCollection != null;
        }

        private static IColumn GetVirtualCompanyColumn(VirtualCompanies.TableCollections.TableCollection tableCollection, IPipeline foreignKey)
        { 
            // The derived name is looked up in the foreign-key pipeline's own schema, not in the
            // primary key's.
            return foreignKey.Schema.GetColumnByName(GetVirtualCompanyColumnName(tableCollection));
        }

        private static DisplayName GetVirtualCompanyColumnName(VirtualCompanies.TableCollections.TableCollection tableCollection)
        {
            return new DisplayName(VirtualCompanySourceLookup.CreateColumnName(tableCollection.Name));
        }

        private async Task<VirtualCompanies.TableCollections.TableCollection> GetTableCollection(IPipeline pipeline, CancellationToken cancellationToken)
        {
            // When the Safe chain produces no task, the ?? supplies an already-completed task
            // holding null, so the await never receives a null task and the caller simply sees no
            // collection.
            return await (_sourceLoaderProvider.GetSourceLoader(pipeline.Loader).Safe(GetTableId)
                .Safe(id=> GetTableCollection(id, cancellationToken))
                ?? Task.FromResult<VirtualCompanies.TableCollections.TableCollection>(null)).ConfigureAwait(false);
        }

        private static Pelvazo.DataSource.Api.Common.Schema.VirtualTableId GetTableId(IFromDataSourceLoader loader)
        {
            // Only a table loader has a primary source table. Every other loader kind maps to
            // null, and ?. turns that into a null id.
            return loader.Match(
                dataSourceTableLoader => dataSourceTableLoader,
                dataSourceQueryLoader => (IFromDataSourceTableLoader) null,
                dateSettingsLoader => (IFromDataSourceTableLoader) null,
                dataEntryLoader => (IFromDataSourceTableLoader) null,
                pipelineLoader => (IFromDataSourceTableLoader) null,
                warehouseQueryLoader => (IFromDataSourceTableLoader) null)?.PrimarySourceTable;
        }

        private Task<VirtualCompanies.TableCollections.TableCollection> GetTableCollection(Pelvazo.DataSource.Api.Common.Schema.VirtualTableId id, CancellationToken cancellationToken)
        {
            // Collections are always looked up for this provider's own data source, fixed at
            // construction.
            return _tableCollectionsProvider.GetTableCollection(_dataSource, id, cancellationToken);
        }
    }
}
