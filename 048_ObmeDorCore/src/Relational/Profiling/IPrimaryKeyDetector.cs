/*
 * Chooses one key column for a pipeline's warehouse table, guided by KeyDetectionOptions and
 * querying through the given executor under cancellation.
 */
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using System.Threading;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IPrimaryKeyDetector
	{
		IColumn DetectKeyColumn(IPipeline pipeline, KeyDetectionOptions options, IWarehouseCommandExecutor executor, ITableId table, CancellationToken cancellationToken);
	}
}
