/*
 * Pairs a column with its profiling result. Both are set in the constructor and can't be
 * reassigned from outside the class.
 */
namespace ObmeDor.Core.Relational.Profiling;

internal class ColumnWithDataInfo : IColumnWithDataInfo
{
    public ColumnWithDataInfo(IColumn columnId, ColumnDataInfo dataInfo)
    {
        Column = columnId;
        DataInfo = dataInfo;
    }

    public IColumn Column { get; private set; }
    public ColumnDataInfo DataInfo { get; private set; }
}
