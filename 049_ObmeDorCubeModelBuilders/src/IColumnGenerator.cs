/*
 * Declares a contract that builds a cube column for a pipeline from a general, calculated or
 * warehouse column, tagged with its role.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.CubeModelBuilders
{
	public interface IColumnGenerator
	{
		CColumn Generate(IPipeline pipeline, IColumn column, ColumnType columnType);
		CColumn Generate(IPipeline pipeline, CalculatedColumn column, ColumnType columnType);
		CColumn Generate(IPipeline pipeline, WarehouseTableColumn column, ColumnType columnType);
	}
}
