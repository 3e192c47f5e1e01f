using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;


/// <summary>
/// Provides <see cref="ColumnDataInfo" /> for a provided column using column profiling if the data info isn't already available.
/// The provided data info is then stored so further requests use the stored info.
/// </summary>
internal class ColumnDataInfoProvider : IColumnDataInfoProvider 
{
    private IColumnProfiler _columnProfiler;
    private IStepDataInfo _stepDataInfo;

    public ColumnDataInfoProvider(IColumnProfiler columnProfiler, IStepDataInfo stepDataInfo)
    {
        _columnProfiler = columnProfiler;
        _stepDataInfo = stepDataInfo;
    }

    public ColumnDataInfo GetDataInfoProfileIfNeeded(IColumn column, ITableId tableId, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // Profiling runs only when no data info is stored for the column; the result is stored so
        // later calls reuse it.
        return _stepDataInfo[column.Id] ??= _columnProfiler.ProfileColumn(tableId, column, commandExecutor, cancellationToken);
    }
}
