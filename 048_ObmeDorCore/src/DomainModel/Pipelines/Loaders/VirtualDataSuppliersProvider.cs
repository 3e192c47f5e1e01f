/*
 * Expands a table loader into virtual data suppliers. It collects table ids from the primary table
 * and the additional table selection, which is either explicit or all of the primary source's
 * tables, and removes duplicates. These ids are then matched against the primary data source and,
 * when enabled, each enabled additional data source. Each data source yields one supplier for
 * every collected table id it contains.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = [typeof(IVirtualDataSuppliersProvider)])]
    public class VirtualDataSuppliersProvider : IVirtualDataSuppliersProvider
    {
        public IEnumerable<IVirtualDataSupplier> GetVirtualDataSuppliers(IFromDataSourceTableLoader loader)
        {
            // An invalid data source gives no suppliers and is never resolved.
            if (!loader.DataSource.IsValid)
            {
                return Enumerable.Empty<IVirtualDataSupplier>();
            }
            var primaryDataSource = loader.DataSource.Resolve();
            // A missing primary table adds nothing. The sequence is lazy and is enumerated again
            // for each data source.
            var virtualTableIds = loader.PrimarySourceTable.ToEnumerableOrEmpty()
                                        .Concat(GetAdditionalSourceTables(loader.AdditionalSourceTables, primaryDataSource))
                                        .Distinct();
            // For example, with tables T1 and T2, a primary source holding both and one enabled
            // additional source holding only T2, three suppliers are returned.
            return GetAllDataSources(primaryDataSource, loader.IncludeTablesFromAdditionalDataSources)
                .SelectMany(ds => GetDataSuppliers(virtualTableIds, ds));
        }

        /// <summary>
        /// Returns none when there is no primary table, when the primary source lacks it, or when
        /// more than one supplier would match.
        /// </summary>
        public Maybe<IVirtualDataSupplier> GetPrimaryDataSourceDataSupplier(IFromDataSourceTableLoader loader)
        {
            var primaryDataSource = loader.DataSource.Resolve();
            return MaybeEx.Maybe(loader.PrimarySourceTable).SelectMaybe(
                t => GetDataSuppliers(t.ToEnumerable(), primaryDataSource).SingleOrNoneIfMore());
        }

        /// <summary>
        /// When all other tables are selected, the primary source's full table list replaces the
        /// explicit selection.
        /// </summary>
        private static IEnumerable<VirtualTableId> GetAdditionalSourceTables(AdditionalTablesSelection additionalSourceTables, IConfiguredDataSource dataSource)
        {
            if (!additionalSourceTables.AllOtherTablesSelected)
            {
                return additionalSourceTables.ExplicitTableSelection;
            }

            return dataSource.SourceTables.TableIds;
        }

        /// <summary>
        /// The primary source always comes first. Additional sources follow only when the flag is
        /// set, and only those marked Enabled.
        /// </summary>
        private static IEnumerable<IConfiguredDataSource> GetAllDataSources(IConfiguredDataSource primaryDataSource, bool includeTablesFromAdditionalDataSources)
        {
            yield return primaryDataSource;

            if (!includeTablesFromAdditionalDataSources)
            {
                yield break;
            }

            foreach (var dataSource in primaryDataSource.AdditionalDataSources.Where(d => d.Enabled))
            {
                yield return dataSource;
            }
        }

        /// <summary>
        /// Table ids the data source does not contain are dropped, so each source contributes only
        /// its own tables.
        /// </summary>
        private static IEnumerable<IVirtualDataSupplier> GetDataSuppliers(IEnumerable<VirtualTableId> virtualTableIds,
                                                                          IConfiguredDataSource dataSource) =>
            from virtualTableId in virtualTableIds
            where dataSource.SourceTables.ContainsTable(virtualTableId)
            let sourceTable = virtualTableId
            select new VirtualDataSupplier(dataSource, sourceTable);
    }
}
