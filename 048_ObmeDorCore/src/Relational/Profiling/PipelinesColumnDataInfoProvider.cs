using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;
using System.Threading;

/// <summary>
/// Provides <see cref="ColumnDataInfo" /> for a provided column using column profiling if the data info isn't already available.
/// The provided data info is then stored so further requests use the stored info.
/// </summary>
[SingleInstance(As = new[] { typeof(IPipelinesColumnDataInfoProvider) })]
internal class PipelinesColumnDataInfoProvider : IPipelinesColumnDataInfoProvider
{
    private IColumnProfiler _columnProfiler;

    public PipelinesColumnDataInfoProvider(IColumnProfiler columnProfiler)
    {
        _columnProfiler = columnProfiler;
    }

    public ColumnDataInfo GetDataInfoProfileIfNeeded(IColumn column, ITableId tableId, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // Caches on the pipeline's loader, so the profile survives across requests for that
        // pipeline. Only a null entry triggers profiling, which may take up to the profiling
        // timeout.
        return pipeline.Loader.DataInfo[column.Id] ??= _columnProfiler.ProfileColumn(tableId, column, commandExecutor, cancellationToken);
    }
}
