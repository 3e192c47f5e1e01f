/*
 * Mutable record of how a source materialization ran, filled in during the load. Nullable flags
 * stay null until set, LoadInfo holds either a MaterializeInfo or a PartitionLoadInfo list, and
 * RowsDeleted starts at zero.
 */
using NodaTime.TimeZones;
using OneOf;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;
public class MaterializeSourceInfo

{
    public bool? IncrementalLoad { get; set; }
    public IFullLoadReason? FullLoadReason { get; set; }
    public bool? PreservingTimestamps { get; set; }
    public OneOf<MaterializeInfo, List<PartitionLoadInfo>>? LoadInfo { get; set; }
    public bool? SynchronizingSourceDeletes { get; set; }
    public bool? SourceDeletesNotSupported { get; set; }
    public long RowsDeleted { get; set; }
}
