/*
 * Chooses incremental loading for sources whose capabilities allow filtering, and a full refresh
 * for all others.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.Core.IncrementalLoad;

public static class SourceLoadTypeHelper
{
    public static SourceLoadType GetDefaultSourceLoadType(
        IDataSourceCapabilities capabilities
    )
    {
        return capabilities.IsFilterable ? SourceLoadType.Incremental : SourceLoadType.FullRefresh;
    }
}
