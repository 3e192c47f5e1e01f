/*
 * Reads the warehouse rows used for the Chart of Accounts calculations. It builds a select over
 * the whole table, keeps only rows where the named calculation column is not null, and runs the
 * query through the supplied command executor.
 */
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts
{
	[SingleInstance(As = new []{typeof(IDynamicsAxChartOfAccountsPelvazoCalculationsRowsReader)})]
	public class DynamicsAxChartOfAccountsPelvazoCalculationsRowsReader : IDynamicsAxChartOfAccountsPelvazoCalculationsRowsReader
	{
		public IDataTable GetWarehouseData( IWarehouseCommandExecutor commandExecutor, 
			                                IWarehouseTableId warehouseTableId, 
			                                string calculationColumnName,
			                                CancellationToken cancellationToken )
		{
			QSelect querySql = new QSelect( warehouseTableId );
			
			querySql.AddConstraint( new QNullConstraint( new QColumn( calculationColumnName ), NullConstraintOperator.IsNotNull ) );

			return commandExecutor.ExecuteTableQuery( querySql, cancellationToken );
		}
	}
}
