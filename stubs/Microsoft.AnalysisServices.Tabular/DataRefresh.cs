// Stand-in for TOM's refresh overrides (Microsoft.AnalysisServices.Tabular.DataRefresh): the partition source a
// refresh request reads instead of the partition's own, kept with the request. Members 066 calls only.
using System.Collections.Generic;

namespace Microsoft.AnalysisServices.Tabular.DataRefresh
{
    public class OverrideCollection
    {
        public IList<PartitionOverride> Partitions { get; } = new List<PartitionOverride>();
    }

    public class PartitionOverride
    {
        public Partition OriginalObject { get; set; }
        public PartitionSourceOverride Source { get; set; }
    }

    public abstract class PartitionSourceOverride
    {
    }

    public class QueryPartitionSourceOverride : PartitionSourceOverride
    {
        public DataSource DataSource { get; set; }
        public string Query { get; set; }
    }
}
