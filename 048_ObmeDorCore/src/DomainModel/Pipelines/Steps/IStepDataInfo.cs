/*
 * Gets and sets one ColumnDataInfo per column id, and can be cleared.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepDataInfo
    {
        ColumnDataInfo this[ColumnId columnId] { get; set; }
        void Clear();
    }
}
