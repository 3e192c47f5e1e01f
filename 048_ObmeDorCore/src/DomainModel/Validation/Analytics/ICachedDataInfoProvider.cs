/*
 * Looks up the cached profiling data info for a column by its ColumnId.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    public interface ICachedDataInfoProvider
    {
        ColumnDataInfo GetDataInfo(ColumnId columnId);
    }
}
