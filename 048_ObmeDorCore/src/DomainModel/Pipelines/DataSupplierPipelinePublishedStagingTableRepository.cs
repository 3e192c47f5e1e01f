/*
 * Exposes the published and staging table bookkeeping of one data supplier by binding its id to a
 * shared pipeline repository. Each method forwards to the inner method of the same name and adds
 * the stored id as the first argument, so callers never pass the supplier id themselves.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class DataSupplierPipelinePublishedStagingTableRepository : IDataSupplierPipelinePublishedStagingTableRepository
    {
        public DataSupplierPipelinePublishedStagingTableRepository(IPipelinePublishedStagingTableRepository innerRepository, DataSupplierId dataSupplierId)
        {
            _innerRepository = innerRepository;
            _dataSupplierId = dataSupplierId;
        }

        /// <summary>
        /// A cancellation token is passed through only on the read methods; the write and marking
        /// calls take no token.
        /// </summary>
        public NamedTableId RetrievePublishedTableId(CancellationToken cancellationToken)
        {
            return _innerRepository.RetrievePublishedTableId(_dataSupplierId, cancellationToken);
        }

        public void SetPublishedTableId(ITableId tableId)
        {
            _innerRepository.SetPublishedTableId(_dataSupplierId, tableId);
        }

        public Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(CancellationToken cancellationToken)
        {
            return _innerRepository.RetrieveStagingTableLastModifiedTime(_dataSupplierId, cancellationToken);
        }

        public void UpdateStagingTableLastMigrationTime()
        {
            _innerRepository.UpdateStagingTableLastMigrationTime(_dataSupplierId);
        }

        public void MarkStagingAsMigratedWithWarnings()
        {
            _innerRepository.MarkStagingAsMigratedWithWarnings(_dataSupplierId);
        }

        public void MarkStagingAsMigratedSuccessfully()
        {
            _innerRepository.MarkStagingAsMigratedSuccessfully(_dataSupplierId);
        }

        public void ClearStagingTableLastMigrationInfo()
        {
            _innerRepository.ClearStagingTableLastMigrationInfo(_dataSupplierId);
        }

        /// <summary>
        /// Shared inner repository; this wrapper holds no table state of its own.
        /// </summary>
        private readonly IPipelinePublishedStagingTableRepository _innerRepository;
        /// <summary>
        /// Fixed at construction; every forwarded call targets this supplier.
        /// </summary>
        private readonly DataSupplierId _dataSupplierId;
    }
}
