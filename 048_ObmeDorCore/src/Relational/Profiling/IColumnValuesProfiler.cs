/*
 * Declares profiling of a column's values, returning a ColumnValuesProfile rather than
 * ColumnDataInfo; the caller supplies the table, the executor and the cancellation token.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using System.Threading;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IColumnValuesProfiler
	{
		ColumnValuesProfile ProfileColumnValues(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
	}
}
