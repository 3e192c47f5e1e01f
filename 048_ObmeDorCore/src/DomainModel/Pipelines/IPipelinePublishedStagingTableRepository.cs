/*
 * Per-data-supplier storage, keyed by DataSupplierId, of the published staging table id and its
 * migration record. The record holds the last modified time, the last migration time, and whether
 * the migration succeeded or had warnings.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelinePublishedStagingTableRepository
	{
		NamedTableId RetrievePublishedTableId(DataSupplierId dataSupplierId, CancellationToken cancellationToken);

		void SetPublishedTableId(DataSupplierId dataSupplierId, ITableId tableId);

		/// <summary>
		/// The result is a Maybe, so callers must handle the case where no time is present.
		/// </summary>
		Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(DataSupplierId dataSupplierId, CancellationToken cancellationToken);

		void UpdateStagingTableLastMigrationTime(DataSupplierId dataSupplierId);

		void MarkStagingAsMigratedSuccessfully(DataSupplierId dataSupplierId);

		void MarkStagingAsMigratedWithWarnings(DataSupplierId dataSupplierId);

		void ClearStagingTableLastMigrationInfo(DataSupplierId dataSupplierId);
	}
}
