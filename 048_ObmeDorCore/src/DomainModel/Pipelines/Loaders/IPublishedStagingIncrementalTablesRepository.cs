/*
 * Keeps two table ids per pipeline data supplier id, an incremental load table and an incremental
 * deletes table, through paired retrieve and set methods. A bulk retrieval returns every
 * supplier's ids, and a per-supplier clear removes them. Reads take a cancellation token, while
 * the set and clear calls do not.
 */
using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IPublishedStagingIncrementalTablesRepository
    {
        /// <summary>
        /// May return null; callers must check before using the result.
        /// </summary>
        [CanBeNull]
        NamedTableId RetrieveIncrementalLoadTableId(PipelineDataSupplierId pipelineDataSupplierId,
            CancellationToken cancellationToken);

        void SetIncrementalLoadTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId tableId);

        /// <summary>
        /// Same nullability rule as the incremental load table id: the result may be null.
        /// </summary>
        [CanBeNull]
        NamedTableId RetrieveIncrementalDeletesTableId(PipelineDataSupplierId pipelineDataSupplierId,
            CancellationToken cancellationToken);

        void SetIncrementalDeletesTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId tableId);

        /// <summary>
        /// The dictionary and its entries are non-null, and each supplier maps to a sequence of
        /// named table ids rather than a single one.
        /// </summary>
        [NotNull]
        [ItemNotNull]
        IDictionary<PipelineDataSupplierId, IEnumerable<NamedTableId>> RetrieveAllTableIds(
            CancellationToken cancellationToken);

        void ClearTableIds(PipelineDataSupplierId pipelineDataSupplierId);
    }
}
