/*
 * Tracks per pipeline data supplier id a published staging table id and a preview staging table
 * id, a last migration time for each, and a migrated-with-warnings marker. Each piece of state has
 * set, update or clear methods that take no cancellation token, while every retrieve call takes
 * one. Bulk retrievals return dictionaries keyed by supplier id, in overloads without a pipeline
 * id and in overloads that take one.
 */
using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using Pelvazo.Collections;
using ObmeDor.SqlGraph;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IPublishedStagingTablesRepository
    {
        /// <summary>
        /// May return null; a non-null result is the named id of the supplier's published staging
        /// table.
        /// </summary>
        [CanBeNull]
        NamedTableId RetrievePublishedStagingTableId(PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken);

        void SetPublishedStagingTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId tableId);

        /// <summary>
        /// The result itself is never null: an absent time is expressed through an empty Maybe
        /// rather than a null reference.
        /// </summary>
        [NotNull]
        Maybe<WarehouseTimeStamp> RetrieveStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Clear and update form a pair for the same stored time; neither call takes a cancellation
        /// token.
        /// </summary>
        void ClearStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId);

        /// <summary>
        /// No timestamp is passed in, so the value recorded comes from the implementation rather
        /// than from the caller.
        /// </summary>
        void UpdateStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId);

        /// <summary>
        /// Takes a pipeline's domain object id; each value in the map may hold no timestamp, so
        /// callers must check the Maybe before reading it.
        /// </summary>
        [NotNull]
        IDictionary<PipelineDataSupplierId, Maybe<WarehouseTimeStamp>> RetrieveAllStagingTableLastMigrationTime(
            DomainObjectId pipelineId, CancellationToken cancellationToken);

        /// <summary>
        /// Preview counterpart of the published staging table id, and equally may return null.
        /// </summary>
        [CanBeNull]
        NamedTableId RetrievePublishedPreviewStagingTableId(PipelineDataSupplierId pipelineDataSupplierId,
            CancellationToken cancellationToken);

        void SetPublishedPreviewStagingTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId tableId);

        /// <summary>
        /// Preview counterpart of the staging last migration time; absence is again an empty Maybe,
        /// not null.
        /// </summary>
        [NotNull]
        Maybe<WarehouseTimeStamp> RetrievePreviewStagingTableLastMigrationTime(
            PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken);

        void ClearPreviewStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId);

        void UpdatePreviewStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId);

        [NotNull]
        IDictionary<PipelineDataSupplierId, Maybe<WarehouseTimeStamp>> RetrieveAllPreviewStagingTableLastMigrationTime(
            DomainObjectId pipelineId, CancellationToken cancellationToken);

        /// <summary>
        /// Returns a non-null sequence whose supplier ids are each non-null.
        /// </summary>
        [NotNull]
        [ItemNotNull]
        IEnumerable<PipelineDataSupplierId> RetrieveAllDataSuppliers(CancellationToken cancellationToken);

        /// <summary>
        /// Unlike the staging-only maps below, each supplier here maps to a sequence of named table
        /// ids rather than a single one.
        /// </summary>
        [NotNull]
        IDictionary<PipelineDataSupplierId, IEnumerable<NamedTableId>> RetrieveAllTableIds(
            CancellationToken cancellationToken);

        [NotNull]
        IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllStagingTableIds(
            CancellationToken cancellationToken);

        /// <summary>
        /// Overload that takes a pipeline id; the form without it takes only a cancellation token.
        /// </summary>
        [NotNull]
        IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllStagingTableIds(DomainObjectId pipelineId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Preview counterparts of the two staging table id lookups, following the same pair of
        /// overloads.
        /// </summary>
        [NotNull]
        IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllPreviewStagingTableIds(
            CancellationToken cancellationToken);

        [NotNull]
        IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllPreviewStagingTableIds(DomainObjectId pipelineId, 
            CancellationToken cancellationToken);

        /// <summary>
        /// Set and clear control the warnings marker whose suppliers the call below lists.
        /// </summary>
        void SetStagingTableMigratedWithWarnings(PipelineDataSupplierId pipelineDataSupplierId);

        void ClearStagingTableMigratedWithWarnings(PipelineDataSupplierId pipelineDataSupplierId);

        /// <summary>
        /// Returns a non-null sequence of non-null supplier ids.
        /// </summary>
        [NotNull]
        [ItemNotNull]
        IEnumerable<PipelineDataSupplierId> RetrieveAllDataSuppliersWithMigrationWarnings(
            CancellationToken cancellationToken);

        /// <summary>
        /// Clears stored table ids for one supplier only.
        /// </summary>
        void ClearTableIds(PipelineDataSupplierId pipelineDataSupplierId);
    }
}
