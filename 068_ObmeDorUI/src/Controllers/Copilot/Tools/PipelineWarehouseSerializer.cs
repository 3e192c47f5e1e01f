/*
 * Builds the Copilot view of a pipeline's warehouse settings, copying its load flags and reducing
 * each key column reference to its column id string.
 */
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools;

public static class PipelineWarehouseSerializer
{
    /// <summary>
    /// SynchronizeDeletes is null unless incremental load is on; a missing Loader, key reference or
    /// key list gives null through the ?. chains, and the key arrays can also come out null after
    /// NullIfEmpty.
    /// </summary>
    public static CopilotSerializedTypes.CWarehouseSettings SerializedWarehouseSettings(SPipeline pipeline)
        => new (
            MaterializationMode: pipeline.MaterializationMode,
            SynchronizeDeletes: !pipeline.PerformWarehouseIncrementalLoad ? null : pipeline.SynchronizeDeletes,
            EnforceUniqueness: pipeline.EnforceUniqueness,
            PerformWarehouseIncrementalLoad: pipeline.PerformWarehouseIncrementalLoad,
            Identity: pipeline.Analytics.PrimaryKeyColumnReference?.ColumnId.Value,
            AdditionalAnalyticsIdentities: pipeline.AdditionalWarehouseKeys
                ?.Select(c => c.ColumnId.Value)
                .NullIfEmpty()
                ?.ToArray(),
            LoaderSourcePrimaryKey: pipeline.Loader?.PrimaryKeyColumnReference?.ColumnId.Value,
            LoaderSourceAdditionalKeys: pipeline.Loader?
                .AdditionalKeyReferences?
                .Select(c => c.ColumnId.Value).NullIfEmpty()
                ?.ToArray()
        );
}
