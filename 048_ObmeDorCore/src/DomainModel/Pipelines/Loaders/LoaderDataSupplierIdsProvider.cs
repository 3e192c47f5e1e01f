/*
 * Maps a loader to the data supplier ids it reads from by matching on the loader's kind. Table
 * loaders expand through virtual data suppliers into every concrete supplier. A query loader
 * yields one id built from itself, date settings and data entry loaders yield the null supplier
 * id, and pipeline and warehouse query loaders yield none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class LoaderDataSupplierIdsProvider : ILoaderDataSupplierIdsProvider
    {
        public LoaderDataSupplierIdsProvider(IVirtualDataSuppliersProvider virtualDataSuppliersProvider,
                                             IDataSuppliersProvider dataSuppliersProvider)
        {
            _virtualDataSuppliersProvider = virtualDataSuppliersProvider;
            _dataSuppliersProvider = dataSuppliersProvider;
        }

        public IEnumerable<DataSupplierId> GetDataSupplierIds(ILoader loader, CancellationToken cancellationToken) =>
            loader.Match(
                dataSourceTableLoader => GetDataSuppliers(dataSourceTableLoader, cancellationToken).Select(DataSupplierId.FromDataSupplier),
                dataSourceQueryLoader => [DataSupplierId.FromDataSourceQueryLoader(dataSourceQueryLoader)],
                dateSettingsLoader => [DataSupplierId.NullDataSupplier],
                dataEntryLoader => [DataSupplierId.NullDataSupplier],
                pipelineLoader => Array.Empty<DataSupplierId>(),
                warehouseQueryLoader => Array.Empty<DataSupplierId>());

        /// <summary>
        /// The virtual suppliers are fetched at once, but GetAllDataSuppliers runs for each virtual
        /// supplier only as the result is enumerated. The suppliers are flattened in order.
        /// </summary>
        private IEnumerable<IDataSupplier> GetDataSuppliers(IFromDataSourceTableLoader loader, CancellationToken cancellationToken) =>
            _virtualDataSuppliersProvider.GetVirtualDataSuppliers(loader)
                .SelectMany(ds => _dataSuppliersProvider.GetAllDataSuppliers(ds, cancellationToken));

        private IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;
        private IDataSuppliersProvider _dataSuppliersProvider;
    }
}
