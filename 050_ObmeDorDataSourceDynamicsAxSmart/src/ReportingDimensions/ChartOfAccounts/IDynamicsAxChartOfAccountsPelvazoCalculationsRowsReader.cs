/*
 * Reads the rows of one warehouse table through a given command executor, using the named
 * calculation column, and can be stopped by a cancellation token.
 */
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts
{
	public interface IDynamicsAxChartOfAccountsPelvazoCalculationsRowsReader
	{
	    IDataTable GetWarehouseData(IWarehouseCommandExecutor commandExecutor, IWarehouseTableId warehouseTableId, string calculationColumnName, CancellationToken cancellationToken);
	}
}
