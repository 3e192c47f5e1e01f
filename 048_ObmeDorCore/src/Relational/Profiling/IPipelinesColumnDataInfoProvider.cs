/*
 * Returns ColumnDataInfo for one column of a pipeline's warehouse table. It takes the same table,
 * executor and cancellation arguments as IColumnProfiler, plus the pipeline that owns the column.
 */
using System.Threading;
using Serilog;
using Serilog.Context;
using Pelvazo.Collections;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IPipelinesColumnDataInfoProvider
	{
		ColumnDataInfo GetDataInfoProfileIfNeeded(IColumn column, ITableId tableId, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
	}
}
