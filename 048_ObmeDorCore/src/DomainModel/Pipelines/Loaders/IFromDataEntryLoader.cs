/*
 * Describes a loader whose data is entered by hand as a jagged array of cells alongside a settable
 * column list, plus default and quick incremental load types, override settings and a lock object
 * for the preview table.
 */
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataEntryLoader : ILoader, IOverridesManager
{
    DataEntryCell[][] Data { get; set; }
    IReadOnlyList<DataEntryColumn> Columns { get; set; }
    IncrementalLoadType DefaultIncrementalType { get; set; }
    IncrementalLoadType QuickIncrementalType { get; set; }
    FromSourceLoaderOverrideSettings OverrideSettings { get;  }
    object PreviewTableLock { get; }
}
