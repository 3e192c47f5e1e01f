/*
 * Mutable set of incremental-load row counts, where null means a count was not set, plus an
 * incremental flag and an optional IFullLoadReason.
 */
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public class MaterializeResultInfo
    {
        public long? IncrementalCandidateRows { get; set; }
        public long? IncrementalAddedRows { get; set; }
        public long? IncrementalUpdatedRows { get; set; }
        public long? IncrementalDeletedRows { get; set; }
        public bool IncrementalLoad { get; set; }
        public IFullLoadReason? FullLoadReason { get; set; }
    }
}
